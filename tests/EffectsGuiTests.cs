/*
 * Tests for GUI helper components: highlights, typers, blinking, opacity, layering, cursor
 * following, start-up text changes, the frame counter and aspect-ratio scaling. Each test adds the
 * component, runs a frame or some simulated time, and checks the resulting text, colour, scale or
 * position. Some tests change the mouse, platform or screen size to reach a case, and they reset
 * the platform and screen size before their assertions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsGuiTests
{
	[Fact]
	public void GUITextHighlightGrowsAndFadesACopyOverTheText()
	{
		Fx.Reset();
		GUIText text = Fx.Add<GUIText>(new Vector3(0.5f, 0.5f, 0));
		GUITextHighlight.Highlight(text);
		GUITextHighlight h = (GUITextHighlight)Object.FindObjectOfType(typeof(GUITextHighlight));
		// The highlight is a separate copy, so the original text is left alone.
		Assert.NotSame(text.gameObject, h.gameObject);
		Engine.Run(0.15f);
		// Early in the effect the copy has grown past scale 1 and started to fade.
		Assert.True(h.transform.localScale.x > 1 && h.guiText.material.color.a < 1);
		Engine.Run(0.3f);
		Assert.True(h.gameObject == null);
		// Once the copy is gone, the original still has its normal scale and full alpha.
		Assert.True(text.transform.localScale == Vector3.one && text.material.color.a == 1);
	}

	[Fact]
	public void GUITextureHighlightGrowsAndFadesACopyOverTheTexture()
	{
		Fx.Reset();
		GUITexture tex = Fx.Add<GUITexture>();
		GUITextureHighlight.Highlight(tex);
		// The copy is found by its fixed object name.
		GameObject h = Engine.Find("GUITexture Highlight");
		Engine.Run(0.15f);
		Assert.True(h.transform.localScale.x > 1 && h.guiTexture.color.a < tex.color.a);
		Engine.Run(0.3f);
		Assert.True(h == null && tex.transform.localScale == Vector3.one);
	}

	[Fact]
	public void TypersFillInTheTextLetterByLetter()
	{
		Fx.Reset();
		GUITextTyper g = Fx.Add<GUITextTyper>();
		TextMeshTyper m = Fx.Add<TextMeshTyper>();
		g.Text = m.Text = "Hello, world";
		Engine.Frame();
		foreach (string part in new[] { g.guiText.text, m.GetComponent<TextMesh>().text })
			Assert.True(part.Length > 0 && part.Length < 12 && "Hello, world".StartsWith(part), part);
		Engine.Run(0.5f);
		Assert.Equal("Hello, world", g.guiText.text);
		Assert.Equal("Hello, world", m.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void GUITextVisibleReceiverBlinksWhileVisible()
	{
		Fx.Reset();
		GUIText t = Fx.Add<GUIText>();
		GUITextVisibleReceiver v = t.gameObject.AddComponent<GUITextVisibleReceiver>();
		v.blinkSpeed = 0.5f; v.startVisible = true;
		Engine.Frame();
		Assert.True(t.enabled);
		Engine.Run(0.6f);
		// With blinkSpeed 0.5, the text is on at start, off by 0.6 s and on again by 1.1 s.
		Assert.False(t.enabled);
		Engine.Run(0.5f);
		Assert.True(t.enabled);
		v.SetVisible(false);
		Engine.Run(1);
		// Once hidden, it stays off rather than blinking.
		Assert.False(t.enabled);
	}

	[Fact]
	public void SetOpacityGUIReceiverSetsOnlyTheAlpha()
	{
		Fx.Reset();
		GUITexture tex = Fx.Add<GUITexture>();
		GUIText text = tex.gameObject.AddComponent<GUIText>();
		tex.color = new Color(1, 0, 0, 1);
		tex.gameObject.AddComponent<SetOpacityGUIReceiver>();
		Engine.Frame();
		tex.SendMessage("SetOpacity", 0.25f);
		// Only the alpha changes. The texture keeps its red, and the text material keeps its
		// white.
		Assert.True(tex.color == new Color(1, 0, 0, 0.25f) && text.material.color == new Color(1, 1, 1, 0.25f));
	}

	[Fact]
	public void SetLayerReceiverPutsZAtTheLayerPulledByTheOffset()
	{
		Fx.Reset();
		SetLayerReceiver s = Fx.Add<SetLayerReceiver>(new Vector3(1, 2, 0)); s.offset = 1;
		s.SendMessage("SetLayer", 5f);
		// The offset pulls the layer toward zero: 5 becomes 4 and -5 becomes -4. x and y are left
		// as they were.
		Fx.Near(new Vector3(1, 2, 4), s.transform.localPosition);
		s.SendMessage("SetLayer", -5f);
		Fx.Near(new Vector3(1, 2, -4), s.transform.localPosition);
	}

	[Fact]
	public void GUIFollowCursorPutsItselfAtTheMouseInScreenFractions()
	{
		Fx.Reset();
		GUIFollowCursor g = Fx.Add<GUIFollowCursor>(new Vector3(0, 0, 3)); g.pixelOffset = new Vector3(10, 10, 0);
		Input.mousePosition = new Vector3(502, 374, 0);
		Engine.Frame();
		// The mouse plus the offset, 512 by 384, is the middle of the 1024 by 768 screen. z stays
		// 3.
		Fx.Near(new Vector3(0.5f, 0.5f, 3), g.transform.position);
	}

	[Fact]
	public void RandomTextAtStartPicksEachOfItsTexts()
	{
		Fx.Reset();
		GUIText[] ts = Enumerable.Range(0, 30).Select(i => Fx.Add<GUIText>()).ToArray();
		foreach (GUIText t in ts) t.gameObject.AddComponent<RandomTextAtStart>().texts = new[] { "a", "b" };
		Engine.Frame();
		// With 30 objects, the chance that every one picks the same text is 2 in 2^30, so both
		// texts are expected.
		Assert.Equal(new[] { "a", "b" }, ts.Select(t => t.text).Distinct().OrderBy(s => s));
	}

	[Fact]
	public void ReplaceGUITextUnderWindowsReplacesOnlyOnWindows()
	{
		Fx.Reset();
		GUIText mac = Fx.Add<GUIText>(), win = Fx.Add<GUIText>();
		mac.text = win.text = "Cmd";
		mac.gameObject.AddComponent<ReplaceGUITextUnderWindows>().newText = "Ctrl";
		Engine.Frame();
		win.gameObject.AddComponent<ReplaceGUITextUnderWindows>().newText = "Ctrl";
		// The Windows platform is set only for the frame in which the second component starts, and
		// the replacement happens at start. The first component started under the other platform
		// and left its text alone.
		Engine.platform = RuntimePlatform.WindowsPlayer;
		Engine.Frame();
		Engine.platform = RuntimePlatform.OSXPlayer;
		Assert.Equal("Cmd", mac.text);
		Assert.Equal("Ctrl", win.text);
	}

	[Fact]
	public void FPSCounterShowsFramesPerSecondAndF1TogglesIt()
	{
		Fx.Reset();
		GUIText t = Fx.Add<GUIText>();
		t.gameObject.AddComponent<FPSCounter>();
		Engine.Run(1);
		// After a second of frames the counter reads 30.
		Assert.Equal("30", t.text);
		Engine.Keys("f1");
		Assert.Equal("", t.text);
		Engine.Keys("f1");
		Assert.Equal("30", t.text);
	}

	[Fact]
	public void AspectRatioAndHoldViewportPositionAdjustToA4By3Screen()
	{
		Fx.Reset();
		AspectRatio a = Fx.Add<AspectRatio>();
		HoldViewportPosition h = Fx.Add<HoldViewportPosition>(new Vector3(1, 0, 0));
		Engine.Frame();
		Fx.Near(new Vector3(1.2f, 1, 1), a.transform.localScale);
		Fx.Near(new Vector3(1 - 0.26667f, 0, 0), h.transform.localPosition);
	}

	[Fact]
	public void ScaleIfBelowAspectRatioShrinksOnlyOnNarrowScreens()
	{
		Fx.Reset();
		ScaleIfBelowAspectRatio wide = Fx.Add<ScaleIfBelowAspectRatio>();
		Engine.Frame();
		ScaleIfBelowAspectRatio narrow = Fx.Add<ScaleIfBelowAspectRatio>();
		Screen.width = 1280; Screen.height = 1024;
		Engine.Frame();
		Screen.width = 1024; Screen.height = 768;
		// The screen size is restored before the assertions, which read scales already computed.
		Fx.Near(Vector3.one, wide.transform.localScale);
		// The 1280 by 1024 screen is narrower than 4:3, so only the component that started under
		// it shrinks to 0.66.
		Fx.Near(Vector3.one * 0.66f, narrow.transform.localScale);
	}
}
