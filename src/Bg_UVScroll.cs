using UnityEngine;

public class Bg_UVScroll : MonoBehaviour {

	private Material material;

	private float offsetX;

	public float offsetSpeed = 0.02f;

	// Use this for initialization
	void Start () {
	
		this.material = this.GetComponent<Renderer> ().material;

	}
	
	// Update is called once per frame
	void Update () {
	
		// Speed is in UV units per second, so 0.02 scrolls one full texture width every 50
		// seconds.
		this.offsetX += this.offsetSpeed * Time.deltaTime ;
		Vector2 offsetPosition = new Vector2 ( this.offsetX , 0 );

		this.material.SetTextureOffset( "_MainTex" , offsetPosition );

	}

}
