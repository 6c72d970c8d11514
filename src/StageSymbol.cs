/*
 * Sets up one stage button on the world map. A stage is unlocked when its number is 1 or less, or
 * when the previous stage's saved record has a non-empty rank string. Its own saved rank picks the
 * clear badge, and a click opens StageSelectDialog for this number only when unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSymbol : MonoBehaviour
{

    Button button;
    GameObject lockerIcon;
    GameObject clearRankIcon;

    public Sprite rankIconS;
    public Sprite rankIconA;
    public Sprite rankIconB;
    public Sprite rankIconC;
    public Sprite rankIconD;

    [SerializeField]
    StageSelectDialog stageSelectDialog;

    // ステージ番号
    public int number = 1;

    // ロック時=この変数はtrue、アンロック時=false
    private bool locked = true;


    // Use this for initialization
    void Start() 
    {
        // The prefab needs children named "Button", "Locker" and "ClearRank"; Start looks them up
        // by name.
        button = transform.FindChild("Button").GetComponent<Button>();
        lockerIcon = transform.FindChild("Locker").gameObject;
        clearRankIcon = transform.FindChild("ClearRank").gameObject;

        if (number <= 1)
        {
            locked = false;
        }
        else
        {
            // Example: stage 5 is unlocked by any rank saved for stage 4.
            StagePlayRecord record = SaveManager.loadStageRecord(number - 1);
            string active = StagePlayRecord.Rank2String(record.rank);
            if (active != string.Empty)
            {
                locked = false;
            }
        }
      
        // A locked stage keeps its lock icon, and the button's interactable state is left as set
        // in the scene.
        if (!locked)
        {
            lockerIcon.SetActive(false);
            button.interactable = true;
        }

        StagePlayRecord record2 = SaveManager.loadStageRecord(number);


        switch (record2.rank)
        {
            case StagePlayRecord.Rank.S:
                clearRankIcon.GetComponent<Image>().sprite = rankIconS;
                break;

            case StagePlayRecord.Rank.A:
                clearRankIcon.GetComponent<Image>().sprite = rankIconA;
                break;

            case StagePlayRecord.Rank.B:
                clearRankIcon.GetComponent<Image>().sprite = rankIconB;
                break;

            case StagePlayRecord.Rank.C:
                clearRankIcon.GetComponent<Image>().sprite = rankIconC;
                break;

            case StagePlayRecord.Rank.D:
                clearRankIcon.GetComponent<Image>().sprite = rankIconD;
                break;

            // With no rank saved for this stage, the badge object is hidden.
            default:
                clearRankIcon.SetActive(false);
                break;
        }

    }

    // クリック時の処理
    public void OnClick()
    {
        if (!locked)
        {
            stageSelectDialog.Show(number);
        }
    }

}
