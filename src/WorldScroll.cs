/*
 * Copies the vertical position of the scroll view that raises OnScrollValueChanged onto the bg
 * ScrollRect, so the background scrolls in step.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背景のスクロール位置を連動させるクラス
/// </summary>
public class WorldScroll : MonoBehaviour {

    [SerializeField]
    ScrollRect bg;

    public void OnScrollValueChanged(Vector2 v)
    {
        bg.verticalNormalizedPosition = v.y;
    }

}
