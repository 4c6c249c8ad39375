/*
 * Drives each prop component through a scripted engine and checks what it visibly does: typed
 * words for the shark and the petri, a React message for the cookie jar, and clicks passed along
 * by mouse-event components for the flower and the sound responder. Each test builds its scene
 * from nothing and sets the prop's public fields by hand. It then advances time in steps that land
 * just before or just after the delays it set, so each assertion reads state at a known moment.
 */
using UnityEngine;
using Xunit;

// The props: typed words, the cookie, the flower and the responders reached by clicks.
public class PropsTests
{
	[Fact]
	public void SharkTypedSendsAFinThatLivesUntilItPassesTheEdge()
	{
		Fx.Reset();
		Fx.Camera();
		Shark s = Fx.Add<Shark>();
		s.sharkFinPrefab = Fx.Prefab("Fin").transform; s.crumb = Common.Crumb(); s.yayCrumb = Common.Crumb();
		// The assertions expect a fin only when "shar" is followed by "kysnark", not by "xsnark",
		// so the typed word is matched across separate Type calls; the later "snark" adds none.
		Engine.Type("shar"); Engine.Type("xsnark");
		Assert.Equal(0, Fx.Count("Fin(Clone)"));
		Engine.Type("shar"); Engine.Type("kysnark");
		Assert.Equal(1, Fx.Count("Fin(Clone)"));
		Assert.Equal(1, Fx.Count("One shot audio"));
		Engine.Type("snark");
		Assert.Equal(1, Fx.Count("Fin(Clone)"));
		// Moving the fin to x = -301 and stepping a single frame is enough for it to be gone,
		// which ties its removal to its position.
		Engine.Find("Fin(Clone)").transform.position = new Vector3(-301, 0, 0);
		Engine.Frame();
		Assert.Equal(0, Fx.Count("Fin(Clone)"));
	}

	[Fact]
	public void PetriTypedPlaysItsAnimationSoundAndTheCharactersCustomAnimation()
	{
		Fx.Reset();
		CharacterManager cm = Fx.Character(Fx.Custom("Wave"));
		GameObject go = Fx.Go("Petri", typeof(Animation), typeof(AudioSource), typeof(GUITexture), typeof(Petri));
		go.Get<GUITexture>().enabled = false;
		Petri p = go.Get<Petri>();
		p.animations = new[] { Common.Anim("Petri Dance", 1) }; p.sounds = new[] { Common.Clip(1) };
		// With a one-second animation and a 0.5 s sound delay, the checks at 0.6 s and 1.1 s fall
		// just after the sound starts and just after the animation ends.
		p.delaysToPlaySounds = new[] { 0.5f }; p.customAnimations = new[] { "Wave" };
		Engine.Type("pe"); Engine.Type("tri");
		Assert.True(go.Get<GUITexture>().enabled && go.Get<Animation>().isPlaying);
		Assert.False(go.Get<AudioSource>().isPlaying);
		Engine.Run(0.6f);
		Assert.True(go.Get<AudioSource>().isPlaying);
		Assert.Equal(CharacterManager.States.custom, cm.State);
		Assert.Equal("Wave", cm.character.clip.name);
		Engine.Run(0.5f);
		Assert.False(go.Get<GUITexture>().enabled);
	}

