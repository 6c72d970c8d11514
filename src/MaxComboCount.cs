using UnityEngine;

/// <summary>
/// The combo count shown during play.
/// </summary>
public class MaxComboCount : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
