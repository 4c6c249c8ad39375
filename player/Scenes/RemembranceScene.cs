using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The Remembrance scene: game and UI managers, the difficulty buttons, the counters, Luna and the moon,
// the card cloud, 18 card prefabs (one per pair, each with a CardFace) dealt into the camera (the card sack),
// and the effects.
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
			GameObject card = Common.Obj("Card", null, typeof(BoxCollider), typeof(TextMesh), typeof(CardFace));
			g.cardPrefabs[i] = Common.Add<RemembranceCard>(card);
			g.cardPrefabs[i].cardNumber = i;
			Common.Prefab(card);
		}
	}
}

// A dealt card's name and face. Once the deal has given every card in the sack its slot (the FlyInAndOut
// it adds), the card is "Card <row> <column>", 0-based with row 0 at the top; its TextMesh shows the
// card's number while the card is face up and nothing while it is face down.
public class CardFace : MonoBehaviour
{
	static readonly FieldInfo faceUp = typeof(RemembranceCard).GetField("faceUp", BindingFlags.NonPublic | BindingFlags.Instance);
	bool named;

	void Update()
	{
		if (!named) named = Name();
		RemembranceCard card = GetComponent<RemembranceCard>();
		GetComponent<TextMesh>().text = (bool)faceUp.GetValue(card) ? card.cardNumber.ToString() : "";
	}

	// Row and column: how many rows of slots lie above this card's slot and how many columns to its left.
	bool Name()
	{
		FlyInAndOut mine = GetComponent<FlyInAndOut>();
		if (mine == null) return false;
		HashSet<int> above = new HashSet<int>(), left = new HashSet<int>();
		foreach (Transform t in transform.parent)
		{
			if (t.GetComponent<RemembranceCard>() == null) continue;
			if (t.GetComponent<FlyInAndOut>() == null) return false;
			Vector3 d = t.GetComponent<FlyInAndOut>().m_InPosition - mine.m_InPosition;
			if (d.y > 0.01f) above.Add(Mathf.RoundToInt(d.y * 100));
			if (d.x < -0.01f) left.Add(Mathf.RoundToInt(d.x * 100));
		}
		name = "Card " + above.Count + " " + left.Count;
		return true;
	}
}
