/*
 * Tests for components that move objects along paths or between poses, play sounds or send
 * messages on arrival, and save a transform across a scene reset. Markers under a parent give the
 * goals of the interpolated movement, and a messager on the mover reports arrival to another
 * object. The other tests run simulated time through each phase and check the position, the
 * rotation, the presence of the rigidbody and the one-shot audio object.
 */
using UnityEngine;
using Xunit;

public class EffectsMovementTests
{
	/// <summary>
	/// Receives the arrival message and records the name of the object passed with it.
	/// </summary>
	class Got : MonoBehaviour { public string from; void Arrived(GameObject g) { from = g.name; } }

	[Fact]
	public void InterpolatedMovementGoesToTheGoalMarkerAndTheMessagerTellsAtTheEnd()
	{
		Fx.Reset();
		Transform markers = new GameObject("Markers").transform;
		MovementMarker goal = Fx.Add<MovementMarker>(new Vector3(4, 0, 0));
		// The marker's name is how MoveTo finds it, and its scale of 2 is taken on along with its
		// position.
		goal.name = "1"; goal.transform.localScale = Vector3.one * 2; goal.transform.parent = markers;
		InterpolatedMovement m = Fx.Add<InterpolatedMovement>(); m.sourceTransform = markers;
		InterpolatedMovementMessager msg = m.gameObject.AddComponent<InterpolatedMovementMessager>();
		Got got = Fx.Add<Got>();
		msg.whenMovingToMarker = "1"; msg.messageThisObject = got.gameObject; msg.when = InterpolatedMovementMessager.EventType.AtEnd; msg.withMessage = "Arrived";
		m.SendMessage("MoveTo", new MovementData(null, "1", 1, InterpolationType.Linear, 0, false, false));
		Engine.Run(0.5f);
		Assert.True(m.Moving && m.transform.localPosition.x > 1 && m.transform.localPosition.x < 3);
		// The message is set to come at the end, so nothing has arrived halfway.
		Assert.Null(got.from);
		Engine.Run(0.6f);
		Assert.False(m.Moving);
		Fx.Near(new Vector3(4, 0, 0), m.transform.localPosition);
		Fx.Near(Vector3.one * 2, m.transform.localScale);
		Assert.Equal(m.name, got.from);
		// A goal name with no marker does not start a move.
		m.SendMessage("MoveTo", new MovementData("0", "missing", 1, InterpolationType.Linear, 0, false, false));
		Assert.False(m.Moving);
		// Moving the markers' parent shifts the goal, so this move ends at the world position (4,
		// 5, 0).
		markers.position = new Vector3(0, 5, 0);
		m.SendMessage("MoveTo", new MovementData(null, "1", 1, InterpolationType.Hermite, 0, true, false));
		Engine.Run(1.1f);
		Fx.Near(new Vector3(4, 5, 0), m.transform.position);
	}

	[Fact]
	public void FlyInAndOutFliesBetweenItsPosesAndFlyAudioTriggerPlaysOnTheWayOut()
	{
		Fx.Reset();
		Fx.Camera();
		FlyInAndOut f = Fx.Add<FlyInAndOut>();
		f.m_InPosition = new Vector3(0, 1, 0); f.m_OutPosition = new Vector3(10, 1, 0);
		f.m_InRotation = f.m_OutRotation = Quaternion.identity; f.messageToBroadcastWhileUpdating = "";
		FlyAudioTrigger t = f.gameObject.AddComponent<FlyAudioTrigger>();
		t.clip = new AudioClip(9); t.trigger = FlyAudioTrigger.Triggers.OnFlyOut;
		Engine.Frame();
		// After the first frame the object sits at its out pose.
		Fx.Near(f.m_OutPosition, f.transform.position);
		f.SendMessage("Fly", true);
		Engine.Run(0.3f);
		Assert.True(f.m_IsFlying && f.transform.position.x > 0 && f.transform.position.x < 10);
		Engine.Run(0.4f);
		Assert.False(f.m_IsFlying);
		Fx.Near(f.m_InPosition, f.transform.position);
		// The trigger is set to flying out, so flying in plays no sound.
		Assert.Null(Engine.Find("One shot audio"));
		f.SendMessage("Fly", false);
		Engine.Run(0.7f);
		Fx.Near(f.m_OutPosition, f.transform.position);
		Assert.NotNull(Engine.Find("One shot audio"));
	}

