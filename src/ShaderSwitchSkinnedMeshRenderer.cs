/*
 * Does the same device-model check as ShaderSwitchMeshRenderer, but for a SkinnedMeshRenderer. The
 * mobile unlit shader is used when any DEVICE_MODEL entry is a case-sensitive substring of
 * SystemInfo.deviceModel; otherwise "Toon/Lit Outline" is used.
 */
using UnityEngine;

public class ShaderSwitchSkinnedMeshRenderer : MonoBehaviour
{	
	SkinnedMeshRenderer skinnedMeshRenderer;
	string[] DEVICE_MODEL = {"L-05D", "L-02E", "N-07D", "N-08D", "N-02E", "N-02E ONE PIECE", "N-05E", "CAL21", "201K", "202K", "DM015K", "KYL21", "L01", "L02", "SKT01", "SC-06D", "SCL21", "ASH-09D", "SH-10D", "SH-01E", "SH-01E Vivienne Westwood", "SH-05E", "200SH", "205SH", "DM014SH", "SHL21", "SHT21", "SH-03F", "SO-04D", "SO-05D", "SO-01E", "SOL21", "T-02D", "F-03E", "101F", "FJL21", "P-07D", "PTL21"  , "HW-01E" , "201HW" , "201M" ,  "ISW13F" };

	// Use this for initialization
	void Start ()
	{
		
		// For Android
		string st = SystemInfo.deviceModel;
        bool block = false;
		// Every entry is checked even after a match, so the result depends only on whether any
		// entry matched.
		for(int i=0; i< DEVICE_MODEL.Length ; i++){
			if(st.Contains(DEVICE_MODEL[i])){
				block = true;
			}
		}
		
        if (block == true){
			skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
			// Reading .material gives this renderer its own material instance before its shader is
			// replaced.
			skinnedMeshRenderer.material.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
		}else{
			skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
			skinnedMeshRenderer.material.shader = Shader.Find("Toon/Lit Outline");
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
