using UnityEngine;
using Xunit;

public class EffectsMovementTests
{
	class Got : MonoBehaviour { public string from; void Arrived(GameObject g) { from = g.name; } }

	[Fact]
	public void InterpolatedMovementGoesToTheGoalMarkerAndTheMessagerTellsAtTheEnd()
	{
		Eff.Reset();
		Transform markers = new GameObject("Markers").transform;
		MovementMarker goal = Eff.Add<MovementMarker>(new Vector3(4, 0, 0));
		goal.name = "1"; goal.transform.localScale = Vector3.one * 2; goal.transform.parent = markers;
		InterpolatedMovement m = Eff.Add<InterpolatedMovement>(); m.sourceTransform = markers;
		InterpolatedMovementMessager msg = m.gameObject.AddComponent<InterpolatedMovementMessager>();
		Got got = Eff.Add<Got>();
		msg.whenMovingToMarker = "1"; msg.messageThisObject = got.gameObject; msg.when = InterpolatedMovementMessager.EventType.AtEnd; msg.withMessage = "Arrived";
		m.SendMessage("MoveTo", new MovementData(null, "1", 1, InterpolationType.Linear, 0, false, false));
		Engine.Run(0.5f);
		Assert.True(m.Moving && m.transform.localPosition.x > 1 && m.transform.localPosition.x < 3);
		Assert.Null(got.from);
		Engine.Run(0.6f);
		Assert.False(m.Moving);
		Eff.Near(new Vector3(4, 0, 0), m.transform.localPosition);
		Eff.Near(Vector3.one * 2, m.transform.localScale);
		Assert.Equal(m.name, got.from);
		m.SendMessage("MoveTo", new MovementData("0", "missing", 1, InterpolationType.Linear, 0, false, false));
		Assert.False(m.Moving);
	}

	[Fact]
	public void FlyInAndOutFliesBetweenItsPosesAndFlyAudioTriggerPlaysOnTheWayOut()
	{
		Eff.Reset();
		Eff.Cam(Vector3.zero);
		FlyInAndOut f = Eff.Add<FlyInAndOut>();
		f.m_InPosition = new Vector3(0, 1, 0); f.m_OutPosition = new Vector3(10, 1, 0);
		f.m_InRotation = f.m_OutRotation = Quaternion.identity; f.messageToBroadcastWhileUpdating = "";
		FlyAudioTrigger t = f.gameObject.AddComponent<FlyAudioTrigger>();
		t.clip = new AudioClip(9); t.trigger = FlyAudioTrigger.Triggers.OnFlyOut;
		Engine.Frame();
		Eff.Near(f.m_OutPosition, f.transform.position);
		f.SendMessage("Fly", true);
		Engine.Run(0.3f);
		Assert.True(f.m_IsFlying && f.transform.position.x > 0 && f.transform.position.x < 10);
		Engine.Run(0.4f);
		Assert.False(f.m_IsFlying);
		Eff.Near(f.m_InPosition, f.transform.position);
		Assert.Null(Engine.Find("One shot audio"));
		f.SendMessage("Fly", false);
		Engine.Run(0.7f);
		Eff.Near(f.m_OutPosition, f.transform.position);
		Assert.NotNull(Engine.Find("One shot audio"));
	}

	[Fact]
	public void ZoomInOutScalesToItsInScaleOnZoom()
	{
		Eff.Reset();
		ZoomInOut z = Eff.Add<ZoomInOut>();
		z.m_vecInScale = Vector3.one * 2; z.m_vecOutScale = Vector3.one * 0.5f; z.messageToBroadcastWhileUpdating = "";
		Engine.Frame();
		Eff.Near(Vector3.one * 0.5f, z.transform.localScale);
		z.SendMessage("Zoom", true);
		Engine.Run(0.3f);
		Assert.True(z.m_IsZooming && z.transform.localScale.x > 0.5f && z.transform.localScale.x < 2);
		Engine.Run(0.4f);
		Assert.False(z.m_IsZooming);
		Eff.Near(Vector3.one * 2, z.transform.localScale);
	}

	[Fact]
	public void BoardMoverDropsItsRigidbodyAndFliesToItsGoalAfterTheDelay()
	{
		Eff.Reset();
		BoardMover b = Eff.Add<BoardMover>();
		b.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		b.delayToStart = 0.5f; b.flyLength = 1; b.goalPosition = new Vector3(1, 2, 3); b.goalRotation = Quaternion.Euler(0, 90, 0);
		Engine.Run(0.4f);
		Assert.NotNull(b.rigidbody);
		Eff.Near(Vector3.zero, b.transform.position);
		Engine.Run(0.6f);
		Assert.Null(b.rigidbody);
		Assert.True(b.transform.position.x > 0 && b.transform.position.x < 1);
		Engine.Run(0.6f);
		Eff.Near(new Vector3(1, 2, 3), b.transform.position);
		Eff.Near(Vector3.right, b.transform.forward);
	}

	[Fact]
	public void GUITextureWaveyMoverMovesAndLoopsWhileVisibleThenDriftsToAStop()
	{
		Eff.Reset();
		GUITextureWaveyMover w = Eff.Add<GUITextureWaveyMover>();
		w.gameObject.AddComponent<GUITexture>();
		w.speed = new Vector3(1, 0, 0); w.initialPosition = new Vector3(0, 0.5f, 0); w.startVisible = true;
		w.loop = new GUITextureWaveyMover.Loop { xLoopType = GUITextureWaveyMover.Loop.LoopType.GreaterThan, xLoopResetsAxis = GUITextureWaveyMover.Axis.XYZ, loopCoordinates = new Vector3(0.5f, 0, 0) };
		Engine.Run(0.4f);
		Eff.Near(new Vector3(0.4f, 0.5f, 0), w.transform.position, 0.01f);
		Engine.Run(0.2f);
		Assert.True(w.transform.position.x < 0.2f);
		w.SetVisible(false);
		Engine.Run(1.2f);
		Vector3 stopped = w.transform.position;
		Assert.True(stopped.x > 1);
		Engine.Run(1);
		Eff.Near(stopped, w.transform.position);
	}

	[Fact]
	public void PersistantTransformSavesOnDisableAndRestoresAtStart()
	{
		Eff.Reset();
		PersistantTransform p = Eff.Add<PersistantTransform>();
		p.uniqueID = 7; p.preferencePrefix = "Fx"; p.propertiesToMakePersistant = PersistantTransform.PropertiesEnumeration.positionAndScale;
		Engine.Frame();
		p.transform.position = new Vector3(1, 2, 3); p.transform.localScale = Vector3.one * 2;
		Object.Destroy(p.gameObject);
		Engine.Frame();
		Engine.Reset();
		PersistantTransform q = Eff.Add<PersistantTransform>();
		q.uniqueID = 7; q.preferencePrefix = "Fx"; q.propertiesToMakePersistant = PersistantTransform.PropertiesEnumeration.positionAndScale;
		Engine.Frame();
		Eff.Near(new Vector3(1, 2, 3), q.transform.position);
		Eff.Near(Vector3.one * 2, q.transform.localScale);
	}
}
