using UnityEngine;

/// <summary>
/// Parent of the stage's light panels.
/// </summary>
public class StagePanelRoot : MonoBehaviour
{
    //ゴール時のライトパネルのアニメーション
    public void OnGoal()
    {
        Animator[] animators = GetComponentsInChildren<Animator>();
        foreach (Animator animator in animators)
        {
            animator.SetTrigger("Goal");
        }
    }
}
