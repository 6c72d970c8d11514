using UnityEngine;

/// <summary>
/// The coins taken in this run, shown on the PictureNumber on the same object.
/// </summary>
public class CoinDisplay : MonoBehaviour
{
    // このプレイで取ったコインの数
    public int coin;

    PictureNumber pictureNumber;

    void Start()
    {
        pictureNumber = GetComponent<PictureNumber>();
    }

    void Update()
    {
        // PictureNumber skips a value it already shows, so this redraws only on a change.
        pictureNumber.SetValue(coin);
    }
}
