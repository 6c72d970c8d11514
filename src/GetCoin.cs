/*
 * Shows an integer as a row of digit sprites under numbersCase. The first SetValue call builds the
 * Image objects once, sized by that first value; later calls only swap sprites, so the digit count
 * stays fixed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetCoin : MonoBehaviour {
	[SerializeField]
	GameObject prefabDigit;

	bool initialized = false;
	int digit = 1; // 桁数
	public GameObject numbersCase;

	[SerializeField]
	Sprite[] numberImages;
	Image[] digits;

	void Initailize(int value) {
		if (this.initialized)
			return;

		if(value > 1000)
		{
			this.digit = 4;
		}
		else
		{
			this.digit = 3;
		}

		this.digits = new Image[this.digit];

		for (int i = digit - 1; i >= 0; i--) {
			var obj = Instantiate(this.prefabDigit, Vector3.zero, Quaternion.identity) as GameObject;

			var rect = obj.GetComponent<RectTransform>();
			rect.SetParent(numbersCase.GetComponent<RectTransform>());
			obj.transform.localScale = Vector3.one;

			this.digits[i] = obj.GetComponent<Image>();
		}

		this.initialized = true;
	}

	public void SetValue(int value) {
		if (!this.initialized)
			Initailize(value);

		int v = value;
		int maxValue = 1;

		// maxValue becomes 10^digit - 1, e.g. 999 for three digits, and larger values are clamped
		// to it.
		for(int i=0; i<this.digit; i++)
		{
			maxValue *= 10;
		}

		maxValue -= 1;

		if(v > maxValue)
		{
			v = maxValue;
		}

		// digits[0] holds the ones place, so with three digits 42 fills 2, 4 and 0.
		for (int i = 0; i < this.digit; i++) {
			this.digits[i].gameObject.SetActive(true);
			this.digits[i].sprite = this.numberImages[v % 10];
			v /= 10;
		}
	}
}
