/*
 * Adds a glow to a camera's image by shrinking the frame into a small temporary texture, blurring
 * it repeatedly and drawing the result back over the unchanged frame. Awake turns the component
 * off if the downsample shader is missing, any of the three shaders is unsupported or the saved
 * graphics quality is below qualityToEnableAt, and tells the quality manager the outcome. Each
 * frame, OnRenderImage runs DownSample4x, then FourTapCone passes that alternate between two
 * buffers, then BlitGlow.
 */
using UnityEngine;
 
/// <summary>
/// Creates a glow around objects.
/// </summary>
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Image Effects/Glow")]
public class GlowEffect : MonoBehaviour
{
	/// <summary>
	/// The glow intensity.
	/// </summary>
	public float glowIntensity = 1.0f;
	
	/// <summary>
	/// The blur iterations, how long it takes to make it falloff.
	/// </summary>
	public int blurIterations = 3;
 
	/// <summary>
	/// The blur spread.
	/// </summary>
	public float blurSpread = 0.7f;
	
	/// <summary>
	/// The glow tint.
	/// </summary>
	public Color glowTint = new Color(0f, 0f, 0f, 0f);
	
	/// <summary>
	/// The quality the player must be at to enable this effect.
	/// </summary>
	public int qualityToEnableAt = 3;
	
	/// <summary>
	/// Created lazily on first access and shared by every instance of this class.
	/// </summary>
	private static Material m_CompositeMaterial = null;
	private static Material m_BlurMaterial = null;
 
	/// <summary>
	/// The downsample shader.
	/// </summary>
	public Shader downsampleShader = null;
	private Material m_DownsampleMaterial = null;
	
	private const string compositeMatString = "Shader \"GlowCompose\" {\n" + "\tProperties { _Color (\"Glow Amount\", Color) = (1,1,1,1) }\n" + "\tSubShader {\n" + "\t\tPass {\n" + "\t\t\tZTest Always Cull Off ZWrite Off\n" + "\t\t\tBlend One One\n" + "\t\t\tSetTexture [__RenderTex] {constantColor [_Color] combine constant * texture DOUBLE}\n" + "\t\t}\n" + "\t}\n" + "\tFallback off\n" + "}";
	private const string blurMatString = "Shader \"GlowConeTap\" {\n" + "\tProperties { _Color (\"Blur Boost\", Color) = (0,0,0,0.25) }\n" + "\tSubShader {\n" + "\t\tPass {\n" + "\t\t\tZTest Always Cull Off ZWrite Off\n" + "\t\t\tSetTexture [__RenderTex] {constantColor [_Color] combine texture * constant alpha}\n" + "\t\t\tSetTexture [__RenderTex] {constantColor [_Color] combine texture * constant + previous}\n" + "\t\t\tSetTexture [__RenderTex] {constantColor [_Color] combine texture * constant + previous}\n" + "\t\t\tSetTexture [__RenderTex] {constantColor [_Color] combine texture * constant + previous}\n" + "\t\t}\n" + "\t}\n" + "\tFallback off\n" + "}";
 
	protected static Material compositeMaterial
	{
		get {
			if (m_CompositeMaterial == null) {
				m_CompositeMaterial = new Material(compositeMatString);
			}
			return m_CompositeMaterial;
		}
	}
 
	protected static Material blurMaterial
	{
		get {
			if (m_BlurMaterial == null) {
				m_BlurMaterial = new Material(blurMatString);
			}
			return m_BlurMaterial;
		}
	}
 
	protected Material downsampleMaterial
	{
		get {
			if (m_DownsampleMaterial == null) {
				m_DownsampleMaterial = new Material(downsampleShader);
			}
			return m_DownsampleMaterial;
		}
	}
 
	protected void Awake()
	{
		if(downsampleShader == null)
		{
			Debug.Log("No downsample shader assigned! Disabling glow.");
			enabled = false;
		}
		else
		{
			// Reading these properties here also creates the materials, and any unsupported shader
			// leaves the component disabled.
			if (!blurMaterial.shader.isSupported)
				enabled = false;
	 
			if (!compositeMaterial.shader.isSupported)
				enabled = false;
			
			if (!downsampleMaterial.shader.isSupported)
				enabled = false;
			
			// Falls back to 3 when no quality was saved, which enables the glow at the default
			// qualityToEnableAt of 3.
			int quality = PlayerPrefs.GetInt("UnityGraphicsQuality", 3);
			if(quality < qualityToEnableAt)
			{
				enabled = false;	
			}
			
			//Let the quality manager know whether the glow effect is on.
			QualityManager.instance.IsGlowEffectOn = enabled;
		}
	}
 
	public void FourTapCone (RenderTexture source, RenderTexture dest, int iteration)
	{
		RenderTexture.active = dest;
		source.SetGlobalShaderProperty("__RenderTex");
		// The sample offset grows with each pass: with blurSpread 0.7, iteration 0 samples 0.5
		// texels away and iteration 2 samples 1.9. Dividing by the source size turns texels into
		// texture coordinates.
		float off = 0.5f + iteration * blurSpread;
 
		float offX = off / source.width;
		float offY = off / source.height;
 
		GL.PushMatrix ();
		GL.LoadOrtho ();
 
		for (int i = 0; i < blurMaterial.passCount; ++i)
		{
			blurMaterial.SetPass (i);
			Render4TapQuad (offX, offY);
		}
 
		GL.PopMatrix ();
	}
 