	[Fact]
	public void BoardMoverDropsItsRigidbodyAndFliesToItsGoalAfterTheDelay()
	{
		Fx.Reset();
		BoardMover b = Fx.Add<BoardMover>();
		b.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		b.delayToStart = 0.5f; b.flyLength = 1; b.goalPosition = new Vector3(1, 2, 3); b.goalRotation = Quaternion.Euler(0, 90, 0);
		Engine.Run(0.4f);
		// Before the 0.5 s delay the rigidbody is still attached and the object has not moved.
		Assert.NotNull(b.rigidbody);
		Fx.Near(Vector3.zero, b.transform.position);
		Engine.Run(0.6f);
		// After the delay the rigidbody is removed and the flight is partway done.
		Assert.Null(b.rigidbody);
		Assert.True(b.transform.position.x > 0 && b.transform.position.x < 1);
		Engine.Run(0.6f);
		Fx.Near(new Vector3(1, 2, 3), b.transform.position);
		// The goal rotation of 90 degrees about y turns forward to +x.
		Fx.Near(Vector3.right, b.transform.forward);
	}

	[Fact]
	public void GUITextureWaveyMoverMovesAndLoopsWhileVisibleThenDriftsToAStop()
	{
		Fx.Reset();
		GUITextureWaveyMover w = Fx.Add<GUITextureWaveyMover>();
		w.gameObject.AddComponent<GUITexture>();
		w.speed = new Vector3(1, 0, 0); w.initialPosition = new Vector3(0, 0.5f, 0); w.startVisible = true;
		w.loop = new GUITextureWaveyMover.Loop { xLoopType = GUITextureWaveyMover.Loop.LoopType.GreaterThan, xLoopResetsAxis = GUITextureWaveyMover.Axis.XYZ, loopCoordinates = new Vector3(0.5f, 0, 0) };
		Engine.Run(0.4f);
		// Moving at 1 unit a second, it reaches x 0.4 after 0.4 s.
		Fx.Near(new Vector3(0.4f, 0.5f, 0), w.transform.position, 0.01f);
		Engine.Run(0.2f);
		// Passing x 0.5 triggers the loop and resets the position, so x is back near the start.
		Assert.True(w.transform.position.x < 0.2f);
		w.SetVisible(false);
		Engine.Run(1.2f);
		Vector3 stopped = w.transform.position;
		// Once hidden it no longer loops, and it drifts past x 1.
		Assert.True(stopped.x > 1);
		Engine.Run(1);
		// After drifting it stops and stays where it is.
		Fx.Near(stopped, w.transform.position);
	}

	[Fact]
	public void PersistantTransformSavesOnDisableAndRestoresAtStart()
	{
		Fx.Reset();
		PersistantTransform p = Fx.Add<PersistantTransform>();
		p.uniqueID = 7; p.preferencePrefix = "Fx"; p.propertiesToMakePersistant = PersistantTransform.PropertiesEnumeration.positionAndScale;
		Engine.Frame();
		p.transform.position = new Vector3(1, 2, 3); p.transform.localScale = Vector3.one * 2;
		// Destroying the object disables the component, which saves the position and scale.
		Object.Destroy(p.gameObject);
		Engine.Frame();
		Engine.Reset();
		// A new component with the same prefix and ID restores the saved values at its start.
		PersistantTransform q = Fx.Add<PersistantTransform>();
		q.uniqueID = 7; q.preferencePrefix = "Fx"; q.propertiesToMakePersistant = PersistantTransform.PropertiesEnumeration.positionAndScale;
		Engine.Frame();
		Fx.Near(new Vector3(1, 2, 3), q.transform.position);
		Fx.Near(Vector3.one * 2, q.transform.localScale);
	}
}
