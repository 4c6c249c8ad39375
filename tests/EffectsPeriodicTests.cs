/*
 * Checks timed and toggled effect responders, either by sending them messages or by letting a
 * PeriodicEvent fire. It then reads emitter, audio, transform, light and GUI texture state after
 * set stretches of Engine time. The Periodic helper gives equal min and max for both period and
 * duration. With period 1 and duration 1, events start at 1 s, end at 2 s and start again at 3 s,
 * and the checks sample just before and just after those points.
 */
using UnityEngine;
using Xunit;

// PeriodicEvent with its responders, PeriodicEventPulsate, the Toggle receivers, LightToggleSmoothResponder.
public class EffectsPeriodicTests
{
	static PeriodicEvent Periodic(GameObject go, float period, float duration)
	{
		PeriodicEvent p = go.AddComponent<PeriodicEvent>();
		// Equal ends remove the randomness so that event times can be asserted.
		p.minPeriod = p.maxPeriod = period; p.minEventDuration = p.maxEventDuration = duration;
		return p;
	}

	[Fact]
	public void PeriodicEventActivatesAndDeactivatesItsResponders()
	{
		Fx.Reset();
		// The responders sit on a child while the event is on the root, so the event's messages
		// must reach down the hierarchy.
		GameObject root = Fx.Go("Root"), fx = root.Child("Fx", typeof(ParticleEmitter), typeof(AudioSource), typeof(PeriodicEventParticleResponder), typeof(PeriodicEventSound));
		fx.Get<ParticleEmitter>().emit = false;
		fx.Get<AudioSource>().clip = new AudioClip(5);
		Periodic(root, 1, 1);
		// At 0.9 s no event has started; at 1.2 s it is on; at 2.2 s it has ended; at 3.2 s the
		// next one is on. The 5-unit clip keeps playing after the particles stop.
		Engine.Run(0.9f);
		Assert.False(fx.Get<ParticleEmitter>().emit);
		Engine.Run(0.3f);
		Assert.True(fx.Get<ParticleEmitter>().emit);
		Assert.True(fx.Get<AudioSource>().isPlaying);
		Engine.Run(1);
		Assert.False(fx.Get<ParticleEmitter>().emit);
		Assert.True(fx.Get<AudioSource>().isPlaying);	// the sound plays on
		Engine.Run(1);
		Assert.True(fx.Get<ParticleEmitter>().emit);
	}

	[Fact]
	public void PeriodicEventSendsItsOwnMessageNamesToItsMessagee()
	{
		Fx.Reset();
		GameObject target = Fx.Go("Target", typeof(ParticleEmitter), typeof(PeriodicEventParticleResponder));
		PeriodicEvent p = Periodic(Fx.Go("Timer"), 1, 1);
		// Swapping the message names makes the start of the event deactivate the target and its
		// end reactivate it.
		p.messagee = target; p.onMessage = "PeriodicEventDeactivate"; p.offMessage = "PeriodicEventActivate";
		Engine.Run(1.2f);
		Assert.False(target.Get<ParticleEmitter>().emit);
		Engine.Run(1);
		Assert.True(target.Get<ParticleEmitter>().emit);
	}

	[Fact]
	public void DonutResponderFadesInOneLoopAndSpawnsOneDonut()
	{
		Fx.Reset();
		Fx.Camera();
		GameObject parent = Fx.Go("Donut Parent"), donut = parent.Child("Donut", typeof(GUITexture), typeof(PeriodicEventDonutResponder));
		donut.Get<GUITexture>().color = new Color(1, 1, 1, 1);
		PeriodicEventDonutResponder d = donut.Get<PeriodicEventDonutResponder>();
		d.donutSilly = Fx.Prefab("Silly"); d.donutSounds = new[] { new AudioClip(1) };
		// One second of fading must leave alpha strictly between 0.01 and 0.99. The three
		// activations that follow must raise it again.
		Engine.Run(1);
		float faded = donut.Get<GUITexture>().color.a;
		Assert.InRange(faded, 0.01f, 0.99f);
		for (int i = 0; i < 3; i++) parent.BroadcastMessage("PeriodicEventActivate");
		Engine.Run(1);
		Assert.True(donut.Get<GUITexture>().color.a > faded);
		Fx.Near(20, Vector3.Angle(Vector3.up, parent.transform.up), 1);	// 10 degrees a second, by one loop
		// Two clicks must produce only one Silly clone and one one-shot sound.
		Engine.Click(donut); Engine.Click(donut);
		Assert.Equal(1, Fx.Count("Silly(Clone)"));
		Assert.Equal(1, Fx.Count("One shot audio"));
	}

