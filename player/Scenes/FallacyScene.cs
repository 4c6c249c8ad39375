/*
 * Builds the Fallacy scene on top of Common's shared scene. Common.Scene creates the managers
 * object and the singletons, and the game and UI managers are added to it. The quiz controls are
 * parented under the new-game dialog that Common.Dialogs creates, so they come after that call.
 * The encyclopedia widgets are counted from FallacyData's Fallacies. Common.Stage fills the shared
 * effect fields last.
 */
using UnityEngine;

// The Fallacy scene: game and UI managers, FallacyData, the quiz choice in the new-game dialog,
// the question and the four choice buttons, the whale of the silly round, one encyclopedia
// widget a fallacy, the new-game effect, fireworks and the host's Fallacy animations.
public static class FallacyScene
{
	public static void Build()
	{
		GameObject m = Common.Scene("Fallacy");
		FallacyManager g = Common.Add<FallacyManager>(m);
		FallacyUIManager ui = Common.Add<FallacyUIManager>(m);
		FallacyData data = Common.Add<FallacyData>(Common.Obj("FallacyData"));
		Common.Dialogs(ui);
		// ui.newGameDialog is only assigned inside Common.Dialogs, so the quiz texts and buttons
		// can be parented to it only after that call.
		Transform newGame = ui.newGameDialog.transform;
		ui.acedQuizzes = Common.Text("Quizzes Aced", "", newGame);
		ui.quizSelectionText = Common.Text("Quiz", "", newGame);
		Common.Btn<Button>("Next Quiz", "NewGameNextQuizPressed", newGame, 5);
		Common.Btn<Button>("Previous Quiz", "NewGamePreviousQuizPressed", newGame, 5);
		// Besides these six plain containers, Character adds the four welcomes. The "New Game"
		// group sends InitiateNewGame at 0 s and DoneNewGame at 2 s of its 2 s clip.
		Common.Character(new string[] { "Start", "Good Move", "Bad Move", "End Game - Good", "End Game - Indifferent", "End Game - Bad" },
			Common.Group("New Game", 2, "InitiateNewGame", 0, "DoneNewGame", 2));
		g.wizFly = Common.Flier("Wiz", 10);
		g.congratulationsText = Common.Congrats(Common.Text("Congratulations"), 0.6f);
		g.questionTextObject = Common.Text("Question Number");
		g.questionDisplay = Common.Add<TextMeshTyper>(Common.Obj("Question", null, typeof(TextMesh)));
		g.buttons = new TextMeshTyper[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject b = Common.Obj("Choice " + (i + 1), null, typeof(TextMesh), typeof(BoxCollider));
			g.buttons[i] = Common.Add<TextMeshTyper>(b);
			FallacyButton f = Common.Add<FallacyButton>(b);
			// answerNumber is the 0-based index matching the slot in g.buttons.
			f.answerNumber = i;
			f.emitter = Common.Add<ParticleEmitter>(Common.Obj("Sparks", b.transform));
		}
		g.whaleThing = Common.Add<AudioSource>(Common.Obj("Whale"));
		g.whaleThing.clip = Common.Clip(2);
		// With startIn false the whale begins at its out position (20, 0, 5), away from (0, 0, 5).
		Common.Fly(g.whaleThing.gameObject, new Vector3(0, 0, 5), new Vector3(20, 0, 5), false);
		GameObject overlay = Common.Obj("Encyclopedia Overlay", null, typeof(GUITexture), typeof(AudioSource));
		GUITextureFader fader = Common.Add<GUITextureFader>(overlay);
		fader.speed = 0.2f; fader.opaqueColor = Color.white;
		GUITextTyper title = Common.Add<GUITextTyper>(Common.Text("Encyclopedia Title").gameObject);
		GUITextTyper body = Common.Add<GUITextTyper>(Common.Text("Encyclopedia Body").gameObject);
		// Both texts start disabled, so Player.Changes prints neither until one is enabled.
		title.guiText.enabled = body.guiText.enabled = false;
		for (int i = 0; i < data.Fallacies.Length; i++)
		{
			// All widgets share one overlay fader and one title and body typer; only fallacyNumber
			// differs.
			EncyclopediaWidget w = Common.Add<EncyclopediaWidget>(Common.Obj("Encyclopedia " + (i + 1), null, typeof(GUITexture)));
			w.overlay = fader; w.title = title; w.body = body; w.fallacyNumber = i;
			w.clips = new AudioClip[] { Common.Clip(0.5f), Common.Clip(0.5f) };
		}
		Common.Stage(g);
	}
}
