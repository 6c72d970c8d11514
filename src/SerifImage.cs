/*
 * Swaps the sprites of two speech-bubble images by index into serifSprite, with one public method
 * per dialogue state. Start caches both Image components, so these methods need Start to have run.
 * Most methods set both images; SerifImageExit02 sets only the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SerifImage : MonoBehaviour {

	private Image serif01Image;
	private Image serif02Image;
	//ショップの上部吹き出し部の透明テキスト画像部分
	public GameObject serif01Object;
	//ショップの上部吹き出し部の透明テキスト画像部分
	public GameObject serif02Object;
	/// <summary>
	/// These methods index it up to 14, so it needs at least 15 entries.
	/// </summary>
	public Sprite[] serifSprite;

	void Start () {
		serif01Image = serif01Object.GetComponent<Image> ();
		serif02Image = serif02Object.GetComponent<Image> ();
	}

	//ショップ始まり時点のセリフ
	public void SerifImageStart() {
		serif01Image.sprite = serifSprite[ 0 ];
		serif02Image.sprite = serifSprite[ 1 ];
	}

	//何も操作なし(通常ループ)時のセリフ
	public void SerifImageLoop() {
		// Shows the same pair as SerifImageStart.
		serif01Image.sprite = serifSprite[ 0 ];
		serif02Image.sprite = serifSprite[ 1 ];
	}

	//アイテム選択時のセリフ
	public void SerifImageSelect() {
		serif01Image.sprite = serifSprite[ 2 ];
		serif02Image.sprite = serifSprite[ 3 ];
	}

	//sold out前、sold out処理が始まるとき
	public void SerifImageSoldOut01() {
		serif01Image.sprite = serifSprite[ 10 ];
		serif02Image.sprite = serifSprite[ 11 ];
	}

	//sold out中でちょっと照れているとき
	public void SerifImageSoldOut02() {
		serif01Image.sprite = serifSprite[ 12 ];
		serif02Image.sprite = serifSprite[ 13 ];
	}

	//sold out中で照れているとき以外
	public void SerifImageSoldOut03() {
		serif01Image.sprite = serifSprite[ 14 ];
		serif02Image.sprite = serifSprite[ 9 ];
	}

	//ショップを出るときのセリフ
	public void SerifImageExit02() {
		serif01Image.sprite = serifSprite[ 6 ];
	}
}
