/*
 * Lets the player choose at most one of four items before starting a stage. A button works only
 * while that item's saved count is above zero. Tapping a button checks its item and unchecks the
 * others, and tapping it again clears it. The static itemKind (0 none, 1 to 4 in SELECT_ITEM_KIND
 * order) is what StageSelectDialog reads to use up the item. Both itemKind and the check flags are
 * static, so they outlive this instance until Start or the close button resets them.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldItemSelect : MonoBehaviour {

    /// <summary>
    /// Four check marks; index is itemKind - 1.
    /// </summary>
    public GameObject[] checkObj;
    /// <summary>
    /// Index 0 to 3 match the four items; a belt is shown while that item's count is zero.
    /// </summary>
    public GameObject[] worldItemBlackBeltObj;

    public GameObject itemInfoObj;
    private RectTransform itemInfoSize;
    private Image itemInfoImage;
    /// <summary>
    /// Indexed by itemKind, so it needs five sprites, with index 0 for no item.
    /// </summary>
    public Sprite[] itemInfoSprite;

    /// <summary>
    /// Each flag marks one item as checked, and the buttons keep at most one of them true.
    /// </summary>
    private static bool isItemCheck00;
    private static bool isItemCheck01;
    private static bool isItemCheck02;
    private static bool isItemCheck03;



    /// <summary>
    /// Member order gives the values 0 to 4 that itemKind holds as a plain int.
    /// </summary>
    public enum SELECT_ITEM_KIND
    {
        NON,
        T_DRINK,
        HOPUP_TIMER,
        STAND,
        COIN_WORLD
    }


    public static int itemKind = 0;


	// Use this for initialization
	void Start () 
	{
        itemInfoImage = itemInfoObj.GetComponent<Image>();
        itemInfoSize = itemInfoObj.GetComponent<RectTransform>();
        // Width 314 goes with the no-item sprite and is restored each time itemKind returns to 0.
        itemInfoSize.sizeDelta = new Vector2(314, 32);
        itemInfoImage.sprite = itemInfoSprite[0];

        itemKind = 0;

        SelectStageItemInit();

        isItemCheck00 = false;
        isItemCheck01 = false;
        isItemCheck02 = false;
        isItemCheck03 = false;

    }



    /// <summary>
    /// セレクトステージで選んだアイテムを表示する
    /// </summary>
    void SelectStageItemInit()
    {
        // Sets each item's belt from its saved count when the selector starts; the belts are not
        // updated again in this class.
        if (SaveManager.loadUpTDrink() == 0)
        {
            worldItemBlackBeltObj[0].SetActive(true);
        }
        else
        {
            worldItemBlackBeltObj[0].SetActive(false);

        }

        if (SaveManager.loadHopupTimer() == 0)
        {
            worldItemBlackBeltObj[1].SetActive(true);
        }
        else
        {
            worldItemBlackBeltObj[1].SetActive(false);

        }

        if (SaveManager.loadStand() == 0)
        {
            worldItemBlackBeltObj[2].SetActive(true);
        }
        else
        {
            worldItemBlackBeltObj[2].SetActive(false);

        }

        if (SaveManager.loadCoinWorld() == 0)
        {
            worldItemBlackBeltObj[3].SetActive(true);
        }
        else
        {
            worldItemBlackBeltObj[3].SetActive(false);

        }
    }





    void FixedUpdate()
    {
    }

   

	public void OnClickItemTDrinkButton()//T級ドリンク
	{
        // With a count of zero, the tap is ignored and the current choice stays.
        if (SaveManager.loadUpTDrink() > 0)
        {
            // Example: with the stand checked (itemKind 3), tapping here sets itemKind to 1, sets
            // isItemCheck00 and clears isItemCheck02 and the stand's mark.
            if (!isItemCheck00)
            {
                checkObj[0].SetActive(true);
                checkObj[1].SetActive(false);
                checkObj[2].SetActive(false);
                checkObj[3].SetActive(false);

                itemKind = 1;

                isItemCheck00 = true;
                isItemCheck01 = false;
                isItemCheck02 = false;
                isItemCheck03 = false;

                // Each item has its own info width: 322 here, 202 for the timer, 422 for the stand
                // and 360 for the coin.
                itemInfoSize.sizeDelta = new Vector2(322, 32);
            }
            else
            {
                // A second tap on the checked item clears it, and only this item's mark needs
                // hiding.
                itemInfoSize.sizeDelta = new Vector2(314, 32);
                checkObj[0].SetActive(false);

                itemKind = 0;

                isItemCheck00 = false;
            }
            // The info sprite always follows itemKind, including 0 after a deselect.
            itemInfoImage.sprite = itemInfoSprite[itemKind];
        }

    }

	public void OnClickItemUpTimerButton()//T時計
	{
        if (SaveManager.loadHopupTimer() > 0)
        {

            if (!isItemCheck01)
            {
                checkObj[0].SetActive(false);
                checkObj[1].SetActive(true);
                checkObj[2].SetActive(false);
                checkObj[3].SetActive(false);

                itemKind = 2;
                isItemCheck01 = true;
                isItemCheck00 = false;
                isItemCheck02 = false;
                isItemCheck03 = false;

                itemInfoSize.sizeDelta = new Vector2(202, 32);
            }
            else
            {
                itemInfoSize.sizeDelta = new Vector2(314, 32);

                checkObj[1].SetActive(false);

                itemKind = 0;
                isItemCheck01 = false;
            }
            itemInfoImage.sprite = itemInfoSprite[itemKind];
        }
     
	}

	public void OnClickItemStandButton()//ラッキースタンド
	{
        if (SaveManager.loadStand() > 0)
        {

            if (!isItemCheck02)
            {
                checkObj[0].SetActive(false);
                checkObj[1].SetActive(false);
                checkObj[2].SetActive(true);
                checkObj[3].SetActive(false);

                itemKind = 3;
                isItemCheck02 = true;
                isItemCheck00 = false;
                isItemCheck01 = false;
                isItemCheck03 = false;

                itemInfoSize.sizeDelta = new Vector2(422, 32);

            }
            else
            {
                itemInfoSize.sizeDelta = new Vector2(314, 32);

                checkObj[2].SetActive(false);

                itemKind = 0;
                isItemCheck02 = false;
            }
            itemInfoImage.sprite = itemInfoSprite[itemKind];
        }
          


	}

	public void OnClickItemCoinWorldButton()//コイン100
	{
        if (SaveManager.loadCoinWorld() > 0)
        {

            if (!isItemCheck03)
            {
                checkObj[0].SetActive(false);
                checkObj[1].SetActive(false);
                checkObj[2].SetActive(false);
                checkObj[3].SetActive(true);

                itemKind = 4;
                isItemCheck03 = true;
                isItemCheck00 = false;
                isItemCheck01 = false;
                isItemCheck02 = false;

                itemInfoSize.sizeDelta = new Vector2(360, 32);

            }
            else
            {
                itemInfoSize.sizeDelta = new Vector2(314, 32);

                checkObj[3].SetActive(false);

                itemKind = 0;
                isItemCheck03 = false;
            }
            itemInfoImage.sprite = itemInfoSprite[itemKind];
        }

    }

    /// <summary>
    /// Clears every mark and flag and returns to the no-item sprite and width, so no item is used
    /// up at the next start.
    /// </summary>
    public void OnClickClosedButton()
    {
        checkObj[0].SetActive(false);
        checkObj[1].SetActive(false);
        checkObj[2].SetActive(false);
        checkObj[3].SetActive(false);

        itemKind = 0;

        itemInfoSize.sizeDelta = new Vector2(314, 32);
        itemInfoImage.sprite = itemInfoSprite[itemKind];

        isItemCheck03 = false;
        isItemCheck00 = false;  
        isItemCheck01 = false;
        isItemCheck02 = false;
    }

}
