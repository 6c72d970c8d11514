using UnityEngine;

/// <summary>
/// A moving floor. While floors of this kind are switched on, each goes back and forth between
/// where it was placed and that place plus moveRange.
/// </summary>
public class PanelFloorMove : MonoBehaviour
{
    // この種類の移動床が動いているかどうか
    private static bool isMove;

    // 往復する幅
    [SerializeField]
    private Vector3 moveRange = new Vector3(0, 0, 3.0f);
    // 片道にかかる時間（秒）
    [SerializeField]
    private float moveTime = 2.0f;

    private Vector3 startPosition;
    private float elapsedTime;

    void Start()
    {
        startPosition = transform.localPosition;
    }

    // PanelFloorMove2 answers with its own switch.
    protected virtual bool IsMoving
    {
        get { return isMove; }
    }

    void Update()
    {
        if (!IsMoving)
        {
            return;
        }
        // Switching off holds the floor where it is, and switching on goes on from there.
        elapsedTime += Time.deltaTime;
        transform.localPosition = startPosition + moveRange * Mathf.PingPong(elapsedTime / moveTime, 1.0f);
    }

    public static void FloorMoveStart()
    {
        isMove = true;
    }

    public static void FloorMoveEnd()
    {
        isMove = false;
    }
}
