using UnityEngine;

/// <summary>
/// A moving floor of the second kind, switched on and off apart from the first kind.
/// </summary>
public class PanelFloorMove2 : PanelFloorMove
{
    // この種類の移動床が動いているかどうか
    private static bool isMove2;

    protected override bool IsMoving
    {
        get { return isMove2; }
    }

    public static void FloorMove2Start()
    {
        isMove2 = true;
    }

    public static void FloorMove2End()
    {
        isMove2 = false;
    }
}
