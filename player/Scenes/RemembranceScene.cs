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
		Common.Btn<Button>("New Game", "StartNewGameDialog", null, 1, 3);
		Common.Dialogs(ui);
		Transform newGame = ui.newGameDialog.transform;
		ui.challengeText = Common.Text("Challenge", "", newGame);
		Common.Btn<Button>("Harder", "NewGameDifficultyIncrease", newGame, 5);
		Common.Btn<Button>("Easier", "NewGameDifficultyDecrease", newGame, 5);
		Character((CharacterManager)m.GetComponent(typeof(CharacterManager)));

		g.MismatchesTextObject = Common.Text("Mismatches");
		g.GameTimeTextObject = Common.Text("Time");
		g.lunaFly = Common.Fly(Common.Obj("Luna"), Vector3.zero, new Vector3(0, 20, 0), false);
		g.moonRise = Common.Fly(Common.Obj("Moon"), Vector3.zero, new Vector3(0, -20, 0), false);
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
		GameObject poof = Common.Prefab(Common.Obj("Poof", null, typeof(ParticleRenderer)));
		Common.Add<DestroyAfterDelay>(poof).delay = 1;
		g.bigSparkleEffect = g.correctEffect = poof;
		FireworksShooter fireworks = Common.Add<FireworksShooter>(Common.Obj("Fireworks"));
		Common.Obj("Gun", fireworks.transform);
		fireworks.prefabs = new GameObject[] { poof };
		fireworks.delayBetweenBurst = new Range(0.5f, 1); fireworks.amountPerBurst = new Range(1, 3);
		fireworks.whistleSound = Common.Clip();
		g.fireworksGuns = fireworks.gameObject;
		g.cardPrefabs = new RemembranceCard[18];
		for (int i = 0; i < 18; i++)
		{
			GameObject card = Common.Obj("Card " + i, null, typeof(BoxCollider), typeof(CardName));
			g.cardPrefabs[i] = Common.Add<RemembranceCard>(card);
			g.cardPrefabs[i].cardNumber = i;
			Common.Prefab(card);
		}
	}

	// The host's animations with Remembrance's messages. Its NewGame starts InitiateNewGame itself. The
	// card flips come once a Hard deal (36 cards) and the camera zoom are over; showAllCrumb lasts 2 s.
	static void Character(CharacterManager c)
	{
		c.character = Common.Add<Animation>(Common.Obj("Character"));
		string[] plain = { "Welcome Late", "Welcome Morning", "Welcome Afternoon", "Welcome Evening", "Good Move", "Bad Move" };
		c.containers = new CharacterManager.Container[plain.Length + 2];
		for (int i = 0; i < plain.Length; i++) c.containers[i] = NovaSweeperScene.Box(plain[i], 2);
		c.containers[plain.Length] = NovaSweeperScene.Box("New Game", 6, "ActivateCloud", 0, "DeactivateCloud", 2.4f, "FlipCards", 3.4f, "FlipCards", 5.4f, "DoneFlipCards", 5.7f);
		c.containers[plain.Length + 1] = NovaSweeperScene.Box("Win", 3, "MoonFlare", 0.5f);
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
