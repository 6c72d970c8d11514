/*
 * Draws an integer as a row of digit sprites. Initailize clones prefabDigit once per digit under
 * the child named Number. SetValue caps the value at a counter-stop limit, then writes one sprite
 * per digit, least significant first, and can hide leading zeros. Start draws 0, and a repeated
 * call with the value already shown is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

//シーンワールドでのコイン表示のスクリプト

public class ItemPictureNumber : MonoBehaviour
{
	[SerializeField]
	private GameObject prefabDigit = null;
	
	private GameObject numbersCase = null;

	[SerializeField]
	private Sprite[] numberImages = null;
	
	private Image[] digits = null;
	private bool initialized = false;
	
	[SerializeField]
	private bool isFillZeroPrefix = true;
	[SerializeField]
	private bool enableCounterStop = true;
	[SerializeField]
	private bool isCounterStopValueAuto = true;
	[SerializeField]
	private int counterStopValue = 999999999;

	[SerializeField]
	private int digit = 1;//ここで表示する数字の桁数も調整できる

	/// <summary>
	/// int.MinValue marks that nothing is drawn yet, so the first SetValue always renders, even for
	/// 0.
	/// </summary>
	private int currentValue = int.MinValue;
	
	// ゲーム開始時にマネージャーを呼び出す。
	void Start () {
		
		if (digit < 1) 
		{
			digit = 1;
		}
		
		Initailize();
		SetValue(0);
    }

    void FixedUpdate()
    {

    }

	
	
	void Initailize () 
	{
		
		if (initialized) 
		{
			return;
		}
		
		numbersCase = gameObject.transform.FindChild("Number").gameObject;
		
		digits = new Image[digit];
		
		// Index 0 holds the least significant digit; creating from the top index down adds the
		// most significant digit as the earliest child.
		for (int i= digit - 1; i >=0; i--)
		{
			GameObject digitObject = Instantiate(prefabDigit, Vector3.zero, Quaternion.identity) as GameObject;
			digitObject.GetComponent<RectTransform>().SetParent(numbersCase.GetComponent<RectTransform>());
			digitObject.transform.localScale = Vector3.one;
			
			digits[i] = digitObject.GetComponent<Image>();
		}
		
		initialized = true;
	}
	
	public void SetValue(int value)
	{
		if (!initialized)
		{
			Initailize();
		}
		
		if (currentValue == int.MinValue) //初回限定でイニシャライズ
		{
		}
		else if (currentValue == value) //既に倉庫から読み込まれているコイン値(ストーリーマップで獲得したコインが、ここにどんどん入ってくる)
		{
			return;
		}
		
		
		
		currentValue = value;
		int tempValue = value;
		
		if (enableCounterStop) 
		{
			if (isCounterStopValueAuto)
			{
				//桁数参照で自動処理
				int temp = 1;
				for (int i = 0; i < digit; i++) 
				{
					temp *= 10;
				}
				
				// This is 10 to the power digit, minus one: with digit 3 it is 999, so 1234 is
				// shown as 999.
				temp--;
				
				if (tempValue > temp)
				{
					tempValue = temp;
				}
			}
			else
			{
				//カウンターストップ指定値で自動処理
				if (tempValue > counterStopValue)
				{
					tempValue = counterStopValue;
				}
			}
		}
		
		for (int i = 0; i < digit; i++)
		{
			digits[i].gameObject.SetActive(true);
			digits[i].sprite = numberImages[tempValue % 10];

			if (!isFillZeroPrefix && i > 0 && tempValue == 0)//先頭ゼロ埋めの処理ON && 表示すべき数がなくなった残りの桁の処理
			{
				digits[i].gameObject.SetActive(false);
			}
			
			tempValue /= 10;
		}
		
	}

}
