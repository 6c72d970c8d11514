using UnityEngine;

/// <summary>
/// The lives left. The value set in the scene is the lives a run begins with; GameMain indexes
/// its six-entry life table with it, so it stays between 0 and 5.
/// </summary>
public class MyLife : MonoBehaviour
{
    // 残機
    public int nokori_life = 3;
}
