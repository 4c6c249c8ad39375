/*
 * Builds the Reaction scene and a text view of its board. Build wires the game and UI managers,
 * then makes the piece prefabs ReactionLevelManager lays out, and tags each prefab with a
 * BoardPiece symbol. BoardRows sits on the board prefab. It redraws eight row texts from the
 * pieces under the Ball Sack every frame and renames those pieces by cell. BoardPiece.OnDestroy
 * asks it to redraw without the dying piece, so a burst or grown ball leaves the rows at once.
 */
using UnityEngine;

// The Reaction scene: game and UI managers, the course dialog, the board with its sacks and borders,
// and the piece prefabs the courses' layouts are made of.
public static class ReactionScene
{
	public static void Build()
	{
		// Passing true also creates LevelManager with its "Level" text.
		GameObject m = Common.Scene("Reaction", true);
		ReactionManager g = Common.Add<ReactionManager>(m);
		ReactionUIManager ui = Common.Add<ReactionUIManager>(m);
		Common.Btn<Button>("Scores", "ScoresButtonPressed", null, 1, 3, 5);
		g.retryLevelButton = Common.Btn<TextButton>("Retry Level", "RetryLevelPressed", null, 3);
		// Passing a message turns the end-of-game dialog's left button into "Scores", sending
		// EndDialogScores.
		Common.Dialogs(ui, "EndDialogScores");
		Transform newGame = ui.newGameDialog.transform;
		ui.courseStats = Common.Text("Course Stats", "", newGame);
		ui.courseDescription = Common.Text("Course Description", "", newGame);
		Common.Btn<Button>("Next Course", "NewGameNextCoursePressed", newGame, 5);
		Common.Btn<Button>("Previous Course", "NewGamePreviousCoursePressed", newGame, 5);
		CharacterManager.Container intro = Common.Group("Level Intro", 2);	// a clip per level animationName
		// This replaces the single clip Group made; the container keeps its name and its empty
		// message list.
		intro.clips = new AnimationClip[] { Common.Anim("Wave", 2), Common.Anim("Nod", 2), Common.Anim("Point", 2), Common.Anim("Think", 2), Common.Anim("Cheer", 2) };
		Common.Character(new string[] { "Excellent Move", "Good Move", "Indifferent Move", "Bad Move", "Horrible Move" },
			Common.Group("New Game", 3, "InitiateNewGame", 0, "DoneNewGame", 2), Common.Group("Win", 3, "SunFlare", 0.5f), intro);

		g.totalShotsTextObject = Common.Text("Total Shots");
		g.shotsTextObject = Common.Text("Shots");
		g.parTextObject = Common.Text("Par");
		g.titleMusic = Common.Clip(60); g.gameMusic = Common.Clip(60);
		g.retryCrumb = Common.Crumb(); g.floatInCrumb = Common.Crumb(); g.floatAwayCrumb = Common.Crumb(); g.sunFlareCrumb = Common.Crumb();
		g.sunFly = Common.Flier("Sun", 20);
		g.congratsObject = Common.Congrats(Common.Add<GUITexture>(Common.Obj("Congratulations"))).gameObject;
		GameObject poof = Common.Effect("Poof");
		g.fireworksGuns = Common.Fireworks(poof);
		g.asteroidLightningEmitter = Common.Toggled(Common.Obj("Lightning", null, typeof(LightningEmitter)));
		g.asteroidLightningTarget = Common.Obj("Lightning Target").transform;
		g.gameAsteroid = Common.Obj("Game Asteroid").transform;
		g.fullAsteroid = Common.Obj("Full Asteroid").transform;
		g.boardDiscardHalfPrefab = Common.Prefab(Common.Obj("Board Discard Half")).transform;
		g.boardPrefab = Board();

		ReactionLevelManager levels = Common.Add<ReactionLevelManager>(Common.Obj("ReactionLevelManager"));
		Rigidbody drop = Drop(poof);
		// The balls are built largest first because each takes the next larger one: small's larger
		// is medium, medium's is large, and large's is null.
		ReactionBall large = Ball("Large Ball", null, drop, poof), medium = Ball("Medium Ball", large, drop, poof), small = Ball("Small Ball", medium, drop, poof);
		g.ballPrefabs = new ReactionBall[] { small, medium, large };
		levels.smallBall = small.gameObject; levels.mediumBall = medium.gameObject; levels.largeBall = large.gameObject;
		levels.emptyCell = Common.Prefab(Common.Obj("Empty"));
		levels.arrowUp = Arrow("Arrow Up", Vector3.up); levels.arrowDown = Arrow("Arrow Down", Vector3.down);
		levels.arrowLeft = Arrow("Arrow Left", Vector3.left); levels.arrowRight = Arrow("Arrow Right", Vector3.right);
		levels.mirror = Piece<ReactionMirror>("Mirror").gameObject;
		levels.diagonalMirrorUpFacesRight = Piece<ReactionDiagonalMirror>("Diagonal Mirror Up Right").gameObject;
		ReactionDiagonalMirror left = Piece<ReactionDiagonalMirror>("Diagonal Mirror Up Left");
		// The "Up Right" mirror keeps the default mirrorType of ReactionDiagonalMirror; only this
		// one sets UpFacesLeft.
		left.mirrorType = ReactionDiagonalMirror.MirrorType.UpFacesLeft;
		levels.diagonalMirrorUpFacesLeft = left.gameObject;
		levels.wormholeA = Wormhole("Wormhole A", 1, drop); levels.wormholeB = Wormhole("Wormhole B", 2, drop);
		ReactionAntiParticle anti = Piece<ReactionAntiParticle>("Anti-Particle");
		anti.explosionEffect = poof.transform;
		Common.Toggled(anti.gameObject);
		levels.antiParticle = anti.gameObject;
		ReactionExploderParticle exploder = Piece<ReactionExploderParticle>("Exploder");
		exploder.drop = drop; exploder.explosionEffect = (ParticleRenderer)poof.GetComponent(typeof(ParticleRenderer));
		Common.Toggled(exploder.gameObject);
		levels.exploder = exploder.gameObject;
		// The pieces and the symbol string line up by index, 15 each. Index 5 (mirror) gets '#', 7
		// (up-left mirror) gets '\', 10 (anti-particle) gets 'x', 11 (exploder) gets '*', and 12
		// to 14 get S, M and L.
		GameObject[] pieces = { levels.emptyCell, levels.arrowUp, levels.arrowDown, levels.arrowLeft, levels.arrowRight, levels.mirror,
			levels.diagonalMirrorUpFacesRight, levels.diagonalMirrorUpFacesLeft, levels.wormholeA, levels.wormholeB, levels.antiParticle, levels.exploder, small.gameObject, medium.gameObject, large.gameObject };
		for (int i = 0; i < pieces.Length; i++)
			Common.Add<BoardPiece>(Common.Prefab(pieces[i])).symbol = ".^v<>#/\\ABx*SML"[i];
	}

