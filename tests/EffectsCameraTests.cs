/*
 * Tests for the camera effects. The dolly zoom moves toward its target while widening the field of
 * view. The wavering camera disturbs the projection matrix for about a second and then puts it
 * back. A render-texture camera feeds a set of materials, and the glow effect depends on the
 * quality setting. Components whose start reads their fields are given those fields before their
 * object is activated. The glow tests also check AlterColorWhenGlowOn, which recolours a renderer
 * according to QualityManager's glow state and then removes itself.
 */
using UnityEngine;
using Xunit;

// Camera effects: the dolly zoom, the wavering projection, rendering into materials, the glow.
public class EffectsCameraTests
{
	[Fact]
	public void JawsCameraDolliesInWhileWideningItsView()
	{
		Fx.Reset();
		GameObject cam = Fx.Off("Camera", typeof(Camera), typeof(JawsCamera));
		cam.transform.position = new Vector3(0, 0, -40);
		cam.Get<Camera>().fieldOfView = 30;
		JawsCamera j = cam.Get<JawsCamera>();
		j.target = Fx.Go("Target").transform; j.effectLength = 1; j.effectAmount = 20;
		// The camera is activated only after its target and amounts are set, so the effect starts
		// with them.
		cam.active = true;
		Engine.Run(0.5f);
		// Halfway through, the camera has covered about half of the 20 units, from z -40.
		Assert.InRange(cam.transform.position.z, -32, -28);
		Engine.Run(0.7f);
		Assert.Equal(new Vector3(0, 0, -20), cam.transform.position);
		// By the end it has moved 20 units, to z -20, and the field of view has doubled from 30 to
		// 60.
		Assert.Equal(60, cam.Get<Camera>().fieldOfView, 3);
	}

	[Fact]
	public void WaverCameraWobblesTheProjectionThenResetsIt()
	{
		Fx.Reset();
		GameObject cam = Fx.Go("Camera", typeof(Camera), typeof(WaverCamera));
		Matrix4x4 plain = cam.Get<Camera>().projectionMatrix;
		cam.SendMessage("Waver");
		Engine.Run(0.3f);
		// During the waver both the skew term and the vertical scale term differ from the plain
		// projection.
		Assert.NotEqual(plain.m01, cam.Get<Camera>().projectionMatrix.m01);
		Assert.NotEqual(plain.m11, cam.Get<Camera>().projectionMatrix.m11);
		Engine.Run(0.8f);
		// Afterwards the matrix is exactly the one the camera started with.
		Assert.Equal(plain, cam.Get<Camera>().projectionMatrix);
	}

	[Fact]
	public void OverrideMaterialsRendersTheCameraIntoThem()
	{
		Fx.Reset();
		Material a = new Material(), b = new Material();
		GameObject cam = Fx.Go("Camera", typeof(OverrideMaterialsWithRenderTexture));
		OverrideMaterialsWithRenderTexture o = cam.Get<OverrideMaterialsWithRenderTexture>();
		o.materialsToAlter = new[] { a, b }; o.textureNameToOverride = "_Glow";
		Engine.Frame();
		RenderTexture t = cam.Get<Camera>().targetTexture;
		// The texture is a quarter of the screen in each dimension and flagged power-of-two.
		Assert.True(t.width == Screen.width / 4 && t.height == Screen.height / 4 && t.isPowerOfTwo);
		Assert.Equal(-10f, cam.Get<Camera>().depth);
		// Both materials receive the same texture object under the given property name.
		Assert.Same(t, a.GetTexture("_Glow"));
		Assert.Same(t, b.GetTexture("_Glow"));
	}

	static GameObject Glow(Shader shader)
	{
		GameObject cam = Fx.Off("Glow Camera", typeof(GlowEffect));
		cam.Get<GlowEffect>().downsampleShader = shader;
		// The shader is set before activation so that the start check sees it.
		cam.active = true;
		return cam;
	}

	static GameObject Tinted()
	{
		GameObject go = Fx.Go("Tinted", typeof(MeshRenderer), typeof(AlterColorWhenGlowOn));
		go.Get<AlterColorWhenGlowOn>().newColor = Color.red;
		go.Get<AlterColorWhenGlowOn>().type = AlterColorWhenGlowOn.ColorType.Emission;
		return go;
	}

	[Fact]
	public void GlowEffectRunsAtHighQualityAndRecolours()
	{
		Fx.Reset();
		Fx.Go("QualityManager", typeof(QualityManager));
		GameObject cam = Glow(new Shader()), tinted = Tinted();
		Assert.True(cam.Get<GlowEffect>().enabled);
		Assert.True(QualityManager.instance.IsGlowEffectOn);
		Engine.Frame();
		Assert.Equal(Color.red, tinted.Get<MeshRenderer>().material.GetColor("_Emission"));
		// The colour changer removes itself after its first frame whether or not it recoloured
		// anything.
		Assert.Null(tinted.Get<AlterColorWhenGlowOn>());
		RenderTexture dest = new RenderTexture(256, 256, 0);
		cam.Get<Camera>().targetTexture = dest;
		Engine.Frame();
		// After a frame with a target texture, that texture is left as the active render target.
		Assert.Same(dest, RenderTexture.active);
	}

	[Fact]
	public void GlowEffectStaysOffAtLowQualityOrWithoutAShader()
	{
		Fx.Reset();
		// Set before QualityManager is created, so the lower quality applies from the start.
		PlayerPrefs.SetInt("UnityGraphicsQuality", 2);
		Fx.Go("QualityManager", typeof(QualityManager));
		GameObject cam = Glow(new Shader()), tinted = Tinted();
		Assert.False(cam.Get<GlowEffect>().enabled);
		Assert.False(QualityManager.instance.IsGlowEffectOn);
		Engine.Frame();
		// With glow off, the emission is left at its default white.
		Assert.Equal(Color.white, tinted.Get<MeshRenderer>().material.GetColor("_Emission"));
		Assert.Null(tinted.Get<AlterColorWhenGlowOn>());
		// Without a shader the glow disables itself and logs why, even at the quality that
		// otherwise turns it off.
		Assert.False(Glow(null).Get<GlowEffect>().enabled);
		Assert.Contains("No downsample shader assigned! Disabling glow.", Fx.log);
	}
}
