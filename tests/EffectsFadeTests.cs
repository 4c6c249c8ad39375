/*
 * Tests for components that fade, change colour or destroy their objects over time. Each test adds
 * one component and steps simulated time to points before, during and after the effect. Then it
 * checks colours, scales or whether the object still exists, which a destroyed Unity object
 * reports through == null.
 */
using UnityEngine;
using Xunit;

public class EffectsFadeTests
{
	[Fact]
	public void FadeAlphaAfterDelayFadesAfterItsDelayThenDestroys()
	{
		Fx.Reset();
		FadeAlphaAfterDelay f = Fx.Add<FadeAlphaAfterDelay>(); f.destroyGameObjectAfterDone = true;
		Material m = f.renderer.material;
		Engine.Run(0.9f);
		// Before the delay the alpha is untouched.
		Assert.Equal(1, m.color.a);
		Engine.Run(0.35f);
		// Between 1.25 and 1.6 s the fade is partway, with alpha strictly between 0 and 1.
		Assert.True(m.color.a > 0 && m.color.a < 1, "alpha " + m.color.a);
		Engine.Run(0.35f);
		Assert.Equal(0, m.color.a);
		Assert.True(f.gameObject == null);
	}

	[Fact]
	public void ScaleUpAndFadeToBlackGrowsThenFadesThenDestroys()
	{
		Fx.Reset();
		ScaleUpAndFadeToBlack s = Fx.Add<ScaleUpAndFadeToBlack>();
		s.gameObject.AddComponent<Renderer>();
		Engine.Run(1);
		Fx.Near(Vector3.one * 2, s.transform.localScale, 0.05f);
		// After the first second only the scale has changed, and the colour is still white.
		Assert.True(s.renderer.material.color == Color.white);
		Engine.Run(0.5f);
		// Half a second into the fade the red channel is about half, 0.5.
		Fx.Near(0.5f, s.renderer.material.color.r, 0.05f);
		Engine.Run(0.6f);
		Assert.True(s.gameObject == null);
	}

	[Fact]
	public void NightMaterialFaderFadesLightAndMaterialToNightAndBack()
	{
		Fx.Reset();
		NightMaterialFader n = Fx.Add<NightMaterialFader>();
		Light l = n.gameObject.AddComponent<Light>();
		n.gameObject.AddComponent<Renderer>().material.SetColor("_Emission", new Color(1, 0.5f, 0, 1));
		n.nightColor = new Color(0, 0, 0.5f, 1);
		Engine.Run(0.2f);
		// The day colour is taken from the material's emission at start, here orange.
		Assert.True(n.dayColor == new Color(1, 0.5f, 0, 1));
		n.SendMessage("FadeToNight", 1f);
		Engine.Run(0.5f);
		// Halfway through the one-second fade, the light is neither its start colour nor the night
		// colour.
		Assert.True(l.color != n.nightColor && l.color != Color.white);
		Engine.Run(0.6f);
		// At the end both the light and the emission colour are exactly the night colour.
		Assert.True(l.color == n.nightColor && n.renderer.material.GetColor("_Emission") == n.nightColor);
		n.SendMessage("FadeToDay", 0.5f);
		Engine.Run(0.6f);
		Assert.True(l.color == n.dayColor && n.renderer.material.GetColor("_Emission") == n.dayColor);
	}

	[Fact]
	public void GUITextureFaderFadesInAndOutAndHidesWhenClear()
	{
		Fx.Reset();
		GUITextureFader f = Fx.Add<GUITextureFader>();
		GUITexture t = f.gameObject.AddComponent<GUITexture>();
		f.speed = 0.5f; f.opaqueColor = Color.white; f.translucentColor = new Color(1, 1, 1, 0);
		Engine.Frame();
		// The component starts hidden, so the texture is disabled.
		Assert.False(t.enabled);
		f.Visible = true;
		Engine.Run(0.25f);
		// At speed 0.5, a quarter second reaches about half opacity.
		Assert.True(t.enabled && t.color.a > 0.3f && t.color.a < 0.7f, "alpha " + t.color.a);
		Engine.Run(0.3f);
		// By 0.55 s the fade is complete and holds exactly the opaque colour.
		Assert.True(t.color == Color.white);
		f.SetVisible(false);
		Engine.Run(0.6f);
		// Fading fully out also disables the texture.
		Assert.True(t.color.a == 0 && !t.enabled);
	}

	[Fact]
	public void DestroyAfterDelayDestroysAfterItsDelayKeepingDetachedChildren()
	{
		Fx.Reset();
		DestroyAfterDelay a = Fx.Add<DestroyAfterDelay>(), b = Fx.Add<DestroyAfterDelay>();
		a.delay = b.delay = 1; b.detachChildren = true;
		GameObject ac = new GameObject("A child"), bc = new GameObject("B child");
		ac.transform.parent = a.transform; bc.transform.parent = b.transform;
		Engine.Run(0.9f);
		Assert.True(a.gameObject != null && b.gameObject != null);
		Engine.Run(0.2f);
		// The plain component's child is destroyed with it.
		Assert.True(a.gameObject == null && ac == null && b.gameObject == null);
		// The child of the detaching component survives at the root of the hierarchy.
		Assert.True(bc != null && bc.transform.parent == null);
	}

	[Fact]
	public void DestroyOnBecameInvisibleDestroysWhenLeavingTheView()
	{
		Fx.Reset();
		Fx.Camera(new Vector3(0, 0, -10));
		DestroyOnBecameInvisible d = Fx.Add<DestroyOnBecameInvisible>(), h = Fx.Add<DestroyOnBecameInvisible>();
		d.gameObject.AddComponent<Renderer>(); h.gameObject.AddComponent<Renderer>();
		GameObject root = new GameObject("Root");
		// This object sits under a parent, and the flag makes it destroy from the root up.
		h.transform.parent = root.transform; h.destroyWholeHierarchy = true;
		Engine.Run(0.5f);
		Assert.True(d.gameObject != null && root != null);
		// Moving both objects far above the view puts them out of the camera's sight.
		d.transform.position = h.transform.position = new Vector3(0, 100, 0);
		Engine.Frame();
		Engine.Frame();
		// Two frames give the renderers time to report that they are no longer visible. The whole
		// hierarchy, including the parent, is then gone.
		Assert.True(d.gameObject == null && root == null);
	}
}
