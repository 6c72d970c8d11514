/*
 * Drives one selectable character on the profile screen. Start finds shared scene objects by name
 * (the dark overlay, the board manager and the exit button). It also writes the outline width into
 * this character's toon materials. Up and Back are paired: Up spotlights the character, shows the
 * overlay and this character's board, and locks the exit button; Back undoes each of those steps.
 */
using UnityEngine;

public class ProfileCharacter : MonoBehaviour {

	private Animator animator;
	private ProfileBlack profileBlack;
	private ProfileBoardManager profileBoardManager;
	private UnityEngine.UI.Button exitButton;
	private AudioSource audioSource;

	/// <summary>
	/// Written to the _Outline property of child renderers whose material uses the Toon/Lit Outline
	/// shader.
	/// </summary>
	[SerializeField]
	private float	outlineWidth	= 0.001f;

	// Use this for initialization
	void Start () {
		this.animator = this.GetComponent<Animator>();
		// GameObject.Find matches by name and finds only active objects, so all three must exist
		// and be active when Start runs.
		this.profileBlack = GameObject.Find("profile_black").GetComponent<ProfileBlack>();
		this.profileBoardManager = GameObject.Find("Boards").GetComponent<ProfileBoardManager>();
		this.exitButton = GameObject.Find ("ExitButton").GetComponent<UnityEngine.UI.Button>();
		this.audioSource = this.GetComponent<AudioSource>();

		// Renderer 系は全部回る必要がある。
		// あるコンポーネントを取得する場合、子オブジェクト含めて全部を取得する方法を取る
		MeshRenderer[] meshRenderers = this.transform.GetComponentsInChildren<MeshRenderer> ();
		foreach( MeshRenderer meshRenderer in meshRenderers ) {
			// Reading .material gives this renderer its own material instance, so the width change
			// does not alter the shared asset or other characters.
			Material mainMaterial = meshRenderer.material;
			Shader shader = mainMaterial.shader;
			if( shader.name == "Toon/Lit Outline" ) {
				mainMaterial.SetFloat ("_Outline", outlineWidth);
			}
		}
		SkinnedMeshRenderer[] skinMeshRenderers = this.transform.GetComponentsInChildren<SkinnedMeshRenderer> ();
		foreach( SkinnedMeshRenderer skinMeshRenderer in skinMeshRenderers ) {
			Material mainMaterial = skinMeshRenderer.material;
			Shader shader = mainMaterial.shader;
			if( shader.name == "Toon/Lit Outline" ) {
				mainMaterial.SetFloat ("_Outline", outlineWidth);
			}
		}
	}

	/**
	 * スポットライトがあたってるアニメ
	 */
	public void Up () {
		this.animator.SetTrigger("Up");
		this.profileBlack.Show();
		// Passes this GameObject's name, so renaming the object changes which board is requested.
		this.profileBoardManager.Show(this.name);
		// The exit button stays disabled until Back turns it on again.
		this.exitButton.interactable = false;
		this.audioSource.Play();
	}
	
	/**
	 * スポットライトがあたってないアニメ
	 */
	public void Back () {
		this.animator.SetTrigger("Back");
		this.profileBlack.Hide();
		this.profileBoardManager.Hide(this.name);
		this.exitButton.interactable = true;
	}
}
