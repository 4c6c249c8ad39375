using UnityEngine;

// The Echo scene: game and UI managers, the four note buttons (labels show their position, in
// brackets while lit), the banner and skill texts, the mini-game kinds, the new-game effect,
// fireworks, a night light and the host's Echo animations.
public static class EchoScene
{
	public static void Build()
	{
		GameObject m = Common.Scene("Echo");
		EchoManager g = Common.Add<EchoManager>(m);
		EchoUIManager ui = Common.Add<EchoUIManager>(m);
		Common.Dialogs(ui);
		Common.Character(new string[] { "Hint", "Good Move", "Reverse", "Break", "End Break", "Instruction", "Start", "New Harder Clump", "Screw Up",
			"Finale", "End Game - Good", "End Game - Indifferent", "End Game - Bad" }, Common.Group("New Game", 2, "InitiateNewGame", 0, "DoneNewGame", 2));
		g.wizFly = Common.Flier("Wiz", 10);
		g.congratulationsText = Common.Congrats(Common.Text("Congratulations"), 0.6f);
		g.skillTextObject = Common.Text("Skill");
		g.buttons = new EchoButton[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject b = Common.Obj("Note " + (i + 1), null, typeof(MeshRenderer), typeof(AudioSource));
			b.transform.position = new Vector3(i % 2 * 2 - 1, 1 - i / 2 * 2, 0);
			b.audio.clip = Common.Clip(0.3f);
			g.buttons[i] = Common.Add<EchoButton>(b);
			g.buttons[i].index = i;
			g.buttons[i].label = Common.Add<TextMesh>(Common.Obj("Note " + (i + 1) + " Label", b.transform));
		}
		Common.Stage(g);
		// Difficulty is 10 + Skill (20 for a new player): polynomials from the highest power down.
		g.gameType0 = Kind(P(0.05f, 2), P(0.05f, 1), P(0), P(0));
		g.gameType1 = Kind(P(0.05f, 2), P(0.05f, 1), P(0.02f, 1), P(0));
		g.gameType2 = Kind(P(0.05f, 2), P(0.05f, 1), P(0), P(0.02f, 1));
		g.gameType3 = Kind(P(0.05f, 1), P(0.05f, 2), P(0.02f, 1), P(0.02f, 1));
		g.finaleGameplay = Kind(P(1), P(100), P(0), P(0));
		g.roundTypeScoreWeights = new EchoManager.RoundTypeScoreWeights();
		g.debug = new EchoManager.EchoDebug();
		g.debug.skillOverride = new EchoManager.EchoDebug.Skill();
		g.debug.gameTypeOverride = new EchoManager.EchoDebug.GameType();
	}

	static PolynomialEquation P(params float[] coefficients)
	{
		PolynomialEquation p = new PolynomialEquation();
		p.coefficients = coefficients;
		return p;
	}

	// One note added a round; the delay between notes shortens as the difficulty rises.
	static EchoManager.GameDescription Kind(PolynomialEquation start, PolynomialEquation add, PolynomialEquation mixEms, PolynomialEquation reversals)
	{
		EchoManager.GameDescription d = new EchoManager.GameDescription();
		d.startingNotesFormula = start; d.notesToAddFormula = add; d.rateOfAdditionFormula = P(1);
		d.mixEmsFormula = mixEms; d.reversalsFormula = reversals; d.sequenceDelayFormula = P(-0.002f, 0.6f);
		return d;
	}
}
