using UnityEngine;

// The Reaction scene: game and UI managers, the course dialog, the board with its sacks and borders,
// and the piece prefabs the courses' layouts are made of.
public static class ReactionScene
{
	public static void Build()
	{
		GameObject m = Common.Scene("Reaction", true);
		ReactionManager g = Common.Add<ReactionManager>(m);
		ReactionUIManager ui = Common.Add<ReactionUIManager>(m);
		Common.Btn<Button>("New Game", "StartNewGameDialog", null, 1, 3);
		Common.Btn<Button>("Scores", "ScoresButtonPressed", null, 1, 3, 5);
		g.retryLevelButton = Common.Btn<TextButton>("Retry Level", "RetryLevelPressed", null, 3);
		Common.Dialogs(ui);
		Transform newGame = ui.newGameDialog.transform;
		ui.courseStats = Common.Text("Course Stats", "", newGame);
		ui.courseDescription = Common.Text("Course Description", "", newGame);
		Common.Btn<Button>("Next Course", "NewGameNextCoursePressed", newGame, 5);
		Common.Btn<Button>("Previous Course", "NewGamePreviousCoursePressed", newGame, 5);
		Button scores = (Button)Engine.Find("End Game Dialog/Cancel").GetComponent(typeof(Button));
		scores.name = "Scores";
		scores.message = "EndDialogScores";
		Character((CharacterManager)m.GetComponent(typeof(CharacterManager)));

		g.totalShotsTextObject = Common.Text("Total Shots");
		g.shotsTextObject = Common.Text("Shots");
		g.parTextObject = Common.Text("Par");
		g.titleMusic = Common.Clip(60); g.gameMusic = Common.Clip(60);
		g.retryCrumb = Common.Crumb(); g.floatInCrumb = Common.Crumb(); g.floatAwayCrumb = Common.Crumb(); g.sunFlareCrumb = Common.Crumb();
		g.sunFly = Common.Fly(Common.Obj("Sun"), Vector3.zero, new Vector3(0, 20, 0), false);
		g.congratsObject = Common.Obj("Congratulations", null, typeof(GUITexture));
		Common.Fly(g.congratsObject, new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, 2, 0), false);
		g.congratsObject.active = false;
		GameObject poof = Common.Prefab(Common.Obj("Poof", null, typeof(ParticleRenderer)));
		Common.Add<DestroyAfterDelay>(poof).delay = 1;
		FireworksShooter fireworks = Common.Add<FireworksShooter>(Common.Obj("Fireworks"));
		Common.Obj("Gun", fireworks.transform);
		fireworks.prefabs = new GameObject[] { poof };
		fireworks.delayBetweenBurst = new Range(0.5f, 1); fireworks.amountPerBurst = new Range(1, 3);
		fireworks.whistleSound = Common.Clip();
		g.fireworksGuns = fireworks.gameObject;
		g.asteroidLightningEmitter = Common.Obj("Lightning", null, typeof(LightningEmitter));
		Toggled(g.asteroidLightningEmitter.transform);
		g.asteroidLightningTarget = Common.Obj("Lightning Target").transform;
		g.gameAsteroid = Common.Obj("Game Asteroid").transform;
		g.fullAsteroid = Common.Obj("Full Asteroid").transform;
		g.boardDiscardHalfPrefab = Common.Prefab(Common.Obj("Board Discard Half")).transform;
		g.boardPrefab = Board();

