using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Shared by the Effects tests: a fresh engine and small scene parts.
static class Eff
{
	public static void Reset() { Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.GetTempFileName()); Engine.Reset(); }
	public static T Add<T>(Vector3 at = default) where T : Component { GameObject go = new GameObject(typeof(T).Name); go.transform.position = at; return go.AddComponent<T>(); }
	// fields set in init are seen by Awake
	public static T Woken<T>(Action<T> init) where T : Component { GameObject go = new GameObject(typeof(T).Name) { active = false }; T c = go.AddComponent<T>(); init(c); go.active = true; return c; }
	public static Camera Cam(Vector3 at) { Camera c = Add<Camera>(at); c.tag = "MainCamera"; return c; }
	public static void Near(Vector3 e, Vector3 a, float d = 1e-3f) { Assert.True((e - a).magnitude < d, "expected " + e + ", was " + a); }
	public static void Near(float e, float a, float d = 1e-3f) { Assert.True(Math.Abs(e - a) < d, "expected " + e + ", was " + a); }
}

public class EffectsMotionTests
{
	[Fact]
	public void ConstantAndPlanetRotationTurnAtDegreesPerSecondTimesMagnitude()
	{
		Eff.Reset();
		ConstantRotation c = Eff.Add<ConstantRotation>(); c.rotVector = Vector3.up * 45; c.magnitude = 2;
		PlanetRotation p = Eff.Add<PlanetRotation>(); p.rotVector = Vector3.right * 15; p.magnitude = 2;
		Engine.Run(1);
		Eff.Near(Quaternion.Euler(0, 90, 0) * Vector3.forward, c.transform.forward);
		Eff.Near(Quaternion.Euler(30, 0, 0) * Vector3.forward, p.transform.forward);
	}

	[Fact]
	public void ConstantRotationIncreaseOnClickSpinsUpThenBackAfterItsDelay()
	{
		Eff.Reset();
		Eff.Cam(Vector3.zero);
		ConstantRotation c = Eff.Add<ConstantRotation>();
		c.gameObject.AddComponent<AudioSource>().clip = new AudioClip(5);
		ConstantRotationIncreaseOnClick r = c.gameObject.AddComponent<ConstantRotationIncreaseOnClick>();
		r.delayUntilEnabled = 0.5f; r.wheeThreshold = 5; r.sound = new AudioCrumb { clip = new AudioClip(9) };
		Engine.Click(c.gameObject);
		Assert.Equal(0, c.magnitude);
		Engine.Run(0.5f);
		Engine.Click(c.gameObject);
		Engine.Run(1.8f);
		Assert.True(c.magnitude > 15, "magnitude " + c.magnitude);
		Assert.True(c.audio.isPlaying);
		Assert.NotNull(Engine.Find("One shot audio"));
		Engine.Run(3);
		Eff.Near(0, c.magnitude);
	}

	[Fact]
	public void JitterWandersWithinHalfItsRangeAroundItsBase()
	{
		Eff.Reset();
		Jitter j = Eff.Add<Jitter>(new Vector3(5, 5, 5)); j.speed = 3; j.range = Vector3.one;
		for (int i = 0; i < 150; i++)
		{
			Engine.Frame();
			Vector3 d = j.transform.position - new Vector3(5, 5, 5);
			Assert.True(Math.Abs(d.x) <= 0.5f && Math.Abs(d.y) <= 0.5f && Math.Abs(d.z) <= 0.5f, d.ToString());
		}
		Assert.NotEqual(new Vector3(5, 5, 5), j.transform.position);
	}

	[Fact]
	public void WiggleSwingsScaleAndZAngleWithinTheirAmounts()
	{
		Eff.Reset();
		Wiggle w = Eff.Add<Wiggle>();
		float lo = 9, hi = -9;
		for (int i = 0; i < 120; i++)
		{
			Engine.Frame();
			Vector3 s = w.transform.localScale;
			Assert.True(s.x == s.y && s.y == s.z && Math.Abs(s.x - 1) <= 0.1001f, s.ToString());
			float z = Mathf.Repeat(w.transform.eulerAngles.z + 180, 360) - 180;
			Assert.True(Math.Abs(z) <= 4.001f, "z " + z);
			lo = Math.Min(lo, z); hi = Math.Max(hi, z);
		}
		Assert.True(hi - lo > 4, lo + ".." + hi);
	}

