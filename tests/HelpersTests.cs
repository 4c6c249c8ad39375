/*
 * Fx holds the setup shared by tests that work on bare objects rather than a loaded scene.
 * HelpersTests checks the small static helpers against hand-worked numbers. Fx.Reset pairs
 * Play.Reset with a fresh log so each test sees only its own Engine messages. The other members
 * build objects, count them by name and compare floats within a tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// What the tests of objects outside a scene share: a fresh engine (Play.Reset, log kept), objects, counts, checks.
public static class Fx
{
	public static List<string> log = new List<string>();
	/// <summary>
	/// Clears the list and points Engine.logHandler at it again after the engine reset.
	/// </summary>
	public static void Reset() { Play.Reset(); log.Clear(); Engine.logHandler = log.Add; }
	public static GameObject Go(string name, params Type[] types)
	{
		GameObject g = new GameObject(name);
		foreach (Type t in types) g.AddComponent(t);
		return g;
	}
	// a T on an object of its own at that place
	public static T Add<T>(Vector3 at = default) where T : Component { GameObject g = Go(typeof(T).Name, typeof(T)); g.transform.position = at; return g.Get<T>(); }
	// Awake waits for the fields the test sets: add, set, then Wake.
	public static GameObject Off(string name, params Type[] types) { GameObject g = new GameObject(name); g.active = false; foreach (Type t in types) g.AddComponent(t); return g; }
	public static T Get<T>(this GameObject g) where T : Component { return g.GetComponent<T>(); }
	/// <summary>
	/// Go builds the object with its components first, and only then is it parented.
	/// </summary>
	public static GameObject Child(this GameObject g, string name, params Type[] types) { GameObject c = Go(name, types); c.transform.parent = g.transform; return c; }
	/// <summary>
	/// Registers the object with the engine as a prefab; the counts in other tests match its copies
	/// by the name plus "(Clone)".
	/// </summary>
	public static GameObject Prefab(string name, params Type[] types) { GameObject g = Go(name, types); Engine.MakePrefab(g); return g; }
	public static void Camera(Vector3 at = default) { Add<Camera>(at).tag = "MainCamera"; }
	// the host character on a managers object, as the scenes set it up (no idle sillies)
	public static CharacterManager Character(params CharacterManager.Container[] groups)
	{
		// Common.managers is set before Common.Character is called, so the character is built on
		// this managers object.
		Common.managers = Go("Managers", typeof(CharacterManager));
		CharacterManager c = Common.Character(new[] { "Prod", "Good Move", "Bad Move" }, groups);
		c.silliesOn = false;
		return c;
	}
	/// <summary>
	/// Each custom clip is made by Common.Anim with the value 2.
	/// </summary>
	public static CharacterManager.Container Custom(params string[] clips) { return new CharacterManager.Container { name = "Custom", clips = clips.Select(n => Common.Anim(n, 2)).ToArray() }; }
	/// <summary>
	/// Counts exact name matches across every engine object, so "Rocket" and "Rocket(Clone)" are
	/// counted separately.
	/// </summary>
	public static int Count(string name) { return Engine.Objects().Count(g => g.name == name); }
	/// <summary>
	/// Passes only when the difference is strictly below d, which is 0.001 by default.
	/// </summary>
	public static void Near(float e, float a, float d = 1e-3f) { Assert.True(Math.Abs(e - a) < d, "expected " + e + ", was " + a); }
	public static void Near(Vector3 e, Vector3 a, float d = 1e-3f) { Assert.True((e - a).magnitude < d, "expected " + e + ", was " + a); }
}

public class HelpersTests
{
	[Fact]
	public void ColorxSlerpsByHueTheShortWay()
	{
		Color c = Colorx.Slerp(Color.red, new Color(0, 0, 1, 1), 0.5f);
		// Red is hue 0 and blue is hue 240. The short way between them goes through 300, so the
		// midpoint is magenta (1, 0, 1).
		Fx.Near(new Vector3(1, 0, 1), new Vector3(c.r, c.g, c.b), 0.05f);
	}

	[Fact]
	public void QuaternionxEasesTheSlerp()
	{
		Quaternion b = Quaternion.AngleAxis(90, Vector3.up);
		// Sinerp eases by sin(t·π/2), which at 0.5 is 0.7071 of 90 degrees, or 63.64. Hermite is
		// symmetric and gives exactly half, 45.
		Fx.Near(63.64f, Vector3.Angle(Vector3.forward, Quaternionx.Sinerp(Quaternion.identity, b, 0.5f) * Vector3.forward), 0.1f);
		Fx.Near(45, Vector3.Angle(Vector3.forward, Quaternionx.Hermite(Quaternion.identity, b, 0.5f) * Vector3.forward), 0.1f);
	}

	[Fact]
	public void TransformxMultipliesScalesUpTheChain()
	{
		Fx.Reset();
		GameObject p = Fx.Go("P"), c = p.Child("C");
		p.transform.localScale = new Vector3(2, 2, 2); c.transform.localScale = new Vector3(3, 1, 0.5f);
		// World scale is the component-wise product down the chain: (2,2,2) × (3,1,0.5) = (6,2,1).
		Fx.Near(new Vector3(6, 2, 1), Transformx.GetWorldScale(c.transform));
	}

	[Fact]
	public void TimexAndStringxFormat()
	{
		// 3725.9 s is 1 h, 2 min and 5.9 s; the fraction is dropped, giving 01:02:05. A width of
		// 10 breaks the text into two 9-character lines.
		Assert.Equal("01:02:05", Timex.FormatTime(3725.9f));
		Assert.Equal("the quick\nbrown fox", Stringx.FormatString("the quick brown fox", 10));
	}

	[Fact]
	public void DirectoryxCopiesAllAndDeletes()
	{
		// The copy goes beside a fresh temp directory, and both directories are removed at the
		// end.
		string src = System.IO.Directory.CreateTempSubdirectory().FullName, dst = src + "-copy";
		System.IO.Directory.CreateDirectory(src + "/sub");
		System.IO.File.WriteAllText(src + "/a.txt", "a"); System.IO.File.WriteAllText(src + "/sub/b.txt", "b");
		Directoryx.Copy(src, dst);
		Assert.Equal("b", System.IO.File.ReadAllText(dst + "/sub/b.txt"));
		Assert.True(System.IO.File.Exists(dst + "/a.txt"));
		Directoryx.Delete(dst); Directoryx.Delete(src);
		Assert.False(System.IO.Directory.Exists(dst));
	}

	[Fact]
	public void GradientGivesColoursBetweenItsEnds()
	{
		for (int i = 0; i < 20; i++)
		{
			Color c = new Gradient().random;
			// The default gradient must give greys: equal channels within 0 to 1.
			Assert.True(c.r == c.g && c.g == c.b && c.r >= 0 && c.r <= 1);
		}
	}

	[Fact]
	public void EquationsEvaluateFromTheHighestPower()
	{
		// Coefficients run from the highest power, so 2·2² + 3·2 + 1 = 15, and no coefficients
		// give 0. The fixed forms give 3·2+1 = 7, 2·4+2+1 = 11 and 8+4+0+1 = 13.
		Assert.Equal(15, new PolynomialEquation { coefficients = new float[] { 2, 3, 1 } }.Evaluate(2));
		Assert.Equal(0, new PolynomialEquation { coefficients = new float[0] }.Evaluate(2));
		Assert.Equal(7, new LinearEquation { a = 3, b = 1 }.Evaluate(2));
		Assert.Equal(11, new QuadraticEquation { a = 2, b = 1, c = 1 }.Evaluate(2));
		Assert.Equal(13, new CubicEquation { a = 1, b = 1, c = 0, d = 1 }.Evaluate(2));
	}

	[Fact]
	public void TimerCountsWallClockSeconds()
	{
		Timer t = new Timer();
		// 60 ms of sleep must read at least 0.05 s, and the 5 s upper bound leaves room for
		// scheduling delays. Reset must bring the reading back near 0.
		System.Threading.Thread.Sleep(60);
		Assert.InRange(t.ElapsedSeconds(), 0.05f, 5f);
		t.Reset();
		Assert.True(t.ElapsedSeconds() < 0.05f);
	}
}