	// The board: 8x8 cells 0.44 apart from the Ball Sack's origin, centred on the board, with the
	// Drop Sack, four Border triggers just outside the cells, and the texts "Row 0" to "Row 7".
	static BoardMover Board()
	{
		BoardMover b = Common.Board();
		GameObject balls = Common.Obj("Ball Sack", b.transform), drops = Common.Obj("Drop Sack", b.transform);
		balls.tag = "Ball Sack"; drops.tag = "Drop Sack";
		BoardRows rows = Common.Add<BoardRows>(b.gameObject);
		// BoardRows reads only the direct children of this transform.
		rows.sack = balls.transform;
		// The rows array already has eight slots from its field initializer; the texts are
		// children of the board, so they go with the prefab.
		for (int r = 0; r < 8; r++) rows.rows[r] = Common.Text("Row " + r, "", b.transform);
		// Cells sit 0.44 apart, so columns 0 to 7 span 7 × 0.44 = 3.08. Starting at -1.54 puts
		// them at -1.54 to 1.54, centred on the board.
		balls.transform.localPosition = new Vector3(-1.54f, 1.54f, 0);
		// Each entry is x, y, width, height: bars at y = ±2.2 and x = ±2.2, 5 long and 0.2 thick,
		// just beyond the outermost cells at ±1.54.
		float[][] borders = { new float[] { 0, 2.2f, 5, 0.2f }, new float[] { 0, -2.2f, 5, 0.2f }, new float[] { 2.2f, 0, 0.2f, 5 }, new float[] { -2.2f, 0, 0.2f, 5 } };
		foreach (float[] f in borders)
		{
			GameObject border = Common.Obj("Border", b.transform, typeof(Border));
			border.transform.localPosition = new Vector3(f[0], f[1], 0);
			BoxCollider box = Common.Add<BoxCollider>(border);
			box.size = new Vector3(f[2], f[3], 1); box.isTrigger = true;
		}
		// The board becomes a prefab only after the sacks, row texts and borders are added, so
		// they are part of it.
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
		// The returned Rigidbody is the one handed to every ball, both wormholes and the exploder.
		Common.Prefab(go);
		return go.rigidbody;
	}