		ReactionLevelManager levels = Common.Add<ReactionLevelManager>(Common.Obj("ReactionLevelManager"));
		Rigidbody drop = Drop(poof);
		ReactionBall large = Ball("Large Ball", null, drop, poof), medium = Ball("Medium Ball", large, drop, poof), small = Ball("Small Ball", medium, drop, poof);
		g.ballPrefabs = new ReactionBall[] { small, medium, large };
		levels.smallBall = small.gameObject; levels.mediumBall = medium.gameObject; levels.largeBall = large.gameObject;
		levels.emptyCell = Common.Prefab(Common.Obj("Empty"));
		levels.arrowUp = Arrow("Arrow Up", Vector3.up); levels.arrowDown = Arrow("Arrow Down", Vector3.down);
		levels.arrowLeft = Arrow("Arrow Left", Vector3.left); levels.arrowRight = Arrow("Arrow Right", Vector3.right);
		levels.mirror = Piece<ReactionMirror>("Mirror").gameObject;
		levels.diagonalMirrorUpFacesRight = Piece<ReactionDiagonalMirror>("Diagonal Mirror Up Right").gameObject;
		ReactionDiagonalMirror left = Piece<ReactionDiagonalMirror>("Diagonal Mirror Up Left");
		left.mirrorType = ReactionDiagonalMirror.MirrorType.UpFacesLeft;
		levels.diagonalMirrorUpFacesLeft = left.gameObject;
		levels.wormholeA = Wormhole("Wormhole A", 1, drop); levels.wormholeB = Wormhole("Wormhole B", 2, drop);
		ReactionAntiParticle anti = Piece<ReactionAntiParticle>("Anti-Particle");
		anti.explosionEffect = poof.transform;
		Toggled(anti.transform);
		levels.antiParticle = anti.gameObject;
		ReactionExploderParticle exploder = Piece<ReactionExploderParticle>("Exploder");
		exploder.drop = drop; exploder.explosionEffect = (ParticleRenderer)poof.GetComponent(typeof(ParticleRenderer));
		Toggled(exploder.transform);
		levels.exploder = exploder.gameObject;
		foreach (GameObject p in new GameObject[] { levels.emptyCell, levels.arrowUp, levels.arrowDown, levels.arrowLeft, levels.arrowRight, levels.mirror,
			levels.diagonalMirrorUpFacesRight, levels.diagonalMirrorUpFacesLeft, levels.wormholeA, levels.wormholeB, levels.antiParticle, levels.exploder, small.gameObject, medium.gameObject, large.gameObject })
			Common.Prefab(p);
	}

	// The host's animations: Reaction's messages and a Level Intro clip per level animationName.
	static void Character(CharacterManager c)
	{
		c.character = Common.Add<Animation>(Common.Obj("Character"));
		string[] plain = { "Welcome Late", "Welcome Morning", "Welcome Afternoon", "Welcome Evening", "Excellent Move", "Good Move", "Indifferent Move", "Bad Move", "Horrible Move" };
		c.containers = new CharacterManager.Container[plain.Length + 3];
		for (int i = 0; i < plain.Length; i++) c.containers[i] = Box(plain[i], 2);
		c.containers[plain.Length] = Box("New Game", 3, "InitiateNewGame", 0, "DoneNewGame", 2);
		c.containers[plain.Length + 1] = Box("Win", 3, "SunFlare", 0.5f);
		c.containers[plain.Length + 2] = Box("Level Intro", 2);
		c.containers[plain.Length + 2].clips = new AnimationClip[] { Common.Anim("Wave", 2), Common.Anim("Nod", 2), Common.Anim("Point", 2), Common.Anim("Think", 2), Common.Anim("Cheer", 2) };
	}

	static CharacterManager.Container Box(string name, float length, params object[] messages)
	{
		CharacterManager.Container c = new CharacterManager.Container();
		c.name = name;
		c.clips = new AnimationClip[] { Common.Anim(name, length) };
		c.messages = new string[messages.Length / 2]; c.times = new float[messages.Length / 2];
		for (int i = 0; i < c.messages.Length; i++) { c.messages[i] = (string)messages[i * 2]; c.times[i] = System.Convert.ToSingle(messages[i * 2 + 1]); }
		return c;
	}

	// A child that answers the Toggle broadcast with its particle emitter.
	static void Toggled(Transform parent)
	{
		Common.Obj("Particles", parent, typeof(ParticleEmitter), typeof(EffectToggleActiveParticleReceiver));
	}

	// The board: 8x8 cells 0.44 apart from the Ball Sack's origin, centred on the board, with the
	// Drop Sack and four Border triggers just outside the cells.
	static BoardMover Board()
	{
		BoardMover b = Common.Add<BoardMover>(Common.Obj("Board"));
		b.delayToStart = 0; b.flyLength = 0.5f; b.goalRotation = Quaternion.identity;
		GameObject balls = Common.Obj("Ball Sack", b.transform), drops = Common.Obj("Drop Sack", b.transform);
		balls.tag = "Ball Sack"; drops.tag = "Drop Sack";
		balls.transform.localPosition = new Vector3(-1.54f, 1.54f, 0);
		float[][] borders = { new float[] { 0, 2.2f, 5, 0.2f }, new float[] { 0, -2.2f, 5, 0.2f }, new float[] { 2.2f, 0, 0.2f, 5 }, new float[] { -2.2f, 0, 0.2f, 5 } };
		foreach (float[] f in borders)
		{
			GameObject border = Common.Obj("Border", b.transform, typeof(Border));
			border.transform.localPosition = new Vector3(f[0], f[1], 0);
			BoxCollider box = Common.Add<BoxCollider>(border);
			box.size = new Vector3(f[2], f[3], 1); box.isTrigger = true;
		}
		Common.Prefab(b.gameObject);
		return b;
	}

	static Rigidbody Drop(GameObject poof)
	{
		GameObject go = Common.Obj("Drop", null, typeof(Rigidbody), typeof(SphereCollider));
		go.tag = "Drop";
		go.rigidbody.useGravity = false;
		((SphereCollider)go.collider).radius = 0.05f;
		Common.Add<Drop>(go).explosionEffect = poof;
		Common.Obj("Drop Center", go.transform, typeof(DropCenter));
		Common.Prefab(go);
		return go.rigidbody;
	}

	static T Piece<T>(string name) where T : MonoBehaviour
	{
		GameObject go = Common.Obj(name);
		SphereCollider c = Common.Add<SphereCollider>(go);
		c.radius = 0.2f; c.isTrigger = true;
		T p = Common.Add<T>(go);
		Common.Set(p, "soundEffect", Common.Clip(0.5f));
		return p;
	}

	static ReactionBall Ball(string name, ReactionBall larger, Rigidbody drop, GameObject poof)
	{
		ReactionBall b = Piece<ReactionBall>(name);
		b.largerBall = larger; b.drop = drop; b.explosionEffect = poof; b.dropspeed = 3;
		return b;
	}

	static GameObject Arrow(string name, Vector3 direction)
	{
		ReactionArrow a = Piece<ReactionArrow>(name);
		a.arrowDirection = direction;
		return a.gameObject;
	}

	static GameObject Wormhole(string name, int number, Rigidbody drop)
	{
		ReactionWormhole w = Piece<ReactionWormhole>(name);
		w.wormholeNumber = number; w.drop = drop;
		return w.gameObject;
	}
}
