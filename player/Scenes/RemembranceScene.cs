using UnityEngine;

// The Remembrance scene: game and UI managers, the difficulty buttons, the counters, Luna and the moon,
// the card cloud, 18 card prefabs (one per pair) dealt into the camera (the card sack), and the effects.
public static class RemembranceScene
{
	public static void Build()
	{
		GameObject m = Common.Scene("Remembrance");
		RemembranceManager g = Common.Add<RemembranceManager>(m);
		RemembranceUIManager ui = Common.Add<RemembranceUIManager>(m);
		Common.Dialogs(ui);
		Transform newGame = ui.newGameDialog.transform;
		ui.challengeText = Common.Text("Challenge", "", newGame);
		Common.Btn<Button>("Harder", "NewGameDifficultyIncrease", newGame, 5);
		Common.Btn<Button>("Easier", "NewGameDifficultyDecrease", newGame, 5);
		// The host: the manager's NewGame starts InitiateNewGame itself. The card flips come once a Hard
		// deal (36 cards) and the camera zoom are over; showAllCrumb lasts 2 s.
		Common.Character(new string[] { "Good Move", "Bad Move" }, Common.Group("New Game", 6, "ActivateCloud", 0, "DeactivateCloud", 2.4f,
			"FlipCards", 3.4f, "FlipCards", 5.4f, "DoneFlipCards", 5.7f), Common.Group("Win", 3, "MoonFlare", 0.5f));

		g.MismatchesTextObject = Common.Text("Mismatches");
		g.GameTimeTextObject = Common.Text("Time");
		g.lunaFly = Common.Flier("Luna", 20);
		g.moonRise = Common.Flier("Moon", -20);
		g.moonGlobe = Common.Add<ConstantRotation>(Common.Obj("Moon Globe", g.moonRise.transform));
		g.moonGlobe.rotVector = Vector3.up; g.moonGlobe.magnitude = 10;
		g.titleMusic = Common.Clip(60); g.gameMusic = Common.Clip(60);
		g.cardFlyCrumb = Common.Crumb(0.3f); g.boardClearCrumb = Common.Crumb(); g.matchCardCrumb = Common.Crumb();
		g.cloudActivateCrumb = Common.Crumb(); g.cardFlipUpCrumb = Common.Crumb(0.2f); g.cardFlipDownCrumb = Common.Crumb(0.2f);
		g.showAllCrumb = Common.Crumb(2);
		g.cardCloud = Common.Add<ParticleEmitter>(Common.Obj("Card Cloud"));
		g.cardCloud.emit = false;
		g.cardSack = Common.camera.transform;
		g.cardSpawnPoint = Common.Obj("Card Spawn Point").transform;
		g.bigSparkleEffect = g.correctEffect = Common.Effect("Poof");
		g.fireworksGuns = Common.Fireworks(g.correctEffect);
		g.cardPrefabs = new RemembranceCard[18];
		for (int i = 0; i < 18; i++)
		{
			GameObject card = Common.Obj("Card " + i, null, typeof(BoxCollider), typeof(CardName));
			g.cardPrefabs[i] = Common.Add<RemembranceCard>(card);
			g.cardPrefabs[i].cardNumber = i;
			Common.Prefab(card);
		}
	}
}

// Names a dealt card "Card <number>a" or, for the second of its pair, "Card <number>b", so the player can click either.
public class CardName : MonoBehaviour
{
	void Awake()
	{
		string n = name.Replace("(Clone)", "");
		name = GameObject.Find(n + "a") ? n + "b" : n + "a";
	}
}
