/*
 * Shows the max combo as digit images taken from pre-placed ComboDigits objects instead of cloned
 * prefabs. It uses the same capping and leading-zero rules as PictureNumber. After drawing,
 * SetValue counts the decimal digits of the raw value and moves coinIcon to a position chosen by
 * that count.
 */
using UnityEngine;
using UnityEngine.UI;

//リザルト画面でのマックスコンボの表示のスクリプト

public class PictureNumberMaxCombo : MonoBehaviour {

	[SerializeField]
	private Sprite[] numberImages = null;
	
	private Image[] digits = null;

	//UIパック用の桁数

	[SerializeField]
	private GameObject[] ComboDigits = null;

	private bool initialized = false;
	public  GameObject coinIcon;
	/// <summary>
	/// Decimal digit count of the last value passed in, ignoring the cap.
	/// </summary>
	private int iconPosDigits;
	
	[SerializeField]
	private bool isFillZeroPrefix = true;
	[SerializeField]
	private bool enableCounterStop = true;
	[SerializeField]
	private bool isCounterStopValueAuto = true;
	[SerializeField]
	private int counterStopValue = 999999999;

	[SerializeField]
	private int digit = 1;

	private int currentValue = int.MinValue;
	
	
	
	// ゲーム開始時にマネージャーを呼び出す。
	void Start () {
		
		if (digit < 1) 
		{
			digit = 1;
		}
		
		Initailize();
		SetValue(0);
		// This overrides the position that SetValue(0) just chose, so the icon starts at the
		// four-digit spot.
		coinIcon.transform.localPosition = new Vector3(172f, -50f, 0f);
    }

    void FixedUpdate()
    {

	}

	//＝＜結果画面表示される最大コンボ数初期化＞＝
	//通常のPictureNumberをコピーし、桁ごとのオブジェクトを配置済みのものから取得する。
	void Initailize () 
	{
		
		if (initialized) 
		{
			return;
		}
		
		
		digits = new Image[digit];
		
		for (int i= digit - 1; i >=0; i--)
		{
			// ComboDigits must hold at least digit entries, each with an Image; index 0 is the
			// ones place.
			digits[i] = ComboDigits[i].GetComponent<Image>();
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



		//　コインアイコンの移動を開始。

		iconPosDigits = 1;
		// Counts digits by repeated division: 12345 becomes 1234, 123, 12 and then 1, giving 5.
		// Zero and negative values give 1.
		while(value > 9)
		{
			value /= 10;
			iconPosDigits++;
		}
		// One to three digits share a spot. Each further digit moves the icon 40 units left and 5
		// up, and seven or more digits leave it where it was.
		if(iconPosDigits > 0 && iconPosDigits < 4)
		{
			coinIcon.transform.localPosition = new Vector3(212f, -55f, 0f);
		}
		if(iconPosDigits == 4)
		{
			coinIcon.transform.localPosition = new Vector3(172f, -50f, 0f);
		}
		if(iconPosDigits == 5)
		{
			coinIcon.transform.localPosition = new Vector3(132f, -45f, 0f);
		}
		if(iconPosDigits == 6)
		{
			coinIcon.transform.localPosition = new Vector3(92f, -40f, 0f);
		}
	}
}