	/// <summary>
	/// Every piece gets a trigger sphere of radius 0.2. Set adds a sound clip only where the type
	/// has a soundEffect field and does nothing otherwise.
	/// </summary>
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

// The board's rows as texts, one symbol a cell (. S M L ^ v < > # / \ A B x *); names each piece in the
// Ball Sack "<kind> <row> <col>" (0-based), so the player can click any ball, e.g. "Medium Ball 3 4".
public class BoardRows : MonoBehaviour
{
	public Transform sack;
	public GUIText[] rows = new GUIText[8];

	/// <summary>
	/// The rows are redrawn every frame after the Update calls, so they show where the pieces ended
	/// that frame.
	/// </summary>
	void LateUpdate() { Show(null); }

	// gone: a piece being destroyed, left out.
	public void Show(Transform gone)
	{
		// All 64 cells start as '.', so a cell without a BoardPiece child reads as empty.
		char[] cells = new string('.', 64).ToCharArray();
		foreach (Transform t in sack)
		{
			BoardPiece p = t.GetComponent<BoardPiece>();
			if (p == null || t == gone) continue;
			// Row comes from -y and column from x, both in steps of 0.44, rounded. A piece at
			// local (1.32, -0.88) is row 2, column 3, cell 2 × 8 + 3 = 19, and is renamed e.g.
			// "Medium Ball 2 3".
			int r = Mathf.RoundToInt(-t.localPosition.y / 0.44f), c = Mathf.RoundToInt(t.localPosition.x / 0.44f);
			t.name = p.kind + " " + r + " " + c;
			// If two pieces round to the same cell, the later child's symbol overwrites the
			// earlier one.
			cells[r * 8 + c] = p.symbol;
		}
		// Row r's text is the eight characters starting at index r × 8.
		for (int r = 0; r < 8; r++) rows[r].text = new string(cells, r * 8, 8);
	}
}

// A piece of the board: its kind (the prefab's name) and its symbol in the rows. A burst or grown ball
// leaves its row at once, not a frame later.
public class BoardPiece : MonoBehaviour
{
	public char symbol;
	public string kind;

	/// <summary>
	/// A clone named "Small Ball(Clone)" gets the kind "Small Ball", matching its prefab's name.
	/// </summary>
	void Awake() { kind = name.Replace("(Clone)", ""); }

	void OnDestroy()
	{
		// Only a piece whose parent's parent holds BoardRows redraws, as a child of the Ball Sack
		// on the board does. It passes itself, so Show leaves it out while it is still a child.
		BoardRows b = transform.parent && transform.parent.parent ? transform.parent.parent.GetComponent<BoardRows>() : null;
		if (b) b.Show(transform);
	}
}
