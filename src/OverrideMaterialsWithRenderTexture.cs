using UnityEngine;

[RequireComponent(typeof(Camera))]
public class OverrideMaterialsWithRenderTexture : MonoBehaviour {
	
	private RenderTexture renderTexture;
	
	public Material[] materialsToAlter;
	public string textureNameToOverride = "_MainTex";
	public bool constrainToPowerOfTwo = true;
	
	
	// Use this for initialization
	void Start () {
		
		//make texture that's 1/4 size of screen
		renderTexture = new RenderTexture(Screen.width / 4, Screen.height / 4, 32);
		
		//set it to be power of two texture
		renderTexture.isPowerOfTwo = constrainToPowerOfTwo;
		
		//set this camera to render to that texture
		camera.targetTexture = renderTexture;
		
		//make sure this camera is drawn first
		camera.depth = -10;
		
		//for each material in materialsToAlter set the _MainTex to be renderTexture to inject
		
		foreach(Material material in materialsToAlter) {
			// The same texture is shared by every listed material, so changing one of them affects
			// all.
			material.SetTexture(textureNameToOverride,renderTexture); 
		}
		
	}
	
}