	[Fact]
	public void LookAtCameraYonlyTurnsAboutYToFaceTheCamera()
	{
		Eff.Reset();
		Eff.Cam(new Vector3(10, 5, 0));
		LookAtCameraYonly l = Eff.Add<LookAtCameraYonly>();
		Engine.Frame();
		Eff.Near(Vector3.right, l.transform.forward);
	}

	[Fact]
	public void FollowWithOffsetKeepsOffsetFromMovingTarget()
	{
		Eff.Reset();
		FollowWithOffset f = Eff.Add<FollowWithOffset>(); f.offset = new Vector3(0, 1, 0);
		f.target = new GameObject("T").transform;
		f.target.position = new Vector3(3, 0, 0);
		Engine.Frame();
		Eff.Near(new Vector3(3, 1, 0), f.transform.position);
		f.target.position = new Vector3(-2, 2, 2);
		Engine.Frame();
		Eff.Near(new Vector3(-2, 3, 2), f.transform.position);
	}

	[Fact]
	public void RandomRotationAtStartRandomizesOnlyTheChosenAxis()
	{
		Eff.Reset();
		var rs = Enumerable.Range(0, 5).Select(i => Eff.Woken<RandomRotationAtStart>(r => r.axisToRandomize = RandomRotationAtStart.Axises.Y)).ToArray();
		foreach (var r in rs) Eff.Near(Vector3.up, r.transform.up);
		Assert.True(rs.Select(r => r.transform.forward).Distinct().Count() > 1);
		RandomRotationAtStart kept = Eff.Woken<RandomRotationAtStart>(r => r.randomizationAmount = 0);
		Assert.True(Quaternion.identity == kept.transform.rotation);
	}

	[Fact]
	public void RandomVelocitiesAtStartHaveTheirMagnitude()
	{
		Eff.Reset();
		Rigidbody a = Eff.Add<Rigidbody>(), b = Eff.Add<Rigidbody>();
		a.useGravity = false;
		a.gameObject.AddComponent<RandomVelocityAtStart>().magnitude = new Range(3, 3);
		b.gameObject.AddComponent<RandomAngularVelocityAtStart>().magnitude = new Range(2, 2);
		Engine.Frame();
		Eff.Near(3, a.velocity.magnitude);
		Eff.Near(2, b.angularVelocity.magnitude);
	}

	[Fact]
	public void InitialVelocityIsSetInLocalSpaceThenTheComponentGoes()
	{
		Eff.Reset();
		InitialVelocity v = Eff.Add<InitialVelocity>();
		v.transform.rotation = Quaternion.Euler(0, 90, 0);
		v.initialVelocity = new Vector3(0, 0, 2);
		v.rigidbody.useGravity = false;
		Engine.Frame();
		Eff.Near(new Vector3(2, 0, 0), v.gameObject.rigidbody.velocity);
		Assert.Null(v.gameObject.GetComponent<InitialVelocity>());
	}

	[Fact]
	public void AddConstantForcePushesEveryPhysicsStep()
	{
		Eff.Reset();
		Rigidbody rb = Eff.Add<Rigidbody>(); rb.useGravity = false;
		AddConstantForce f = rb.gameObject.AddComponent<AddConstantForce>();
		f.force = Vector3.up; f.mode = ForceMode.VelocityChange;
		Engine.Run(1);
		Eff.Near(new Vector3(0, 30, 0), rb.velocity);
	}

	[Fact]
	public void UnparentAtStartKeepsWorldPositionAndRemovesItself()
	{
		Eff.Reset();
		Transform parent = new GameObject("P").transform; parent.position = new Vector3(1, 2, 3);
		UnparentAtStart u = Eff.Add<UnparentAtStart>(new Vector3(2, 2, 3));
		u.transform.parent = parent;
		GameObject go = u.gameObject;
		Engine.Frame();
		Assert.Null(go.transform.parent);
		Eff.Near(new Vector3(2, 2, 3), go.transform.position);
		Assert.Null(go.GetComponent<UnparentAtStart>());
	}

	[Fact]
	public void DropCenterSitsOffsetFromParentTowardCamera()
	{
		Eff.Reset();
		Eff.Cam(new Vector3(0, 0, -10));
		Transform parent = new GameObject("P").transform; parent.position = new Vector3(0, 0, 2);
		DropCenter d = Eff.Add<DropCenter>(); d.offset = 0.5f; d.transform.parent = parent;
		Engine.Frame();
		Eff.Near(new Vector3(0, 0, 1.5f), d.transform.position);
	}
}