	[Fact]
	public void ShineSweepsAcrossOnActivate()
	{
		Fx.Reset();
		GameObject s = Fx.Go("Shine", typeof(Shine));
		s.transform.localPosition = new Vector3(5, 2, 3);
		s.SendMessage("PeriodicEventActivate");
		// Activation jumps x to -1, and x must reach about 0 by 0.5 s, which is about 2 units a
		// second. It must pass 0.9 by 1.5 s, while y and z stay unchanged.
		Assert.Equal(-1, s.transform.localPosition.x);
		Engine.Run(0.5f);
		Fx.Near(0, s.transform.localPosition.x, 0.1f);
		Engine.Run(1);
		Assert.True(s.transform.localPosition.x > 0.9f);
		Assert.True(s.transform.localPosition.y == 2 && s.transform.localPosition.z == 3);
	}

	[Fact]
	public void PulsateGrowsTurnsAndSnapsBack()
	{
		Fx.Reset();
		PeriodicEventPulsate p = Fx.Add<PeriodicEventPulsate>();
		p.minPeriod = p.maxPeriod = 1; p.minEventDuration = p.maxEventDuration = 1; p.rotationSpeed = 90;
		// Halfway through the 1 s event (at 1.5 s) the x scale must exceed 1.5. By 2.3 s the scale
		// must be back to one and the y angle near 90, within 4 degrees.
		Engine.Run(1.5f);
		Assert.True(p.transform.localScale.x > 1.5f);
		Engine.Run(0.8f);
		Assert.Equal(Vector3.one, p.transform.localScale);
		Fx.Near(90, p.transform.eulerAngles.y, 4);
	}

	[Fact]
	public void ToggleReceiversSwitchAudioAndParticles()
	{
		Fx.Reset();
		GameObject root = Fx.Go("Effect");
		System.Type[] sound = { typeof(AudioSource), typeof(EffectToggleActiveAudioReceiver) };
		AudioSource a = root.Child("A", sound).Get<AudioSource>(), b = root.Child("B", sound).Get<AudioSource>();
		ParticleEmitter p = root.Child("P", typeof(ParticleEmitter), typeof(EffectToggleActiveParticleReceiver)).Get<ParticleEmitter>();
		a.clip = b.clip = new AudioClip(10);
		// Only B opts in to stopping, so after Toggle false A plays on while B and the emitter
		// stop.
		b.gameObject.Get<EffectToggleActiveAudioReceiver>().turnOffOnAudioDeactivate = true;
		root.BroadcastMessage("Toggle", false);
		Assert.False(p.emit);
		root.BroadcastMessage("Toggle", true);
		Assert.True(a.isPlaying && b.isPlaying && p.emit);
		root.BroadcastMessage("Toggle", false);
		Assert.True(a.isPlaying && !b.isPlaying && !p.emit);
	}

	[Fact]
	public void LightToggleFadesOnAndOff()
	{
		Fx.Reset();
		GameObject go = Fx.Go("Lamp", typeof(Light), typeof(LightToggleSmoothResponder));
		go.Get<Light>().color = Color.white;
		// The first frame must black out the light that was set to white.
		Engine.Frame();
		Assert.Equal(Color.black, go.Get<Light>().color);
		go.SendMessage("Toggle", true);
		// Red must be near 0.5 at 0.5 s and white by 1.1 s. After Toggle false it is still only
		// near 0.5 at 1.5 s and black by 3.1 s, so turning off fades more slowly than turning on.
		Engine.Run(0.5f);
		Assert.InRange(go.Get<Light>().color.r, 0.4f, 0.6f);
		Engine.Run(0.6f);
		Assert.Equal(Color.white, go.Get<Light>().color);
		go.SendMessage("Toggle", false);
		Engine.Run(1.5f);
		Assert.InRange(go.Get<Light>().color.r, 0.4f, 0.6f);
		Engine.Run(1.6f);
		Assert.Equal(Color.black, go.Get<Light>().color);
	}
}
