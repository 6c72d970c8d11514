using UnityEngine;

/// <summary>
/// The game-over board with the continue choice.
/// </summary>
public class GameOverDialog : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    // GameMain hides the board from its Start, so this works whether or not this Start has run.
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
