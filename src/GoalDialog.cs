using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result dialog shown at the goal: each part of the score, the total, the rank and the
/// new-record mark.
/// </summary>
public class GoalDialog : MonoBehaviour
{
    [SerializeField]
    PictureNumber timeNumber;

    [SerializeField]
    PictureNumber timePoint;

    [SerializeField]
    PictureNumber lifeNumber;

    [SerializeField]
    PictureNumber lifePoint;

    [SerializeField]
    PictureNumberMaxCombo comboNumber;

    [SerializeField]
    PictureNumber comboPoint;

    [SerializeField]
    PictureNumber totalScore;

    [SerializeField]
    Image rankIcon;

    // S, A, B, C, D の順
    [SerializeField]
    Sprite[] rankSprites;

    [SerializeField]
    GameObject newRecordMark;

    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void Show()
    {
        animator.SetTrigger("In");
    }

    public void SetTime(float time, int point)
    {
        // The seconds are rounded the same way GameMain rounds them for the points.
        timeNumber.SetValue(Mathf.RoundToInt(time));
        timePoint.SetValue(point);
    }

    public void SetLife(int life, int point)
    {
        lifeNumber.SetValue(life);
        lifePoint.SetValue(point);
    }

    public void SetCombo(int combo, int point)
    {
        comboNumber.SetValue(combo);
        comboPoint.SetValue(point);
    }

    public void SetTotalScore(int score)
    {
        totalScore.SetValue(score);
    }

    // Ranks S to D map to rankSprites 0 to 4, as in the stage dialog.
    public void SetRank(string rank)
    {
        switch (rank)
        {
            case "S":
                rankIcon.sprite = rankSprites[0];
                break;
            case "A":
                rankIcon.sprite = rankSprites[1];
                break;
            case "B":
                rankIcon.sprite = rankSprites[2];
                break;
            case "C":
                rankIcon.sprite = rankSprites[3];
                break;
            case "D":
                rankIcon.sprite = rankSprites[4];
                break;
            default:
                break;
        }
    }

    public void SetNewRecord(bool isNewRecord)
    {
        newRecordMark.SetActive(isNewRecord);
    }
}
