using UnityEngine;

/// <summary>
/// A joypad that appears wherever the screen is pressed. While the press is held, the player
/// moves on x and z the way the pointer has been dragged from that spot.
/// </summary>
public class HoppingJoypad : MonoBehaviour
{
    // パッドの土台
    [SerializeField]
    private RectTransform padBase;

    [SerializeField]
    private PlayerControl playerControl;

    // 1秒あたりの移動量
    [SerializeField]
    private float moveSpeed = 5.0f;

    private bool isPressed;
    private Vector3 pressPosition;

    public void AnywhereJoystick()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isPressed = true;
            pressPosition = Input.mousePosition;
            padBase.position = pressPosition;
            padBase.gameObject.SetActive(true);
        }
        if (Input.GetMouseButtonUp(0))
        {
            Hide();
        }
    }

    public void Move()
    {
        if (!isPressed || !playerControl.IsMovable)
        {
            return;
        }
        // Screen right is x and screen up is z; only the drag's direction counts, not its length.
        Vector3 drag = Input.mousePosition - pressPosition;
        Vector3 direction = new Vector3(drag.x, 0, drag.y).normalized;
        playerControl.transform.localPosition += direction * moveSpeed * Time.deltaTime;
    }

    // A press that was held when the pad was hidden has to be made again.
    public void Hide()
    {
        isPressed = false;
        padBase.gameObject.SetActive(false);
    }
}
