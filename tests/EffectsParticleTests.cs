/*
 * Drives the fireworks and particle-effect components through Engine time and checks what they
 * produce: clone counts and positions, light colours, particle arrays and emitter flags. Each test
 * starts with Fx.Reset so that no objects or log lines carry over from another test. It then
 * builds objects with the Fx helpers and gives every random Range equal ends so the results are
 * fixed. Time is advanced with Engine.Run or Engine.Frame before the asserts. Emitters come from
 * the Emitter helper, so only the component under test makes particles appear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Fireworks and the particle behaviours.
public class EffectsParticleTests
{
	// emits only when told
	static ParticleEmitter Emitter(GameObject go, float perEmit = 1)
	{
		// Turning emit off leaves the component under test as the only source of particles. Equal
		// min and max emission make each emit produce exactly perEmit particles, which the counts
		// below rely on: 10 per emit times 3 iterations gives 30.
		ParticleEmitter e = go.AddComponent<ParticleEmitter>();
		e.emit = false; e.minEmission = e.maxEmission = perEmit;
		return e;
	}

	[Fact]
	public void FireworksShooterFiresBurstsFromItsGunsUntilToggledOff()
	{
		Fx.Reset();
		// The shooter is built inactive so its prefabs and ranges are set before it wakes, and it
		// is switched on only after that.
		GameObject shooter = Fx.Off("Guns", typeof(FireworksShooter));
		shooter.Child("Gun").transform.position = new Vector3(5, 0, 0);
		FireworksShooter f = shooter.Get<FireworksShooter>();
		f.prefabs = new[] { Fx.Prefab("Rocket") };
		f.amountPerBurst = new Range(3, 3); f.delayBetweenBurst = new Range(2, 2);
		shooter.active = true;
		shooter.SendMessage("Toggle", true);
		// Equal ends fix each burst at 3 rockets and the gap at 2 seconds. That gives one burst by
		// 0.5 s, a second by 3 s (6 clones), and none in the 5 s after Toggle false. Every clone
		// must sit at the Gun child's position (5, 0, 0).
		Engine.Run(0.5f);
		Assert.Equal(3, Fx.Count("Rocket(Clone)"));
		Assert.All(Engine.Objects().Where(g => g.name == "Rocket(Clone)"), g => Assert.Equal(new Vector3(5, 0, 0), g.transform.position));
		Engine.Run(2.5f);
		Assert.Equal(6, Fx.Count("Rocket(Clone)"));
		shooter.SendMessage("Toggle", false);
		Engine.Run(5);
		Assert.Equal(6, Fx.Count("Rocket(Clone)"));
	}

	[Fact]
	public void FireworkLightFlashesAndFadesOut()
	{
		Fx.Reset();
		GameObject go = Fx.Go("Flash", typeof(Light), typeof(FireworkLight));
		go.Get<FireworkLight>().onColor = Color.white;
		// One frame lets the component start, and the light must already be off before any Flash.
		Engine.Frame();
		Assert.False(go.Get<Light>().enabled);
		go.SendMessage("Flash");
		Assert.True(go.Get<Light>().enabled);
		Assert.Equal(Color.white, go.Get<Light>().color);
		// Two frames after a white flash, the red channel must be partway down (0.3 to 0.8). After
		// 0.2 s more it must be fully black, with the light disabled.
		Engine.Frame(); Engine.Frame();
		Assert.InRange(go.Get<Light>().color.r, 0.3f, 0.8f);
		Engine.Run(0.2f);
		Assert.Equal(Color.black, go.Get<Light>().color);
		Assert.False(go.Get<Light>().enabled);
	}

	[Fact]
	public void InstantiateSetMakesCopiesFlashesTheLightAndTogglesOff()
	{
		Fx.Reset();
		GameObject lamp = Fx.Go("Lamp", typeof(Light), typeof(FireworkLight));
		// s holds no reference to the lamp, so the tag and fadeOutSpeed are all that connect the
		// set's light trigger to it.
		lamp.tag = "FireworkLight"; lamp.Get<FireworkLight>().fadeOutSpeed = 5;
		GameObject set = Fx.Go("Set", typeof(InstantiateSetOfRandomAfterDelay));
		set.transform.position = new Vector3(1, 2, 3);
		GameObject sparks = set.Child("Sparks", typeof(ParticleEmitter), typeof(EffectToggleActiveParticleReceiver));
		InstantiateSetOfRandomAfterDelay s = set.Get<InstantiateSetOfRandomAfterDelay>();
		s.delay = new Range(1, 1); s.amount = new Range(3, 3); s.prefabs = new[] { Fx.Prefab("Burst") };
		s.allAtOnce = s.triggerLight = s.broadcastToggleOffEffect = true;
		// With the delay fixed at 1 s, nothing is made by 0.9 s and the child emitter is still on.
		// By 1.2 s all three copies must exist at the set's position (1, 2, 3), the lamp must be
		// lit, and the sparks must be toggled off.
		Engine.Run(0.9f);
		Assert.Equal(0, Fx.Count("Burst(Clone)"));
		Assert.True(sparks.Get<ParticleEmitter>().emit);
		Engine.Run(0.3f);
		Assert.Equal(3, Fx.Count("Burst(Clone)"));
		Assert.Equal(new Vector3(1, 2, 3), Engine.Find("Burst(Clone)").transform.position);
		Assert.True(lamp.Get<Light>().enabled);
		Assert.False(sparks.Get<ParticleEmitter>().emit);
	}

	[Fact]
	public void EmitRingSendsParticlesOutInAFlatRing()
	{
		Fx.Reset();
		GameObject go = Emitter(Fx.Go("Ring")).gameObject;
		EmitRingOfExpandingParticles r = go.AddComponent<EmitRingOfExpandingParticles>();
		r.amount = new Range(6, 6); r.magnitudeOfExpansion = new Range(2, 2);
		// After 0.1 s there must be six particles, each with speed 2 and no vertical velocity.
		Engine.Run(0.1f);
		Particle[] ps = go.Get<ParticleEmitter>().particles;
		Assert.Equal(6, ps.Length);
		Assert.All(ps, p => { Fx.Near(2, p.velocity.magnitude); Fx.Near(0, p.velocity.y); });
		// Sorts each velocity's heading into sixths of a turn. Atan2 gives -180 to 180 degrees;
		// dividing by 60 and adding 6 keeps the value non-negative before the modulo. So 0° maps
		// to 0, 60° to 1 and -60° to 5. Six distinct buckets means the ring is spread evenly.
		Assert.Equal(6, ps.Select(p => Mathf.RoundToInt(Mathf.Atan2(p.velocity.x, p.velocity.z) * Mathf.Rad2Deg / 60 + 6) % 6).Distinct().Count());
	}

	[Fact]
	public void EmitWaveEmitsItsIterationsAtStart()
	{
		Fx.Reset();
		GameObject go = Emitter(Fx.Go("Wave"), 10).gameObject;
		go.AddComponent<EmitWaveOfParticlesOnStart>().iterations = 3;
		// Two frames cover the waves made at start: 3 iterations of 10 particles each give 30.
		Engine.Frame(); Engine.Frame();
		Assert.Equal(30, go.Get<ParticleEmitter>().particleCount);
	}

	[Fact]
	public void SpinningCloudKeepsTrailsOnItsCircles()
	{
		Fx.Reset();
		GameObject go = Emitter(Fx.Go("Cloud")).gameObject;
		SpinningParticleCloud c = go.AddComponent<SpinningParticleCloud>();
		// 5 circles with trails of 4 make 20 particles, all on radius 2.
		c.amount = 5; c.trailLength = 4; c.fullTrailAtStart = true;
		c.radius = new Range(2, 2); c.radiansPerSecondOfRotation = new Range(3, 3); c.color = new Gradient(Color.red, Color.red);
		Engine.Run(0.5f);
		Particle[] ps = go.Get<ParticleEmitter>().particles;
		Assert.Equal(20, ps.Length);
		Assert.All(ps, p => Fx.Near(2, p.position.magnitude));
		// With a plain red gradient, the first trail's alphas rise in quarter steps, i/4 for i
		// from 0 to 3.
		Assert.Equal(new[] { 0, 0.25f, 0.5f, 0.75f }, ps.Take(4).Select(p => p.color.a));
		Vector3 before = ps[3].position;
		Engine.Run(0.5f);
		// A further 0.5 s at 3 radians a second must move the fourth particle more than 0.05.
		Assert.True((go.Get<ParticleEmitter>().particles[3].position - before).magnitude > 0.05f);
	}

	[Fact]
	public void SpiralCloudCirclesAndStaysWithinItsLength()
	{
		Fx.Reset();
		GameObject go = Emitter(Fx.Go("Spiral")).gameObject;
		SpiralParticleCloud c = go.AddComponent<SpiralParticleCloud>();
		c.amount = 5; c.trailLength = 4; c.fullTrailAtStart = true; c.spiralLength = 1;
		c.radius = new Range(2, 2); c.radiansPerSecondOfRotation = new Range(3, 3); c.spiralSpeed = new Range(4, 4); c.color = new Gradient();
		// Twenty 0.1 s steps cover 2 s. At every step the particles must stay at radius 2 around
		// the z axis and within the spiral length of 1 along z.
		for (int i = 0; i < 20; i++)
		{
			Engine.Run(0.1f);
			Particle[] ps = go.Get<ParticleEmitter>().particles;
			Assert.Equal(20, ps.Length);
			Assert.All(ps, p => { Fx.Near(2, new Vector3(p.position.x, p.position.y, 0).magnitude); Assert.InRange(p.position.z, 0, 1); });
		}
	}

	[Fact]
	public void RandomParticleRotationAxisScalesPerAxis()
	{
		Fx.Reset();
		GameObject go = Fx.Go("Spin", typeof(ParticleAnimator), typeof(RandomParticleRotationAxis));
		RandomParticleRotationAxis r = go.Get<RandomParticleRotationAxis>();
		r.worldSpace = true; r.perAxisAmount = new Vector3(1, 0, 1); r.magnitude = 3;
		Engine.Frame();
		Vector3 w = go.Get<ParticleAnimator>().worldRotationAxis;
		// The zero y in perAxisAmount must zero that axis, and magnitude 3 caps the length at 3,
		// with 0.001 slack for float rounding. With worldSpace on, the local axis stays zero.
		Assert.True(w.y == 0 && w.magnitude > 0 && w.magnitude <= 3.001f);
		Assert.Equal(Vector3.zero, go.Get<ParticleAnimator>().localRotationAxis);
	}

	[Fact]
	public void StopEmittingAfterDelayAndAfterRandomDelay()
	{
		Fx.Reset();
		GameObject a = Fx.Go("A", typeof(ParticleEmitter), typeof(StopEmittingParticleAfterDelay));
		GameObject b = Fx.Go("B", typeof(ParticleEmitter), typeof(StopEmittingParticleAfterRandomDelay));
		b.Get<StopEmittingParticleAfterRandomDelay>().delay = new Range(1.5f, 2);
		// A keeps its default delay, which these times place between 0.9 and 1.2 s. B's random
		// delay of 1.5 to 2 s keeps it emitting at 1.2 s and has it stopped by 2.2 s.
		Engine.Run(0.9f);
		Assert.True(a.Get<ParticleEmitter>().emit && b.Get<ParticleEmitter>().emit);
		Engine.Run(0.3f);
		Assert.False(a.Get<ParticleEmitter>().emit);
		Assert.True(b.Get<ParticleEmitter>().emit);
		Engine.Run(1);
		Assert.False(b.Get<ParticleEmitter>().emit);
	}

	[Fact]
	public void LitParticlesModifierPaintsParticlesBlack()
	{
		Fx.Reset();
		Fx.Go("Sun", typeof(Light));
		GameObject go = Fx.Go("Lit", typeof(ParticleEmitter), typeof(LitParticlesModifier));
		// An empty exclusion list leaves the Sun light available to the modifier.
		go.Get<LitParticlesModifier>().lightsToNotUse = new Light[0];
		Engine.Run(0.5f);
		Particle[] ps = go.Get<ParticleEmitter>().particles;
		Assert.NotEmpty(ps);
		Assert.All(ps, p => Assert.Equal(Color.black, p.color));
		// Fx.log holds only Engine log output since Fx.Reset, so this message must come from this
		// run.
		Assert.Contains("LitParticlesModifier script not done.", Fx.log);
	}

	[Fact]
	public void ParticleCountQualityHalvesAndQuartersEmission()
	{
		Fx.Reset();
		// Quality level 1 is stored before the manager is made. Both effect objects are built
		// inactive so that quarterAtLevel is set before they wake.
		PlayerPrefs.SetInt("UnityGraphicsQuality", 1);
		Fx.Go("QualityManager", typeof(QualityManager));
		GameObject half = Fx.Off("Half", typeof(ParticleEmitter), typeof(ParticleCountQuality)), quarter = Fx.Off("Quarter", typeof(ParticleEmitter), typeof(ParticleCountQuality));
		quarter.Get<ParticleCountQuality>().quarterAtLevel = 1;
		half.active = quarter.active = true;
		// 25 and 12.5 are the emitter values after each component has scaled them at level 1.
		Assert.Equal(25, half.Get<ParticleEmitter>().maxEmission);
		Assert.Equal(12.5f, quarter.Get<ParticleEmitter>().minEmission);
	}
}
