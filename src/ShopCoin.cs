/*
 * Shows the saved coin count as a row of digit images. Start counts the decimal digits of the
 * saved count. When there are more than four, it widens the display to that many digits and shifts
 * the coin icon left to make room. Initailize then creates one Image per digit under the child
 * named "Number". SetValue writes the digits from the ones place upward, capping values that do
 * not fit. FixedUpdate re-reads the saved count on every physics step, and SetValue skips the
 * redraw when the value is unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数字表示UIのスクリプト
/// </summary>
public class ShopCoin : MonoBehaviour
{
    //各桁の数字のプレハブ
    [SerializeField] GameObject prefabDigit = null;

    //先頭のゼロで埋めるか
    [SerializeField] bool isFillZeroPrefix = true;
    //カウンタストップ機能を有効にするか
    [SerializeField] bool enableCounterStop = true;
    //上記機能が有効時のストップする値を桁数から自動計算するか
    [SerializeField] bool isCounterStopValueAuto = true;
    //上記機能無効時のストップする値
    [SerializeField] int counterStopValue = 999999999;
    //表示する桁数
    [SerializeField] int digit = 1;

    public GameObject coinIcon;
    //数字表示オブジェクト（ケース）
    GameObject numbersCase = null;
    //数字画像(インスペクタに登録)
    [SerializeField] Sprite[] numberImages = null;
    //各桁のImage表示オブジェクト
    Image[] digits = null;
    //初期化済みフラグ
    bool initialized = false;
    //現在の表示値
    int currentValue = int.MinValue;
    int coinNum;
    int coinNumdigit;

    /// <summary>
    /// 初期化（Startでの初期化だと既存ゲームオブジェクトを後から登録した場合のタイミング制御ができないので、呼び出し時に判定して初期化する形にして対応）
    /// </summary>
    void Start()
    {
        coinNum = SaveManager.loadCoinCount();
        coinNumdigit = 1;

        // Dividing by 10 until the value is 9 or less counts its digits. For example, 12345
        // becomes 1234, then 123, then 12, then 1, giving 5. A zero or negative count leaves the
        // result at 1.
        while(coinNum > 9){
            coinNum = coinNum/ 10;
            coinNumdigit += 1;
        }

        if (digit < 1)
        {
            digit = 1;
        }

        // Up to four digits, the icon sits at x = -232. Each extra digit moves it 40 further left,
        // from -272 for 5 digits down to -432 for 9. A 10-digit count widens the display but does
        // not move the icon.
        if (coinNumdigit > 4)
        {
            digit = coinNumdigit; 
            if (coinNumdigit == 5)
            {
                coinIcon.transform.localPosition = new Vector3(-272,coinIcon.transform.localPosition.y,0);
            }
            if (coinNumdigit == 6)
            {
                coinIcon.transform.localPosition = new Vector3(-312, coinIcon.transform.localPosition.y, 0);
            }
            if (coinNumdigit == 7)
            {
                coinIcon.transform.localPosition = new Vector3(-352, coinIcon.transform.localPosition.y, 0);
            }
            if (coinNumdigit == 8)
            {
                coinIcon.transform.localPosition = new Vector3(-392, coinIcon.transform.localPosition.y, 0);
            }
            if (coinNumdigit == 9)
            {
                coinIcon.transform.localPosition = new Vector3(-432, coinIcon.transform.localPosition.y, 0);
            }
        }
        else {
            coinIcon.transform.localPosition = new Vector3(-232, coinIcon.transform.localPosition.y, 0);
        }

        // Initailize repeats the digit count and icon positions, and then creates one Image per
        // digit.
        Initailize();

        // Drawing 0 first and then the real count forces every digit to be set. If the count is
        // itself 0, the second call is skipped because the value matches.
        SetValue(0);

        SetValue(SaveManager.loadCoinCount());
            
    }
    void FixedUpdate()
    {

        SetValue(SaveManager.loadCoinCount());
    }

    /// <summary>
    /// The initialized flag guards this method, so digit objects are created only once. Start calls
    /// it directly, and SetValue calls it if it runs before Start.
    /// </summary>
    void Initailize()
    {
        if (initialized)
        {
            return;
        }
        // The width and icon position are recomputed here so that a SetValue call arriving before
        // Start still builds the right number of digits.
        coinNum = SaveManager.loadCoinCount();
        coinNumdigit = 1;

        while(coinNum > 9){
            coinNum = coinNum/ 10;
            coinNumdigit += 1;
        }

        if (coinNumdigit > 4)
        {
            digit = coinNumdigit; 
            if (coinNumdigit == 5)
            {
                coinIcon.transform.localPosition = new Vector3(-272,coinIcon.transform.localPosition.y,0);
            }
            if (coinNumdigit == 6)
            {
                coinIcon.transform.localPosition = new Vector3(-312, coinIcon.transform.localPosition.y, 0);
            }
            if (coinNumdigit == 7)
            {
                coinIcon.transform.localPosition = new Vector3(-352, coinIcon.transform.localPosition.y, 0);
            }
            if (coinNumdigit == 8)
            {
                coinIcon.transform.localPosition = new Vector3(-392, coinIcon.transform.localPosition.y, 0);
            }
            if (coinNumdigit == 9)
            {
                coinIcon.transform.localPosition = new Vector3(-432, coinIcon.transform.localPosition.y, 0);
            }
        }
        else {
            coinIcon.transform.localPosition = new Vector3(-232, coinIcon.transform.localPosition.y, 0);
        }

        // A child named "Number" must exist under this object, or .gameObject throws a
        // NullReferenceException.
        numbersCase = gameObject.transform.FindChild("Number").gameObject;
        this.digits = new Image[this.digit];
        // Digits are created from the highest index down, so the children are ordered from
        // digits[digit-1] to digits[0]. SetValue treats digits[0] as the ones place.
        for (int i = this.digit - 1; i >= 0; i--)
        {
            GameObject createDigit = Instantiate(prefabDigit, Vector3.zero, Quaternion.identity) as GameObject;
            createDigit.GetComponent<RectTransform>().SetParent(numbersCase.GetComponent<RectTransform>());
            createDigit.transform.localScale = Vector3.one;

            this.digits[i] = createDigit.GetComponent<Image>();
        }
        initialized = true;
    }

    /// <summary>
    /// 表示値を指定して更新
    /// </summary>
    public void SetValue(int value)
    {
        if (!initialized)
        {
            Initailize();
        }

        //現状と変わらない場合は処理を飛ばす（同じ要素を重複して透過アニメーションさせないため）
        if (currentValue != value || currentValue == int.MinValue)
        {
            currentValue = value;

            int tmpValue = value;
            if (enableCounterStop)
            {
                if (isCounterStopValueAuto)
                {
                    // tmp becomes 10^digit − 1, the largest value that fits. With digit 3 that is
                    // 999, so a count of 1500 is shown as 999.
                    int tmp = 1;
                    for (int i = 0; i < digit; i++)
                    {
                        tmp *= 10;
                    }
                    tmp -= 1;
                    if (tmpValue > tmp)
                    {
                        tmpValue = tmp;
                    }
                }
                else
                {
                    // With automatic capping turned off, the fixed counterStopValue from the
                    // inspector is used instead.
                    if (tmpValue > counterStopValue)
                    {
                        tmpValue = counterStopValue;
                    }
                }
            }

            for (int i = 0; i < this.digit; i++)
            {
                digits[i].gameObject.SetActive(true);
                // numberImages must hold ten sprites at indexes 0 to 9. For example, 305 with four
                // digits sets digits[0]=5, [1]=0, [2]=3 and [3]=0.
                digits[i].sprite = numberImages[tmpValue % 10];
                //表示値が0で0埋めが無効な場合は、消しとく
                if (!isFillZeroPrefix && i > 0 && tmpValue == 0)
                {
                    digits[i].gameObject.SetActive(false);
                }
                tmpValue /= 10;
            }
        }
    }
}