	[Fact]
	public void CookieFliesGrabsWhatItHitsAndBringsItBack()
	{
		Fx.Reset();
		Fx.Camera();
		CharacterManager cm = Fx.Character(Fx.Custom("Munch"));
		GameObject jar = Fx.Go("Jar", typeof(Cookie));
		Cookie c = jar.Get<Cookie>();
		// A zero effect delay lets the first React act at once; the 0.5 s turn-off delay is why
		// the last React comes 0.6 s after its launch.
		c.delayUntilEffectWorks = 0; c.delayUntilTurnOffWorks = 0.5f; c.flyTime = 1; c.collidedFlightOutLength = c.collidedFlightInLength = 1;
		c.cookieSpawn = Fx.Go("Spawn").transform; c.cookieSpawn.position = new Vector3(0, 10, 0);
		c.cookieGoal = Fx.Go("Goal").transform;
		c.collidedGoal = Fx.Go("Away").transform; c.collidedGoal.position = new Vector3(10, 0, 0);
		c.characterActions = new[] { "Munch" }; c.activateCrumb = Common.Crumb(); c.deactivateCrumb = Common.Crumb();
		GameObject cookie = Fx.Go("Cookie", typeof(Rigidbody), typeof(SphereCollider), typeof(CookieHandler));
		Common.Fly(cookie, Vector3.zero, Vector3.zero, false);
		cookie.Get<Rigidbody>().isKinematic = true; cookie.Get<SphereCollider>().isTrigger = true;
		cookie.Get<CookieHandler>().soundEffect = Common.Crumb();
		Engine.MakePrefab(cookie); c.cookiePrefab = cookie.transform;
		GameObject planet = Fx.Go("Planet", typeof(SphereCollider));
		Engine.Run(0.1f);
		jar.SendMessage("React");
		Assert.Equal(1, Fx.Count("Cookie(Clone)"));
		Assert.Equal("Munch", cm.character.clip.name);
		// The spawn is at y = 10 and the goal at the origin, where the planet sits, so within
		// three seconds the launched cookie meets the planet and the planet ends at Away's (10, 0,
		// 0).
		Engine.Run(3);
		Assert.Equal(new Vector3(10, 0, 0), planet.transform.position);
		// A second React while the planet is away leaves it there and lets the cookie fall below y
		// = -10; the planet returns within the next 2.5 s and the cookie is gone a second after
		// that.
		jar.SendMessage("React");
		Engine.Run(3);
		Assert.Equal(new Vector3(10, 0, 0), planet.transform.position);
		Assert.True(Engine.Find("Cookie(Clone)").transform.position.y < -10);	// dropped
		Engine.Run(2.5f);
		Assert.Equal(Vector3.zero, planet.transform.position);
		Assert.Equal(1, Fx.Count("Cookie(Clone)"));
		Engine.Run(1);
		Assert.Equal(0, Fx.Count("Cookie(Clone)"));
		jar.SendMessage("React");
		Engine.Run(0.6f);
		jar.SendMessage("React");	// turned off on its way down to the planet
		Engine.Run(3);
		Assert.Equal(Vector3.zero, planet.transform.position);
	}

	[Fact]
	public void FlowerGrowsOnAClickAndGoesOnTheNext()
	{
		Fx.Reset();
		Fx.Camera();
		CharacterManager cm = Fx.Character(Fx.Custom("Smell"));
		GameObject flower = Fx.Go("Flower", typeof(Flower)), pot = Fx.Go("Pot", typeof(ReportMouseEventsToObject)), bed = Fx.Go("Bed");
		ReportMouseEventsToObject r = pot.Get<ReportMouseEventsToObject>();
		r.messagee = flower; r.mouseDownMessage = "React";
		Flower f = flower.Get<Flower>();
		GameObject prefab = Fx.Go("Bloom");
		Common.Zoom(prefab, Vector3.one, Vector3.zero, false);
		Engine.MakePrefab(prefab);
		f.flowerPrefab = prefab.transform; f.flowerSpawn = Fx.Go("Spawn").transform; f.parentToBe = bed.transform;
		f.characterActions = new[] { "Smell" }; f.growCrumb = Common.Crumb(); f.shrinkCrumb = Common.Crumb();
		// The pot passes its mouse-down to the flower as React, so the bloom exists under Bed
		// straight after the click.
		Engine.Click(pot);
		GameObject bloom = Engine.Find("Bed/Bloom(Clone)");
		Assert.NotNull(bloom);
		Assert.Equal("Smell", cm.character.clip.name);
		Engine.Run(1);
		Assert.Equal(Vector3.one, bloom.transform.localScale);
		Engine.Click(pot);
		Engine.Run(0.5f);
		Assert.True(bloom.transform.localScale.x < 0.5f);
		Engine.Run(0.5f);
		Assert.True(bloom == null);
	}

	[Fact]
	public void ForwardedClickReachesTheResponderWhichKeepsOneInstance()
	{
		Fx.Reset();
		GameObject button = Fx.Go("Button", typeof(ForwardAllMouseEvents)), relay = Fx.Go("Relay", typeof(ReportMouseEventsToObject));
		GameObject responder = Fx.Go("Responder", typeof(AudioSource), typeof(SoundAndInstantiateResponder));
		button.Get<ForwardAllMouseEvents>().target = relay;
		relay.Get<ReportMouseEventsToObject>().messagee = responder; relay.Get<ReportMouseEventsToObject>().mouseDownMessage = "React";
		responder.Get<SoundAndInstantiateResponder>().prefab = Fx.Prefab("Toy");
		responder.Get<AudioSource>().clip = Common.Clip(5);
		// Two clicks still leave one Toy, and once that Toy is destroyed the next click makes
		// another.
		Engine.Click(button); Engine.Click(button);
		Assert.Equal(1, Fx.Count("Toy(Clone)"));
		Assert.True(responder.Get<AudioSource>().isPlaying);
		Object.Destroy(Engine.Find("Toy(Clone)"));
		Engine.Click(button);
		Assert.Equal(1, Fx.Count("Toy(Clone)"));
		Assert.Empty(Fx.log);
	}
}
