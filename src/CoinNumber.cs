/*
 * Shows the saved coin count on the sibling PictureNumber when the scene starts.
 */
using UnityEngine;

public class CoinNumber : MonoBehaviour {

    

    PictureNumber pictureNumber;

    // ゲーム開始時にマネージャーを呼び出す。
    void Start()
    {


        pictureNumber = gameObject.GetComponent<PictureNumber>();
        pictureNumber.SetValue(SaveManager.loadCoinCount());
    }
}
