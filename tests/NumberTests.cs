/*
 * Checks the picture-number displays by reading back which digit sprites they show.
 * PartsHost.Equip gives every child the components a display may ask for, and through Host.Digits
 * ten sprites named "0" to "9", so Shown can join the visible digits' sprite names into a string.
 * Display<T> sets the digit count, zero fill and counter-stop options by reflection before Awake,
 * and each test then feeds values and compares strings.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene file's parts for the shop, treasure box and number displays.
public abstract class PartsHost : Host
{
    // Every object under root gets an Animator, Image, AudioSource and MeshRenderer, and every number
    // display its digits.
    protected static void Equip(Component root)
    {
        foreach (var t in root.GetComponentsInChildren<Transform>(true))
            foreach (var type in new[] { typeof(Animator), typeof(Image), typeof(AudioSource), typeof(MeshRenderer) })
                if (t.gameObject.GetComponent(type) == null) t.gameObject.AddComponent(type);
        Digits(root);
    }

    // The digits a display shows, highest first, hidden ones left out.
    protected static string Shown(object display)
    {
        // The digits array runs from the lowest place up, hence Reverse: 42 on four places with
        // zero fill reads 2,4,0,0 and becomes "0042", and without zero fill the two leading places
        // are inactive and drop out.
        return string.Concat(Get<Image[]>(display, "digits").Reverse().Where(d => d.gameObject.activeSelf).Select(d => d.sprite.name));
    }

    protected static Animator Anim(GameObject go) { return go.GetComponent<Animator>(); }
}

public class NumberTests : PartsHost
{
    static T Display<T>(int digit, bool zeros = true, bool auto = true, int stop = 0) where T : Component
    {
        return Make<T>(null, null, n =>
        {
            Equip(n);
            Set(n, "digit", digit);
            Set(n, "isFillZeroPrefix", zeros);
            Set(n, "isCounterStopValueAuto", auto);
            Set(n, "counterStopValue", stop);
        });
    }

    /// <summary>
    /// With auto stop, four places cap at 9999; with a manual stop of 500, the value 999 shows as
    /// 0500; a lone zero still shows one digit.
    /// </summary>
    [Theory]
    [InlineData(true, true, 0, 42, "0042")]
    [InlineData(false, true, 0, 42, "42")]
    [InlineData(false, true, 0, 0, "0")]
    [InlineData(true, true, 0, 12345, "9999")]
    [InlineData(true, false, 500, 999, "0500")]
    public void DisplaysShowDigitsHideLeadingZerosAndStopCounting(bool zeros, bool auto, int stop, int value, string shown)
    {
        var displays = new Component[] {
            Display<PictureNumber>(4, zeros, auto, stop),
            Display<ItemPictureNumber>(4, zeros, auto, stop),
            Display<PictureNumberMaxCombo>(4, zeros, auto, stop),
        };
        EngineLoop.Frame();
        foreach (var n in displays)
        {
            // SendMessage reaches SetValue by name on each of the three display types alike.
            n.SendMessage("SetValue", value);
            Assert.Equal(shown, Shown(n));
        }
    }

    /// <summary>
    /// The icon starts at (172, -50) for four places and shifts 40 in x and 5 in y per digit,
    /// farther left and higher as the count grows: two digits give 212, -55 and six give 92, -40.
    /// </summary>
    [Theory]
    [InlineData(12, 212, -55)]
    [InlineData(1234, 172, -50)]
    [InlineData(12345, 132, -45)]
    [InlineData(123456, 92, -40)]
    public void TheMaxComboIconMovesWithTheDigitCount(int combo, float x, float y)
    {
        var number = Display<PictureNumberMaxCombo>(6, false);
        EngineLoop.Frame();
        Assert.Equal(new Vector3(172, -50, 0), number.coinIcon.transform.localPosition);
        number.SetValue(combo);
        Assert.Equal(combo.ToString(), Shown(number));
        Assert.Equal(new Vector3(x, y, 0), number.coinIcon.transform.localPosition);
    }

    [Fact]
    public void CoinNumberShowsTheWallet()
    {
        SaveManager.addCoinCount(1234);
        var number = Make<PictureNumber>(null, null, n => { Equip(n); Set(n, "digit", 5); n.gameObject.AddComponent<CoinNumber>(); });
        EngineLoop.Frame();
        Assert.Equal("01234", Shown(number));
    }

    [Fact]
    public void GetCoinFixesItsWidthOnTheFirstValue()
    {
        // The first SetValue fixes the width: 2000 sets four places so 12345 caps at 9999, 500
        // sets three so 2000 caps at 999, and a later 7 is zero padded to 0007.
        var wide = Make<GetCoin>(null, null, Equip);
        var narrow = Make<GetCoin>(null, null, Equip);
        wide.SetValue(2000);
        narrow.SetValue(500);
        Assert.Equal("2000", Shown(wide));
        Assert.Equal("500", Shown(narrow));
        wide.SetValue(12345);
        narrow.SetValue(2000);
        Assert.Equal("9999", Shown(wide));
        Assert.Equal("999", Shown(narrow));
        wide.SetValue(7);
        Assert.Equal("0007", Shown(wide));
    }

    [Theory]
    [InlineData(1234, "1234", -232)]
    [InlineData(1234567, "1234567", -352)]
    public void ShopCoinWidensToTheSavedTotal(int coins, string shown, float x)
    {
        // Although built with digit 4, the shop coin widens to the saved total's length, and its
        // icon x sits 40 further left per extra digit: -232 at four digits and -352 at seven.
        SaveManager.addCoinCount(coins);
        var coin = Make<ShopCoin>(null, null, c => { Equip(c); Set(c, "digit", 4); });
        EngineLoop.Frame();
        Assert.Equal(shown, Shown(coin));
        Assert.Equal(x, coin.coinIcon.transform.localPosition.x);
    }
}
