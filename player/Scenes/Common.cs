using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The parts every game scene shares; the game builders call these while their scene is built.
public static class Common
{
	public static GameObject managers, camera;	// of the scene being built

	public static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }

	// Sets a field by name (any access) where the object has it; the UI managers share field names.
	public static bool Set(object o, string field, object value)
	{
		FieldInfo f = o.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (f != null) f.SetValue(o, value);
		return f != null;
	}

	public static GUIText Text(string name, string text = "", Transform parent = null)
	{
		GUIText t = Add<GUIText>(Obj(name, parent));
		t.text = text;
		return t;
	}

	// T: Button, ToggleButton (a GUITexture with textures named by state) or TextButton (a GUIText
	// labelled with the name, materials named by state). Sends message to the managers object.
	public static T Btn<T>(string name, string message, Transform parent, params int[] states) where T : Component
	{
		GameObject go = Obj(name, parent);
		T b = Add<T>(go);
		Button button = b as Button;
		if (button != null)
		{
			Add<GUITexture>(go);
			button.textures = Textures("");
			if (button is ToggleButton) ((ToggleButton)button).selectedTextures = Textures("selected ");
			button.messagee = managers; button.message = message; button.statesActiveIn = states;
		}
		TextButton text = b as TextButton;
		if (text != null)
		{
			Add<GUIText>(go).text = name;
			text.normalMaterial = Mat("normal"); text.hoverMaterial = Mat("hover");
			text.pressedMaterial = Mat("pressed"); text.disabledMaterial = Mat("disabled");
			text.messagee = managers; text.message = message; text.statesActiveIn = states;
		}
		return b;
	}

	static ButtonTextures Textures(string prefix)
	{
		ButtonTextures t = new ButtonTextures();
		t.normal = Tex(prefix + "normal"); t.hover = Tex(prefix + "hover");
		t.armed = Tex(prefix + "armed"); t.inactive = Tex(prefix + "inactive");
		return t;
	}

	// A dialog: its children are hidden when the scene build ends (Finish), DialogBoxHandler shows them.
	public static DialogBoxHandler Dialog(string name, Transform parent = null, params Component[] children)
	{
		DialogBoxHandler d = Add<DialogBoxHandler>(Obj(name, parent));
		foreach (Component c in children) c.transform.parent = d.transform;
		return d;
	}

	public static GameObject Prefab(GameObject go) { Engine.MakePrefab(go); return go; }
	public static AudioClip Clip(float length = 1) { return new AudioClip(length); }
	public static AudioCrumb Crumb(float length = 1) { AudioCrumb c = new AudioCrumb(); c.clip = Clip(length); return c; }
	static Texture2D Tex(string name) { Texture2D t = new Texture2D(4, 4); t.name = name; return t; }
	static Material Mat(string name) { Material m = new Material(); m.name = name; return m; }
	public static AnimationClip Anim(string name, float length = 1) { return new AnimationClip(name, length); }

	public static FlyInAndOut Fly(GameObject go, Vector3 inPosition, Vector3 outPosition, bool startIn)
	{
		FlyInAndOut f = Add<FlyInAndOut>(go);
		f.m_InPosition = inPosition; f.m_OutPosition = outPosition; f.m_StartWithInPosition = startIn;
		f.m_InRotation = f.m_OutRotation = Quaternion.identity;
		f.messageToBroadcastWhileUpdating = "";
		return f;
	}

	// An empty object that flies from the origin out to height y.
	public static FlyInAndOut Flier(string name, float y) { return Fly(Obj(name), Vector3.zero, new Vector3(0, y, 0), false); }

	// What a won game shows: hidden until then, it flies in from above to (0.5, y).
	public static T Congrats<T>(T c, float y = 0.5f) where T : Component
	{
		Fly(c.gameObject, new Vector3(0.5f, y, 0), new Vector3(0.5f, 2, 0), false);
		c.gameObject.active = false;
		return c;
	}

	// A particle effect prefab whose clones go after a second.
	public static GameObject Effect(string name)
	{
		GameObject go = Obj(name, null, typeof(ParticleRenderer));
		Add<DestroyAfterDelay>(go).delay = 1;
		return Prefab(go);
	}

	// The fireworks of a won game: a shooter with a "Gun" that fires bursts of the poof prefab.
	public static GameObject Fireworks(GameObject poof)
	{
		FireworksShooter f = Add<FireworksShooter>(Obj("Fireworks"));
		Obj("Gun", f.transform);
		f.prefabs = new GameObject[] { poof };
		f.delayBetweenBurst = new Range(0.5f, 1); f.amountPerBurst = new Range(1, 3);
		f.whistleSound = Clip();
		return f.gameObject;
	}

	// Gives go (a lightning emitter, an effect) a child that answers the Toggle broadcast.
	public static GameObject Toggled(GameObject go)
	{
		Obj("Particles", go.transform, typeof(ParticleEmitter), typeof(EffectToggleActiveParticleReceiver));
		return go;
	}

	// What the Echo and Fallacy managers share, set by field name: the new game effect with its overlay
	// and zap, the crowd's cheers and aws, the night sky and the fireworks.
	public static void Stage(MonoBehaviour g)
	{
		Set(g, "newGameEffect", Toggled(Obj("New Game Effect")));
		Set(g, "newGameEffectOverlay", Obj("New Game Overlay", null, typeof(GUITexture), typeof(GUITextureFader)));
		Set(g, "newGameZap", Crumb());
		Set(g, "crowdCheerClips", new AudioClip[] { Clip(), Clip() });
		Set(g, "crowdAwwClips", new AudioClip[] { Clip(), Clip() });
		Set(g, "nightObjects", new GameObject[] { Obj("Sky", null, typeof(Light), typeof(NightMaterialFader)) });
		Set(g, "fireworksContainer", Fireworks(Effect("Poof")));
	}

	// The board a game flies in at once, upright.
	public static BoardMover Board()
	{
		BoardMover b = Add<BoardMover>(Obj("Board"));
		b.delayToStart = 0; b.flyLength = 0.5f; b.goalRotation = Quaternion.identity;
		return b;
	}

	public static ZoomInOut Zoom(GameObject go, Vector3 inScale, Vector3 outScale, bool startIn)
	{
		ZoomInOut z = Add<ZoomInOut>(go);
		z.m_vecInScale = inScale; z.m_vecOutScale = outScale; z.m_StartWithInPosition = startIn;
		z.messageToBroadcastWhileUpdating = "";
		return z;
	}

	// An inactive object moved by InterpolatedMovement between markers "0" (off) and "1" (on).
	static InterpolatedMovement Mover(string name, Transform parent)
	{
		GameObject go = Obj(name, parent, typeof(GUITexture));
		InterpolatedMovement m = Add<InterpolatedMovement>(go);
		m.sourceTransform = Obj(name + " Markers", parent).transform;
		Obj("0", m.sourceTransform, typeof(MovementMarker)).transform.position = new Vector3(0.5f, -0.5f, 0);
		Obj("1", m.sourceTransform, typeof(MovementMarker)).transform.position = new Vector3(0.5f, 0.5f, 0);
		go.active = false;
		return m;
	}

	// The host character on the managers object: an Animation on "Character", a plain 2 s container
	// for each welcome and each of the plain group names, then the given groups (see Group).
	public static CharacterManager Character(string[] plain, params CharacterManager.Container[] groups)
	{
		CharacterManager c = (CharacterManager)managers.GetComponent(typeof(CharacterManager));
		c.character = Add<Animation>(Obj("Character"));
		List<CharacterManager.Container> all = new List<CharacterManager.Container>();
		foreach (string name in new string[] { "Welcome Late", "Welcome Morning", "Welcome Afternoon", "Welcome Evening" }) all.Add(Group(name, 2));
		foreach (string name in plain) all.Add(Group(name, 2));
		all.AddRange(groups);
		c.containers = all.ToArray();
		return c;
	}

	// A container with one clip of that length (named as the group) and messages: "Name", time, ...
	public static CharacterManager.Container Group(string name, float length, params object[] messagesAndTimes)
	{
		CharacterManager.Container c = new CharacterManager.Container();
		c.name = name;
		c.clips = new AnimationClip[] { Anim(name, length) };
		c.messages = new string[messagesAndTimes.Length / 2]; c.times = new float[messagesAndTimes.Length / 2];
		for (int i = 0; i < c.messages.Length; i++) { c.messages[i] = (string)messagesAndTimes[i * 2]; c.times[i] = Convert.ToSingle(messagesAndTimes[i * 2 + 1]); }
		return c;
	}

	// The shared scene: camera, managers object (GUIBase, CharacterManager, HelpManager), the
	// singletons, splash, code dialog and New Game button. The game builder adds its game and UI
	// managers to the returned managers object, then calls Dialogs(ui).
	public static GameObject Scene(string game, bool level = false)
	{
		camera = Obj("Main Camera", null, typeof(Camera), typeof(GUILayer), typeof(AudioListener));
		camera.tag = "MainCamera";
		Fly(camera, new Vector3(0, 0, -10), new Vector3(0, 0, -30), false);
		managers = Obj("Managers", null, typeof(CharacterManager), typeof(HelpManager));
		Add<GameNameManager>(Obj("GameNameManager")).gameName = game;
		Obj("StateManager", null, typeof(StateManager));
		AudioManager audio = Add<AudioManager>(Obj("AudioManager"));
		audio.speakers = new AudioSource[] { Speaker("Speaker 1"), Speaker("Speaker 2") };
		audio.mouseDownSound = Clip(0.1f); audio.mouseUpSound = Clip(0.1f);
		audio.dialogActivateCrumb = Crumb(0.3f); audio.dialogDeactivateCrumb = Crumb(0.3f);
		audio.titleMusicCrumb = Crumb(60); audio.gameMusicCrumb = Crumb(60);
		Add<ScoreManager>(Obj("ScoreManager")).scoreTextObject = Text("Score");
		Obj("HighscoreManager", null, typeof(HighscoreManager));
		BrainManager brain = Add<BrainManager>(Obj("BrainManager"));
		brain.brainDisplay = Text("Brain Usage");
		brain.increaseBrainUsageSound = Clip(); brain.decreaseBrainUsageSound = Clip();
		if (level) Add<LevelManager>(Obj("LevelManager")).levelTextObject = Text("Level");
		Obj("PauseManager", null, typeof(PauseManager));
		Obj("LiteManager", null, typeof(LiteManager));
		Obj("QualityManager", null, typeof(QualityManager));
		Splash(game);
		CodeDialog();
		Btn<Button>("New Game", "StartNewGameDialog", null, 1, 3);
		return managers;
	}

	static AudioSource Speaker(string name)
	{
		GameObject go = Obj(name, null, typeof(AudioSource));
		go.tag = "Music";
		return (AudioSource)go.GetComponent(typeof(AudioSource));
	}

	static void Splash(string game)
	{
		SplashManager s = Add<SplashManager>(Obj("SplashManager"));
		s.dralebexLogo = Mover("Logo 1", null);
		s.cysalixLogo = Mover("Logo 2", null);
		s.bigBangFlare = Mover("Flare", null);
		GameObject titles = Obj("Titles");
		s.titles = Fly(titles, Vector3.zero, new Vector3(0, 2, 0), true);
		GameObject big = Obj("Big Bang", titles.transform, typeof(GUITexture));
		Fly(big, new Vector3(0.5f, 0.6f, 0), new Vector3(0.5f, 2, 0), false);
		s.bigBang = Zoom(big, Vector3.one, Vector3.zero, false);
		s.brainGames = Fly(Obj("Brain Games", titles.transform, typeof(GUITexture)), new Vector3(0.5f, 0.8f, 0), new Vector3(0.5f, 2, 0), false);
		s.titleBack = Zoom(Obj("Title Back", titles.transform, typeof(GUITexture)), Vector3.one, Vector3.zero, false);
		s.titleCharacters = new Transform[game.Length];
		for (int i = 0; i < game.Length; i++)
		{
			GameObject c = Obj("Title " + game[i], titles.transform, typeof(GUITexture));
			Fly(c, new Vector3(0.1f + i * 0.07f, 0.4f, 0), new Vector3(0.1f + i * 0.07f, -1, 0), false);
			Zoom(c, Vector3.one, Vector3.zero, false);
			s.titleCharacters[i] = c.transform;
		}
	}

	// The trial code dialog of GUIBase. Its tokens are plain scene values: a trial length, key names
	// and texts. data is a plain filler string (Valid reads it by index).
	static void CodeDialog()
	{
		GUIBase g = Add<GUIBase>(managers);
		g.segments = new GUIText[5];
		for (int i = 0; i < 5; i++) g.segments[i] = Text("Segment " + (i + 1));
		g.text = new string[] { "", "", "", "", "" };
		g.yayCrumb = Crumb(); g.nayCrumb = Crumb();
		g.fireworks = Obj("Code Fireworks", null, typeof(AudioSource), typeof(EffectToggleActiveAudioReceiver));
		((AudioSource)g.fireworks.GetComponent(typeof(AudioSource))).clip = Clip(3);
		g.timeLeftText = Text("Time Left");
		g.title = Text("Code Title", "Enter your code");
		g.codeEnterButton = Btn<Button>("Enter", "GUIBaseCodePressed", null, -1);
		g.cancelButton = Btn<Button>("Cancel", "GUIBaseCancelPressed", null, 12);
		g.laterText = Text("Later", "Later", g.cancelButton.transform);
		Button visit = Btn<Button>("Visit", "VisitDralebexPressed", null, 12);
		g.codeDialog = Dialog("Code Dialog", null, g.codeEnterButton, g.cancelButton, visit, g.timeLeftText, g.title,
			g.segments[0], g.segments[1], g.segments[2], g.segments[3], g.segments[4]);
		g.data = "";
		while (g.data.Length < 160) g.data += "the quick brown fox jumps over the lazy dog ";
		g.token1 = "TrialTimeLeft"; g.token2 = "Countdown"; g.token3 = 1800; g.token4 = " left in the trial";
		g.token5 = "RegistrationCode"; g.token6 = "Thank you!"; g.token7 = "Registered";
		g.token8 = "Save"; g.token9 = "TrialState"; g.token10 = 1; g.token11 = 2;
		g.token12 = "Later"; g.token13 = "Quit";
	}

	// The dialogs and buttons the six UI managers share, wired by their common field names:
	// Exit/Options/Help buttons, Pause with pausedIndicator (Resume), exit, options, new game, end of
	// game and scores dialogs, the graph prefab. Returns nothing; reach them through ui's fields.
	// With scores (its message), the end of game dialog's Cancel is a "Scores" button.
	public static void Dialogs(MonoBehaviour ui, string scores = null)
	{
		Btn<Button>("Exit", "ExitButtonPressed", null, 1, 3);
		Btn<Button>("Options", "OptionsButtonPressed", null, 1, 3);
		Btn<Button>("Help", "HelpButtonPressed", null, 1, 3);
		if (ui.GetType().GetField("pausedIndicator") != null)
		{
			GameObject paused = Obj("Paused", null, typeof(AudioSource), typeof(PauseMusicHandler));
			((AudioSource)paused.GetComponent(typeof(AudioSource))).clip = Clip(60);
			Btn<Button>("Resume", "ResumeButtonPressed", paused.transform, 2);
			Btn<Button>("Pause", "PauseButtonPressed", null, 3);
			Set(ui, "pausedIndicator", paused);
		}
		Set(ui, "exitDialogBox", Dialog("Exit Dialog", null, Text("Exit Question", "Really quit?"),
			Btn<Button>("Cancel", "ExitDialogCancel", null, 4), Btn<Button>("Confirm", "ExitDialogConfirm", null, 4)));
		GUIText sound = Text("Sound Volume"), music = Text("Music Volume");
		ToggleButton full = Btn<ToggleButton>("Full Screen", "OptionsUseFullScreenPressed", null, 4);
		Set(ui, "soundVolumeText", sound); Set(ui, "musicVolumeText", music); Set(ui, "fullScreenCheckbox", full);
		Set(ui, "optionsDialogBox", Dialog("Options Dialog", null, sound, music, full,
			Btn<Button>("Music -", "OptionsMusicDecrease", null, 4), Btn<Button>("Music +", "OptionsMusicIncrease", null, 4),
			Btn<Button>("Sound -", "OptionsSoundDecrease", null, 4), Btn<Button>("Sound +", "OptionsSoundIncrease", null, 4),
			Btn<Button>("Cancel", "OptionsDialogCancel", null, 4), Btn<Button>("Confirm", "OptionsDialogConfirm", null, 4)));
		Button cancel = Btn<Button>("Cancel", "NewGameCancelPressed", null, 5);
		GUIText quitText = Text("Quit Label", "Quit", cancel.transform), cancelText = Text("Cancel Label", "Cancel", cancel.transform);
		Set(ui, "quitText", quitText.gameObject); Set(ui, "cancelText", cancelText.gameObject);
		DialogBoxHandler newGame = Dialog("New Game Dialog", null, cancel, Btn<Button>("Confirm", "NewGameConfirmPressed", null, 5));
		Set(ui, "newGameDialog", newGame);
		GUIText best = Text("Personal Best"), brain = Text("Brain Bonus"), stats = Text("Stats"), score = Text("Final Score"), title = Text("End Title");
		Button friend = Btn<Button>("Send To A Friend", "OptionsSendToFriendPressed", null, 6);
		Set(ui, "newPersonalBest", ui.GetType().GetField("newPersonalBest").FieldType == typeof(GameObject) ? (object)best.gameObject : best);
		Set(ui, "brainUsage", brain); Set(ui, "stats", stats); Set(ui, "finalScore", score); Set(ui, "title", title);
		Set(ui, "endGameSendToAFriend", friend.gameObject);
		Set(ui, "endGameDialog", Dialog("End Game Dialog", null, best, brain, stats, score, title, friend,
			scores == null ? Btn<Button>("Cancel", "EndDialogCancel", null, 6) : Btn<Button>("Scores", scores, null, 6),
			Btn<Button>("Confirm", "EndDialogConfirm", null, 6)));
		Transform graphs = Obj("Graph Container", newGame.transform).transform;
		if (ui.GetType().GetField("scoresDialog") != null)
			Set(ui, "scoresDialog", Dialog("Scores Dialog", null, graphs, Btn<Button>("Done", "ScoresDonePressed", null, 7),
				Btn<Button>("New Game", "ScoresNewGamePressed", null, 7)));
		Set(ui, "graphContainer", graphs);
		Set(ui, "graphPrefab", GraphPrefab().transform);
	}

	// Graph reads this game's scores as HighscoreManager writes them, and draws them from its own
	// camera's OnPostRender.
	static GameObject GraphPrefab()
	{
		GameObject go = Obj("Graph", null, typeof(GUITexture), typeof(Camera));
		Graph g = Add<Graph>(go);
		g.material = new Material();
		g.graphDisplay = (GUITexture)go.GetComponent(typeof(GUITexture));
		g.personalBestLine = Obj("Personal Best Line", go.transform).transform;
		g.vertexScale = Vector3.one;
		g.blankGraphAlert = Text("No Scores Yet", "No scores yet", go.transform).gameObject;
		return Prefab(go);
	}

	// Run by Scenes after each game builder: hides every dialog's children (DialogBoxHandler shows them).
	public static void Finish()
	{
		foreach (GameObject go in Engine.Objects())
			if (go.GetComponent(typeof(DialogBoxHandler)) != null)
				foreach (Transform child in go.transform) child.gameObject.SetActiveRecursively(false);
	}
}
