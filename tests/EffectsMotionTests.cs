/*
 * Tests for motion components: rotators, zooming, jitter, wiggle, facing the camera, following,
 * randomised start-up rotation and velocity, forces, unparenting and placement relative to the
 * camera. Each test sets the component's fields, runs frames or simulated seconds, and compares
 * positions, directions or velocities within tolerance. Components that act at start are set up
 * before their first frame.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsMotionTests
{
	[Fact]
	public void ConstantAndPlanetRotationTurnAtDegreesPerSecondTimesMagnitude()
	{
		Fx.Reset();
		ConstantRotation c = Fx.Add<ConstantRotation>(); c.rotVector = Vector3.up * 45; c.magnitude = 2;
		PlanetRotation p = Fx.Add<PlanetRotation>(); p.rotVector = Vector3.right * 15; p.magnitude = 2;
		Engine.Run(1);
		// 45 degrees a second times magnitude 2 gives 90 degrees about y in one second.
		Fx.Near(Quaternion.Euler(0, 90, 0) * Vector3.forward, c.transform.forward);
		// 15 times 2 gives 30 degrees about x.
		Fx.Near(Quaternion.Euler(30, 0, 0) * Vector3.forward, p.transform.forward);
	}

	// The default interpolation overshoots the target before settling on it.
	[Fact]
	public void ZoomInOutZoomsInItsInterpolation()
	{
		Fx.Reset();
		ZoomInOut z = Fx.Add<ZoomInOut>(); z.m_vecInScale = Vector3.one; z.m_vecOutScale = Vector3.zero; z.messageToBroadcastWhileUpdating = "";
		Engine.Frame();
		z.SendMessage("Zoom", true);
		Engine.Run(0.35f);
		// At 0.35 s the scale has overshot the target of 1.
		Assert.True(z.transform.localScale.x > 1.01f, "scale " + z.transform.localScale.x);
		Engine.Run(0.5f);
		Fx.Near(Vector3.one, z.transform.localScale);
	}

	[Fact]
	public void ConstantRotationIncreaseOnClickSpinsUpThenBackAfterItsDelay()
	{
		Fx.Reset();
		Fx.Camera();
		ConstantRotation c = Fx.Add<ConstantRotation>();
		c.gameObject.AddComponent<AudioSource>().clip = new AudioClip(5);
		ConstantRotationIncreaseOnClick r = c.gameObject.AddComponent<ConstantRotationIncreaseOnClick>();
		r.delayUntilEnabled = 0.5f; r.wheeThreshold = 5; r.sound = new AudioCrumb { clip = new AudioClip(9) };
		Engine.Click(c.gameObject);
		// A click before the 0.5 s delay has no effect.
		Assert.Equal(0, c.magnitude);
		Engine.Run(0.5f);
		Engine.Click(c.gameObject);
		Engine.Run(1.8f);
		// The second click comes after the delay and spins the rotation up past the threshold of
		// 5. That plays the object's audio and a one-shot sound.
		Assert.True(c.magnitude > 15, "magnitude " + c.magnitude);
		Assert.True(c.audio.isPlaying);
		Assert.NotNull(Engine.Find("One shot audio"));
		Engine.Run(3);
		// After another three seconds the extra spin has died back to zero.
		Fx.Near(0, c.magnitude);
	}

	[Fact]
	public void JitterWandersWithinHalfItsRangeAroundItsBase()
	{
		Fx.Reset();
		Jitter j = Fx.Add<Jitter>(new Vector3(5, 5, 5)); j.speed = 3; j.range = Vector3.one;
		for (int i = 0; i < 150; i++)
		{
			Engine.Frame();
			Vector3 d = j.transform.position - new Vector3(5, 5, 5);
			// With a range of 1, every frame stays within 0.5 of the base on each axis.
			Assert.True(Math.Abs(d.x) <= 0.5f && Math.Abs(d.y) <= 0.5f && Math.Abs(d.z) <= 0.5f, d.ToString());
		}
		Assert.NotEqual(new Vector3(5, 5, 5), j.transform.position);
	}

	[Fact]
	public void WiggleSwingsScaleAndZAngleWithinTheirAmounts()
	{
		Fx.Reset();
		Wiggle w = Fx.Add<Wiggle>();
		float lo = 9, hi = -9;
		for (int i = 0; i < 120; i++)
		{
			Engine.Frame();
			Vector3 s = w.transform.localScale;
			// The scale stays uniform and within 0.1 of 1.
			Assert.True(s.x == s.y && s.y == s.z && Math.Abs(s.x - 1) <= 0.1001f, s.ToString());
			// Maps the angle into -180 to 180, for example 357 + 180 = 537, which repeats to 177,
			// minus 180 gives -3.
			float z = Mathf.Repeat(w.transform.eulerAngles.z + 180, 360) - 180;
			Assert.True(Math.Abs(z) <= 4.001f, "z " + z);
			lo = Math.Min(lo, z); hi = Math.Max(hi, z);
		}
		// The z angle really swings, covering more than 4 degrees over the frames.
		Assert.True(hi - lo > 4, lo + ".." + hi);
	}

	[Fact]
	public void LookAtCameraYonlyTurnsAboutYToFaceTheCamera()
	{
		Fx.Reset();
		Fx.Camera(new Vector3(10, 5, 0));
		LookAtCameraYonly l = Fx.Add<LookAtCameraYonly>();
		Engine.Frame();
		// The camera is above and to the right, but only the y turn is taken, so forward is +x
		// with no tilt.
		Fx.Near(Vector3.right, l.transform.forward);
	}

	[Fact]
	public void FollowWithOffsetKeepsOffsetFromMovingTarget()
	{
		Fx.Reset();
		FollowWithOffset f = Fx.Add<FollowWithOffset>(); f.offset = new Vector3(0, 1, 0);
		f.target = new GameObject("T").transform;
		f.target.position = new Vector3(3, 0, 0);
		Engine.Frame();
		Fx.Near(new Vector3(3, 1, 0), f.transform.position);
		f.target.position = new Vector3(-2, 2, 2);
		Engine.Frame();
		Fx.Near(new Vector3(-2, 3, 2), f.transform.position);
	}

	[Fact]
	public void RandomRotationAtStartRandomizesOnlyTheChosenAxis()
	{
		Fx.Reset();
		GameObject[] rs = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			// The component's fields are set before its object is activated, so its start sees
			// them.
			RandomRotationAtStart r = (rs[i] = Fx.Off("R", typeof(RandomRotationAtStart))).Get<RandomRotationAtStart>();
			if (i < 5) r.axisToRandomize = RandomRotationAtStart.Axises.Y; else r.randomizationAmount = 0;
			rs[i].active = true;
		}
		foreach (GameObject r in rs.Take(5)) Fx.Near(Vector3.up, r.transform.up);
		// The chosen axis really is random, so the five forwards are not all the same.
		Assert.True(rs.Take(5).Select(r => r.transform.forward).Distinct().Count() > 1);
		// An amount of 0 leaves the rotation unchanged.
		Assert.True(Quaternion.identity == rs[5].transform.rotation);
	}

	[Fact]
	public void RandomVelocitiesAtStartHaveTheirMagnitude()
	{
		Fx.Reset();
		Rigidbody a = Fx.Add<Rigidbody>(), b = Fx.Add<Rigidbody>();
		// Gravity is off so that it adds nothing to the measured velocity.
		a.useGravity = false;
		// A range from 3 to 3 pins the magnitude, although the direction is random.
		a.gameObject.AddComponent<RandomVelocityAtStart>().magnitude = new Range(3, 3);
		b.gameObject.AddComponent<RandomAngularVelocityAtStart>().magnitude = new Range(2, 2);
		Engine.Frame();
		Fx.Near(3, a.velocity.magnitude);
		Fx.Near(2, b.angularVelocity.magnitude);
	}

	[Fact]
	public void InitialVelocityIsSetInLocalSpaceThenTheComponentGoes()
	{
		Fx.Reset();
		InitialVelocity v = Fx.Add<InitialVelocity>();
		v.transform.rotation = Quaternion.Euler(0, 90, 0);
		v.initialVelocity = new Vector3(0, 0, 2);
		v.rigidbody.useGravity = false;
		Engine.Frame();
		// The local velocity (0, 0, 2) under a 90 degree turn about y becomes the world velocity
		// (2, 0, 0).
		Fx.Near(new Vector3(2, 0, 0), v.gameObject.rigidbody.velocity);
		Assert.Null(v.gameObject.GetComponent<InitialVelocity>());
	}

	[Fact]
	public void AddConstantForcePushesEveryPhysicsStep()
	{
		Fx.Reset();
		Rigidbody rb = Fx.Add<Rigidbody>(); rb.useGravity = false;
		AddConstantForce f = rb.gameObject.AddComponent<AddConstantForce>();
		f.force = Vector3.up; f.mode = ForceMode.VelocityChange;
		Engine.Run(1);
		// One unit of velocity change per physics step gives 30 after a second, so the test
		// expects thirty steps in that second.
		Fx.Near(new Vector3(0, 30, 0), rb.velocity);
	}

	[Fact]
	public void UnparentAtStartKeepsWorldPositionAndRemovesItself()
	{
		Fx.Reset();
		Transform parent = new GameObject("P").transform; parent.position = new Vector3(1, 2, 3);
		UnparentAtStart u = Fx.Add<UnparentAtStart>(new Vector3(2, 2, 3));
		u.transform.parent = parent;
		GameObject go = u.gameObject;
		Engine.Frame();
		Assert.Null(go.transform.parent);
		// The world position is kept after unparenting, and the component removes itself.
		Fx.Near(new Vector3(2, 2, 3), go.transform.position);
		Assert.Null(go.GetComponent<UnparentAtStart>());
	}

	[Fact]
	public void DropCenterSitsOffsetFromParentTowardCamera()
	{
		Fx.Reset();
		Fx.Camera(new Vector3(0, 0, -10));
		Transform parent = new GameObject("P").transform; parent.position = new Vector3(0, 0, 2);
		DropCenter d = Fx.Add<DropCenter>(); d.offset = 0.5f; d.transform.parent = parent;
		Engine.Frame();
		// The parent is at z 2 and the camera is at z -10, so an offset of 0.5 toward the camera
		// gives z 1.5.
		Fx.Near(new Vector3(0, 0, 1.5f), d.transform.position);
	}
}
