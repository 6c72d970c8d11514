/*
 * Shows the score needed for each rank of one stage, read from the "rank" object of the stage's
 * JSON map file. While open it hides the parent dialog's close button. OnFinishOut shows that
 * button again.
 */
using UnityEngine;

public class StageSelectDialogRankProvision : MonoBehaviour {

    [SerializeField]
    PictureNumber scoreS;

    [SerializeField]
    PictureNumber scoreA;

    [SerializeField]
    PictureNumber scoreB;

    [SerializeField]
    PictureNumber scoreC;

    [SerializeField]
    PictureNumber scoreD;


    [SerializeField]
    GameObject baseDialogCloseButton;

    // Use this for initialization
    Animator animator;
    void Start ()
    {
    animator = GetComponent<Animator>();
	}


    public void Show(int stageNumber)
    {
        string fileName = "mapData" + stageNumber;
                // Loads the same "mapData" + number resource that StageSelectDialog saves as the
                // selected map.
                TextAsset jsonFile = Instantiate(Resources.Load(fileName)) as TextAsset;

                //Jsonファイルを文字列型で取得
                string jsonText  = jsonFile.text;

                var jsonData = MiniJSON.Json.Deserialize(jsonText) as System.Collections.Generic.Dictionary<string, object>;
 

        if (jsonData.ContainsKey("rank"))
        {
            var root = jsonData["rank"] as System.Collections.Generic.Dictionary<string, object>;
            // MiniJSON returns whole numbers boxed as long, so each value is unboxed to long
            // before the cast to int; casting straight to int would throw InvalidCastException.
            scoreS.SetValue((int)((long)root["S"]));
            scoreA.SetValue((int)((long)root["A"]));
            scoreB.SetValue((int)((long)root["B"]));
            scoreC.SetValue((int)((long)root["C"]));
            scoreD.SetValue((int)((long)root["D"]));

        }
        else
        {

            // A map file without a "rank" entry shows 99999 for S to C and 0 for D.
            scoreS.SetValue(99999);
            scoreA.SetValue(99999);
            scoreB.SetValue(99999);
            scoreC.SetValue(99999);
            scoreD.SetValue(0);
        }
        baseDialogCloseButton.SetActive(false);
        animator.SetTrigger("In");
    }

    public void OnClickCloseButton()
    {
        animator.SetTrigger("Out");
    }

    public void OnFinishOut()
    {
        baseDialogCloseButton.SetActive(true);
    }
}