	private void DownSample4x (RenderTexture source, RenderTexture dest)
	{
		RenderTexture.active = dest;
		source.SetGlobalShaderProperty("__RenderTex");
		downsampleMaterial.color = new Color(glowTint.r,glowTint.g,glowTint.b,glowTint.a/4f);
 
		GL.PushMatrix ();
		GL.LoadOrtho ();
 
		for (int i = 0; i < downsampleMaterial.passCount; ++i)
		{
			downsampleMaterial.SetPass (i);
			ImageEffects.DrawGrid(1, 1);
		}
 
		GL.PopMatrix ();
	}
	
	private void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		// Clamping writes back into the public fields, so out-of-range inspector values stay
		// corrected afterwards.
		glowIntensity = Mathf.Clamp(glowIntensity, 0.0f, 10.0f);	
		
		blurIterations = Mathf.Clamp(blurIterations, 0, 30);
		
		blurSpread = Mathf.Clamp(blurSpread, 0.5f, 1.0f);
		
		// Glow buffers are 120 pixels high, with a width that keeps the screen's aspect. For
		// 1920x1080, 120*1920/1080 gives 213 after integer division.
		int rtW = 120 * Screen.width / Screen.height;
		int rtH = 120;
 
		RenderTexture frameBuffer = RenderTexture.GetTemporary (rtW, rtH, 0);
		RenderTexture tmpBuffer = RenderTexture.GetTemporary (rtW, rtH, 0);
		
		//downsample
		DownSample4x (source, frameBuffer);
 
		// Intensity above 1 raises the blur alpha: intensity 3 gives (3-1)/4 = 0.5, so alpha 0.75,
		// and intensity 5 or more caps it at 1.25.
		float blurBoost = Mathf.Clamp01((glowIntensity - 1f) / 4f);
		blurMaterial.color = new Color(1f, 1f, 1f, 0.25f + blurBoost);
		 
		// Tracks which buffer holds the latest blur. After an even number of passes, including
		// zero, that buffer is frameBuffer.
		bool oddEven = true;
		for(int it = 0; it < blurIterations; it++)
		{
			if( oddEven )
				FourTapCone (frameBuffer, tmpBuffer, it );
			else
				FourTapCone (tmpBuffer, frameBuffer, it );
			oddEven = !oddEven;
 
		}
		// The unmodified frame is copied first so the glow from BlitGlow is drawn over it.
		ImageEffects.Blit(source, destination);
 
		if( oddEven )
			BlitGlow(frameBuffer, destination);
		else
			BlitGlow(tmpBuffer, destination);
 
		// Both temporary textures are returned to the pool every frame after use.
		RenderTexture.ReleaseTemporary (frameBuffer);
		RenderTexture.ReleaseTemporary (tmpBuffer);
	}
 
	public void BlitGlow (RenderTexture source, RenderTexture dest)
	{
		RenderTexture.active = dest;
		source.SetGlobalShaderProperty("__RenderTex");
		// The composite alpha is the intensity clamped to 0..1, so intensities above 1 only
		// strengthen the blur, not this step.
		compositeMaterial.color = new Color(1f, 1f, 1f, Mathf.Clamp01(glowIntensity));
		
		GL.PushMatrix ();
		GL.LoadOrtho ();
		
		for (int i = 0; i < compositeMaterial.passCount; ++i)
		{
			compositeMaterial.SetPass (i);
			ImageEffects.DrawGrid(1, 1);
		}
 
		GL.PopMatrix ();
	}
	
	/// <summary>
	/// Draws a quad over the 0..1 orthographic space set up by FourTapCone.
	/// </summary>
	private static void Render4TapQuad (float offsetX, float offsetY)
	{
		GL.Begin(GL.QUADS);
 
		Set4TexCoords (0.0f, 0.0f, offsetX, offsetY);
		GL.Vertex3(0.0f, 0.0f, 0.1f);
 
		Set4TexCoords (1.0f, 0.0f, offsetX, offsetY);
		GL.Vertex3(1.0f, 0.0f, 0.1f);
 
		Set4TexCoords (1.0f, 1.0f, offsetX, offsetY);
		GL.Vertex3(1.0f, 1.0f, 0.1f);
 
		Set4TexCoords (0.0f, 1.0f, offsetX, offsetY);
		GL.Vertex3(0.0f, 1.0f, 0.1f);
 
		GL.End();
	}

	/// <summary>
	/// Gives four texture units the four diagonal neighbours of each corner, offset by offsetX and
	/// offsetY, and the blur material combines these samples.
	/// </summary>
	private static void Set4TexCoords (float x, float y, float offsetX, float offsetY)
	{
		GL.MultiTexCoord2 (0,x-offsetX,y-offsetY);
		GL.MultiTexCoord2 (1,x+offsetX,y-offsetY);
		GL.MultiTexCoord2 (2,x+offsetX,y+offsetY);
		GL.MultiTexCoord2 (3,x-offsetX,y+offsetY);
	}

}
