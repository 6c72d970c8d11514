using UnityEngine;

/// <summary>
/// The points this run has earned from combos and coins. The gameplay adds to them; GameMain
/// reads them at the goal.
/// </summary>
public class Score : MonoBehaviour
{
    // コンボで得た得点
    public int now_score_combo;
    // コインで得た得点
    public int now_score_coin;
}
