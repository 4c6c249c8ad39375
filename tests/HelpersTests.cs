using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// What the effect, prop, helper and character tests share: a fresh engine, objects, counts.
public static class Fx
{
	public static List<string> log = new List<string>();
	public static void Reset()
	{
		Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.GetTempFileName());
		Engine.Reset(); log.Clear(); Engine.logHandler = log.Add;
	}
	public static GameObject Go(string name, params Type[] types)
	{
		GameObject g = new GameObject(name);
		foreach (Type t in types) g.AddComponent(t);
		return g;
	}
	// Awake waits for the fields the test sets: add, set, then Wake.
	public static GameObject Off(string name, params Type[] types) { GameObject g = new GameObject(name); g.active = false; foreach (Type t in types) g.AddComponent(t); return g; }
	public static T Get<T>(this GameObject g) where T : Component { return (T)g.GetComponent(typeof(T)); }
	public static GameObject Child(this GameObject g, string name, params Type[] types) { GameObject c = Go(name, types); c.transform.parent = g.transform; return c; }
	public static GameObject Prefab(string name, params Type[] types) { GameObject g = Go(name, types); Engine.MakePrefab(g); return g; }
	public static GameObject Camera() { GameObject c = Go("Main Camera", typeof(Camera)); c.tag = "MainCamera"; return c; }
	// the host character on a managers object, as the scenes set it up (no idle sillies)
	public static CharacterManager Character(params CharacterManager.Container[] groups)
	{
		Common.managers = Go("Managers", typeof(CharacterManager));
		CharacterManager c = Common.Character(new[] { "Prod", "Good Move", "Bad Move" }, groups);
		c.silliesOn = false;
		return c;
	}
	public static CharacterManager.Container Custom(params string[] clips) { return new CharacterManager.Container { name = "Custom", clips = clips.Select(n => Common.Anim(n, 2)).ToArray() }; }
	public static int Count(string name) { return Engine.Objects().Count(g => g.name == name); }
	public static bool Near(float a, float b, float e = 0.05f) { return Math.Abs(a - b) <= e; }
	public static bool Near(Vector3 a, Vector3 b, float e = 0.05f) { return (a - b).magnitude <= e; }
	public static bool Near(Color a, Color b, float e = 0.05f) { return Near(a.r, b.r, e) && Near(a.g, b.g, e) && Near(a.b, b.b, e) && Near(a.a, b.a, e); }
}

public class HelpersTests
{
	[Fact]
	public void ColorxSlerpsByHueTheShortWay()
	{
		Fx.Reset();
		Assert.True(Fx.Near(Colorx.Slerp(Color.red, Color.blue, 0.5f), new Color(1, 0, 1, 1)));
		Assert.True(Fx.Near(Colorx.Slerp(Color.red, Color.blue, 1), Color.blue));
	}

	[Fact]
	public void QuaternionxEasesTheSlerp()
	{
		Fx.Reset();
		Quaternion b = Quaternion.AngleAxis(90, Vector3.up);
		Assert.True(Fx.Near(Vector3.Angle(Vector3.forward, Quaternionx.Sinerp(Quaternion.identity, b, 0.5f) * Vector3.forward), 63.64f, 0.1f));
		Assert.True(Fx.Near(Vector3.Angle(Vector3.forward, Quaternionx.Hermite(Quaternion.identity, b, 0.5f) * Vector3.forward), 45, 0.1f));
	}

	[Fact]
	public void TransformxMultipliesScalesUpTheChain()
	{
		Fx.Reset();
		GameObject p = Fx.Go("P"), c = p.Child("C");
		p.transform.localScale = new Vector3(2, 2, 2); c.transform.localScale = new Vector3(3, 1, 0.5f);
		Assert.True(Fx.Near(Transformx.GetWorldScale(c.transform), new Vector3(6, 2, 1)));
	}

	[Fact]
	public void TimexAndStringxFormat()
	{
		Fx.Reset();
		Assert.Equal("01:02:05", Timex.FormatTime(3725.9f));
		Assert.Equal("the quick\nbrown fox", Stringx.FormatString("the quick brown fox", 10));
	}

	[Fact]
	public void DirectoryxCopiesAllAndDeletes()
	{
		Fx.Reset();
		string src = Directory.CreateTempSubdirectory().FullName, dst = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(Path.Combine(src, "sub"));
		File.WriteAllText(Path.Combine(src, "a.txt"), "a"); File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "b");
		Directoryx.Copy(src, dst);
		Assert.Equal("b", File.ReadAllText(Path.Combine(dst, "sub", "b.txt")));
		Assert.True(File.Exists(Path.Combine(dst, "a.txt")));
		Directoryx.Delete(dst); Directoryx.Delete(src);
		Assert.False(Directory.Exists(dst));
	}

	[Fact]
	public void GradientGivesColoursBetweenItsEnds()
	{
		Fx.Reset();
		for (int i = 0; i < 20; i++)
		{
			Color c = new Gradient().random;
			Assert.True(c.r == c.g && c.g == c.b && c.r >= 0 && c.r <= 1);
		}
		Assert.True(Fx.Near(new Gradient(Color.red, Color.red).random, Color.red));
	}

	[Fact]
	public void EquationsEvaluate()
	{
		Fx.Reset();
		Assert.Equal(15, new PolynomialEquation { coefficients = new float[] { 2, 3, 1 } }.Evaluate(2));
		Assert.Equal(0, new PolynomialEquation { coefficients = new float[0] }.Evaluate(2));
		Assert.Equal(7, new LinearEquation { a = 3, b = 1 }.Evaluate(2));
		Assert.Equal(11, new QuadraticEquation { a = 2, b = 1, c = 1 }.Evaluate(2));
		Assert.Equal(13, new CubicEquation { a = 1, b = 1, c = 0, d = 1 }.Evaluate(2));
	}

	[Fact]
	public void TimerCountsWallClockSeconds()
	{
		Fx.Reset();
		Timer t = new Timer();
		System.Threading.Thread.Sleep(60);
		Assert.InRange(t.ElapsedSeconds(), 0.05f, 5f);
		Assert.True(t.ElapsedTicks() >= 500000);
		t.Reset();
		Assert.True(t.ElapsedSeconds() < 0.05f);
	}
}
