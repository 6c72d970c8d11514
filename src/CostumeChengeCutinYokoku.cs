/*
 * Builds the character model for the saved costume and keeps it in step with costume changes.
 * Create loads the costume's prefab from Resources by index, parents it under this object at the
 * local origin, sets the outline width on every material that uses the "Toon/Lit Outline" shader,
 * and swaps in the assigned animator controller. FixedUpdate watches the static
 * ChangePause.isCostumeChangeTiming flag. When the flag is set, it destroys the child named
 * "Model" and rebuilds it from the static costumeChange value. Because costumeChange is public and
 * static, any code can assign it before raising that flag.
 */
using UnityEngine;

public class CostumeChengeCutinYokoku : MonoBehaviour {

	public TreasureButton.COSTUME costume;
        
	private Animator animator;
	private SkinnedMeshRenderer skinnedMeshRenderer;
	private SkinnedMeshRenderer skinnedMeshRendererFace;

	public RuntimeAnimatorController kohaneAnimator;
	public static bool shaderSwitch;

	[SerializeField]
	private float outlineWidth = 0.001f;

    public static TreasureButton.COSTUME costumeChange = 0;
    
	/// <summary>
	/// The costume enum value is cast to int and used as the index into this 26-entry table.
	/// Indexes 0 and 1 load the same model. A value of 26 or more throws an
	/// IndexOutOfRangeException.
	/// </summary>
	string[] COSTUMES = new string[]{
		"KohaneModels/KohaneModelBouken",
		"KohaneModels/KohaneModelBouken",
		"KohaneModels/kohaneModelSailor",
		"KohaneModels/kohaneModelTaisou",
		"KohaneModels/kohaneModelDevil",
		"KohaneModels/kohaneModelButterfly",
		"KohaneModels/KohaneModelShifuku",
		"KohaneModels/kohaneModelOnepiece",
		"KohaneModels/KohaneModelOnepiecePink",
		"KohaneModels/kohaneModelMizugi",
		"KohaneModels/KohaneModelMizugiRed",
		"KohaneModels/kohaneModelKaeru",
		"KohaneModels/KohaneModelKaeruPink",
		"KohaneModels/kohaneModelAngel",
		"KohaneModels/KohaneModelWitch",
		"KohaneModels/kohaneModelWafuku",
		"KohaneModels/KohaneModelWafukuYellow",
		"KohaneModels/kohaneModelKeisan",
		"KohaneModels/kohaneModelBunny",
		"KohaneModels/KohaneModelBunnyRed",
		"KohaneModels/kohaneModelSukumizu",
		"KohaneModels/KohaneModelSukumizuWhite",
		"KohaneModels/KohaneModelOuka",
		"KohaneModels/KohaneModelMaid",
		"KohaneModels/KohaneModelMaidPink",
		"KohaneModels/KohaneModelIdol"
    };
	
    void Start()
    {
		costume = SaveManager.loadCurrentCostume();
        costumeChange = SaveManager.loadCurrentCostume();
		Create();
    }
    
	private void Create(){
		
        // If no prefab exists at the path, the method returns silently. No Model child is created,
        // and the animator field keeps its previous value.
        if (Resources.Load(COSTUMES[(int)costume]) == null)
		{
			return;
		}

		// The instance is named "Model" so that Recreate and CostumeChange can find it again with
		// FindChild.
		GameObject model = Instantiate(Resources.Load(COSTUMES[(int)costume]), new Vector3(0,0,0), Quaternion.identity) as GameObject;
		model.name = "Model";
		model.transform.parent = this.transform;
		// The local position is zeroed after parenting so the model sits exactly at this object's
		// origin.
		model.transform.localPosition = Vector3.zero;
		
		MeshRenderer[] renderers = model.transform.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer renderer in renderers  )
		{
			// Reading renderer.material gives this renderer its own material instance, so the
			// outline change does not touch the shared asset.
			Material material = renderer.material;
			Shader shader = material.shader;
			if( shader.name == "Toon/Lit Outline")
			{
				material.SetFloat("_Outline", outlineWidth);
			}
		}
		
		SkinnedMeshRenderer[] skinnedMeshRenderers = model.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers  )
		{
			Material material = skinnedMeshRenderer.material;
			Shader shader = material.shader;
			if( shader.name == "Toon/Lit Outline")
			{
				material.SetFloat("_Outline", outlineWidth);
			}
		}
	
		// The prefab root must carry an Animator. Otherwise the next line throws a
		// NullReferenceException.
		animator = model.GetComponent<Animator>();
		//アニマトリックに置き換え
		animator.runtimeAnimatorController = kohaneAnimator;
	}
	
	public void Recreate() {
		Transform child = transform.FindChild("Model");
		if (child != null) {
			// Destroy takes effect at the end of the frame, so the old and new models coexist
			// until then.
			Destroy(child.gameObject);
		}
		Create ();
	}
	public void CostumeChange() {
		Transform child = transform.FindChild("Model");
		if (child != null) {
			Destroy(child.gameObject);
		}
        costume = costumeChange;
		Create ();
	}
    void FixedUpdate()
    {
        // The flag is cleared only after the rebuild, so one raise of the flag produces one
        // rebuild.
        if (ChangePause.isCostumeChangeTiming)
        {
            CostumeChange();
            ChangePause.isCostumeChangeTiming = false;
        }
    }
}
