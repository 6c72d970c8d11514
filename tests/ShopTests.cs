/*
 * Plays the shop scene through its button handlers and its speech-bubble animation events, then
 * checks the coin wallet, item stocks and costume flags that SaveManager keeps. Shop sets the
 * continent and the starting coins before it builds the scene, so the first frame sees both. Buy
 * sends a slot's select message and then its buy message. Prices, the stock cap
 * SceneShop.MaxNumber and the bubble sprite picked for each outcome are read back after each step.
 * Some tests follow the exit into the world map and on to a stage start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : PartsHost
{
    // The shop scene on the continent the world map set, its speech bubble's animation events on SerifImage.
    static SceneShop Shop(int kind, int coins)
    {
        // StageKind is static and is set before Make, so the shop's first frame uses this
        // continent.
        SceneWorld.StageKind = kind;
        SaveManager.addCoinCount(coins);
        Make<VungleCommon>();
        var shop = Make<SceneShop>(null, null, s =>
        {
            // Sixteen sprites, because the tests look up bubble sprites by reference at indices up
            // to 15.
            s.serifSprite = Enumerable.Range(0, 16).Select(i => new Sprite()).ToArray();
            // The SerifImage shares the shop's bubble objects and sprite array, so any sprite it
            // shows is the same instance the tests find in shop.serifSprite.
            var serif = s.shopSerifObject.AddComponent<SerifImage>();
            serif.serif01Object = s.serif01Object;
            serif.serif02Object = s.serif02Object;
            serif.serifSprite = s.serifSprite;
            Equip(s);
        });
        EngineLoop.Frame();
        return shop;
    }

    static Sprite Serif(SceneShop shop, int bubble)
    {
        // Bubble 1 means serif01Object and any other number means serif02Object; the result is the
        // sprite set on that object's Image.
        return (bubble == 1 ? shop.serif01Object : shop.serif02Object).GetComponent<Image>().sprite;
    }

    static void Buy(SceneShop shop, int slot)
    {
        // Sends the select handler first and then the buy handler, in the order of a player's two
        // clicks.
        shop.SendMessage("OnClickShopItem0" + slot);
        shop.SendMessage("OnClickShopBuyButton0" + slot);
    }

    [Fact]
    public void ABuyGrantsTheItemForItsPriceOneItemAtATimeAndExitLoadsTheWorld()
    {
        Loading();
        // 6000 coins buy one slot-1 item at 5000 and leave 1000, as the coin display shows below.
        var shop = Shop(0, 6000);
        var coin = Make<ShopCoin>(null, null, c => { Equip(c); Set(c, "digit", 4); });
        EngineLoop.Frame();
        Assert.Equal("6000", Shown(coin));

        // Only one item is selected at a time: once item 1 is picked, the click on item 2 does not
        // select it.
        shop.OnClickShopItem01();
        shop.OnClickShopItem02();
        Assert.True(Anim(shop.shopItemObject[0]).GetBool("select_item_trigger"));
        Assert.False(Anim(shop.shopItemObject[1]).GetBool("select_item_trigger"));
        // SerifImageSelect is one of the bubble's animation events; it shows sprites 2 and 3 in
        // the two bubbles.
        shop.shopSerifObject.SendMessage("SerifImageSelect");
        Assert.Same(shop.serifSprite[2], Serif(shop, 1));
        Assert.Same(shop.serifSprite[3], Serif(shop, 2));

        shop.OnClickShopBuyButton01();
        EngineLoop.Run(0.1f);
        Assert.Equal(1, SaveManager.loadUpTDrink());
        Assert.Equal("1000", Shown(coin));
        Assert.Equal("1", Shown(Get<ItemPictureNumber>(shop, "itemNum01")));

        // Slot 2 costs more than the 1000 left, so the buy fails: bubble 1 shows sprite 15 and
        // neither the stock nor the wallet changes.
        Buy(shop, 2);
        Assert.True(Anim(shop.shopItemObject[1]).GetBool("select_item_trigger"));
        Assert.Same(shop.serifSprite[15], Serif(shop, 1));
        Assert.Equal(0, SaveManager.loadHopupTimer());
        Assert.Equal(1000, SaveManager.loadCoinCount());

        // Declining, the exit click and the SerifImageExit02 event leave sprites 6 and 3 in the
        // bubbles, and the world map then loads.
        shop.OnClickShopNoBuyButton02();
        shop.OnClick();
        shop.shopSerifObject.SendMessage("SerifImageExit02");
        Assert.Same(shop.serifSprite[6], Serif(shop, 1));
        Assert.Same(shop.serifSprite[3], Serif(shop, 2));
        RunUntilLoaded("SceneWorld");
    }

    [Theory]
    [InlineData(1, 1, 30000, 3)]
    [InlineData(1, 2, 25000, 10)]
    [InlineData(2, 3, 100000, 5)]
    public void ACostumeSellsForItsContinentsPriceOnlyWithEnoughCoins(int kind, int slot, int price, int costume)
    {
        // One coin short of the price: the buy shows sprite 15 and changes neither the costume
        // flag nor the wallet.
        var shop = Shop(kind, price - 1);
        Buy(shop, slot);
        Assert.Same(shop.serifSprite[15], Serif(shop, 1));
        Assert.False(SaveManager.loadGetCostume(costume));
        Assert.Equal(price - 1, SaveManager.loadCoinCount());

        // The extra coin makes the balance exactly the price, and a second buy click with no new
        // select succeeds: sprite 4, costume granted, wallet at 0, slot sold out.
        SaveManager.addCoinCount(1);
        shop.SendMessage("OnClickShopBuyButton0" + slot);
        Assert.Same(shop.serifSprite[4], Serif(shop, 1));
        Assert.True(SaveManager.loadGetCostume(costume));
        Assert.Equal(0, SaveManager.loadCoinCount());
        Assert.True(Anim(shop.shopItemObject[slot - 1]).GetBool("sold_out_trigger"));

        // Buying the sold-out costume again does not charge, so the wallet keeps the full price.
        SaveManager.addCoinCount(price);
        shop.SendMessage("OnClickShopBuyButton0" + slot);
        Assert.Equal(price, SaveManager.loadCoinCount());
    }

    [Fact]
    public void TheStockStopsAt99AndThe99thShowsSoldOut()
    {
        // Enough for 100 items at 5000 each, 500000 coins in all.
        var shop = Shop(0, 100 * 5000);
        // 98 buys do not sell out; the 99th sets sold out, and a 100th attempt neither adds stock
        // nor charges, leaving 500000 - 99 * 5000 = 5000.
        for (int i = 0; i < 98; i++) Buy(shop, 1);
        Assert.False(Anim(shop.shopItemObject[0]).GetBool("sold_out_trigger"));
        Buy(shop, 1);
        Assert.True(Anim(shop.shopItemObject[0]).GetBool("sold_out_trigger"));
        Buy(shop, 1);
        Assert.Equal(SceneShop.MaxNumber, SaveManager.loadUpTDrink());
        Assert.Equal(5000, SaveManager.loadCoinCount());

        // The next visit's item panels (their animation events call the Init).
        var drink = Make<ItemList>(null, null, Equip);
        var timer = Make<ItemList>(null, null, Equip);
        EngineLoop.Frame();
        // Drink stock at the cap shows sold out on the next visit's panel, while the timer stock
        // of 0 does not.
        drink.SendMessage("StageItem01Init");
        timer.SendMessage("StageItem02Init");
        Assert.True(drink.GetComponent<Animator>().GetBool("sold_out_trigger"));
        Assert.False(timer.GetComponent<Animator>().GetBool("sold_out_trigger"));
    }

    [Fact]
    public void AnItemBoughtInTheShopIsSpentByTheStageStartNeverBelowZero()
    {
        Loading();
        // 5000 coins buy exactly one slot-1 item, which is then carried into the world map.
        var shop = Shop(0, 5000);
        Buy(shop, 1);
        shop.OnClick();
        RunUntilLoaded("SceneWorld");

        var select = Make<WorldItemSelect>(null, null, Equip);
        var dialog = Make<StageSelectDialog>(null, null, d =>
        {
            var world = d.sceneWorldObject.AddComponent<SceneWorld>();
            world.enabled = false;
            world.grassRectTransform = new GameObject("Grass", typeof(ScrollRect));
            Equip(d);
        });
        EngineLoop.Frame();
        // The dialog for stage 3 shows the one drink bought in the shop.
        dialog.Show(3);
        Assert.Equal("1", Shown(Get<ItemPictureNumber>(dialog, "itemTDrink")));
        select.OnClickItemTDrinkButton();
        // The first start spends the chosen drink to 0, and a second start leaves it at 0 rather
        // than going below.
        dialog.OnClickStartButton();
        Assert.Equal(0, SaveManager.loadUpTDrink());
        dialog.OnClickStartButton();
        Assert.Equal(0, SaveManager.loadUpTDrink());
        RunUntilLoaded("ScenePlayingGame");
    }

    [Fact]
    public void TheMovieButtonPays500OnceTheAdEndsHoweverManyHandlers()
    {
        var ad = Make<VungleCommon>();
        EngineLoop.Frame();
        // initializeEventHandlers is called again after the helper's first frame, so handlers may
        // be registered twice, yet the reward is still paid only once.
        ad.initializeEventHandlers();
        ad.OnClick500CoinMovieButton();
        // Coins arrive only once the ad has finished, here within 0.1 s, and come to 500 rather
        // than a multiple of it.
        Assert.Equal(0, SaveManager.loadCoinCount());
        EngineLoop.Run(0.1f);
        Assert.Equal(500, SaveManager.loadCoinCount());
    }
}
