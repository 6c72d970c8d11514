/*
 * Spawns the character model for the saved costume as a child named Model, and swaps it when
 * another component asks. Start reads the saved costume into both the instance field and the
 * static costumeChange, then builds the model. Other code writes costumeChange and sets
 * ChangePause.isCostumeChangeTiming. FixedUpdate polls that flag, destroys the old model, builds
 * the new one, hides the panel through TouchCostumeButton and clears the flag.
 */
using UnityEngine;

public class CostumeChenge : MonoBehaviour {

	public TreasureButton.COSTUME costume;

	private Animator animator;
	private SkinnedMeshRenderer skinnedMeshRenderer;
    private SkinnedMeshRenderer skinnedMeshRendererFace;
    public RuntimeAnimatorController kohaneAnimator;
    private TouchCostumeButton touchCostumeButton;

    public static bool shaderSwitch;

    /// <summary>
    /// Indexed by the COSTUME value cast to int, so it must stay aligned with that enum; indices 0
    /// and 1 load the same prefab, and the 26 entries cover values 0 to 25.
    /// </summary>
    private string[] COSTUMES = 
    {
        "KohaneModels/KohaneModelBouken", "KohaneModels/KohaneModelBouken", "KohaneModels/kohaneModelSailor", "KohaneModels/kohaneModelTaisou",
		"KohaneModels/kohaneModelDevil", "KohaneModels/kohaneModelButterfly", "KohaneModels/KohaneModelShifuku", "KohaneModels/kohaneModelOnepiece",
        "KohaneModels/KohaneModelOnepiecePink", "KohaneModels/kohaneModelMizugi", "KohaneModels/KohaneModelMizugiRed", "KohaneModels/kohaneModelKaeru",
		"KohaneModels/KohaneModelKaeruPink", "KohaneModels/kohaneModelAngel", "KohaneModels/KohaneModelWitch", "KohaneModels/kohaneModelWafuku",
		"KohaneModels/KohaneModelWafukuYellow", "KohaneModels/kohaneModelKeisan", "KohaneModels/kohaneModelBunny", "KohaneModels/KohaneModelBunnyRed",
		"KohaneModels/kohaneModelSukumizu", "KohaneModels/KohaneModelSukumizuWhite", "KohaneModels/KohaneModelOuka", "KohaneModels/KohaneModelMaid",
        "KohaneModels/KohaneModelMaidPink", "KohaneModels/KohaneModelIdol"
    };

	/// <summary>
	/// 着替えさせるときに対象のコスチュームを取得するため用
	/// </summary>
	public static TreasureButton.COSTUME costumeChange = 0;

	void Start () 
	{
		costume = SaveManager.loadCurrentCostume();
		costumeChange = SaveManager.loadCurrentCostume();

        touchCostumeButton = FindObjectOfType<TouchCostumeButton>();

        Create();
	}

	private void Create()
	{
        //exceptionが尽きないのでコスチュームが存在しない場合は処理を実施しない
        if (Resources.Load(COSTUMES[(int)costume]) == null)
        {
            return;
        }



        // Destroy called from Recreate or CostumeChange takes effect only at frame end, so the old
        // and new Model children briefly exist together.
        GameObject model = Instantiate(Resources.Load(COSTUMES[(int)costume]), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        model.name = "Model";
        model.transform.parent = transform;
        model.transform.localPosition = Vector3.zero;


        animator = model.GetComponent<Animator>();
        animator.runtimeAnimatorController = kohaneAnimator;
    }

	public void Recreate()
	{
		Transform m = transform.FindChild("Model");
		
		if(m != null) 
		{
			Destroy(m.gameObject); 
		}

		Create();
	}

	/// <summary>
	/// コスチュームを着替えさせてGo
	/// </summary>
	public void CostumeChange()
	{
		Transform m = transform.FindChild("Model");
		
		if(m != null) 
		{
			Destroy(m.gameObject); 
		}

		costume = costumeChange;

		Create();
	}

    private void FixedUpdate()
    {
        //ChengePause.csの処理を行うか
        if (ChangePause.isCostumeChangeTiming)
        {
            CostumeChange();
            touchCostumeButton.transparencyPanelHide();
            // Cleared only after the swap, so each raising of the flag produces one model change.
            ChangePause.isCostumeChangeTiming = false;
        }
    }
}
