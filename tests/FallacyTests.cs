/*
 * Plays the Fallacy game through its scene with Play commands and reads the managers' singletons
 * to know which answer is right. Begin reaches the new game dialog, steps to a quiz and confirms.
 * Question waits until the game awaits input, then matches the displayed text against every
 * question in FallacyData. Answer clicks a choice button by comparing its text with the answer's
 * display name. The last two tests check FallacyData directly: the shuffled choices and the name
 * lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Fallacy through its scene (quiz choice, questions, the silly round, the encyclopedia, the end)
// and FallacyData's rules.
public class FallacyTests
{
	static FallacyManager G { get { return FallacyManager.instance; } }
	static FallacyData D { get { return FallacyData.instance; } }

	/// <summary>
	/// next is the number of Next Quiz clicks, so Begin(1) picks the quiz at index 1.
	/// </summary>
	static void Begin(int next = 0)
	{
		Play.ToGame("Fallacy");
		for (int i = 0; i < next; i++) Play.Run("click Next Quiz");
		Play.Run("click New Game Dialog/Confirm");
	}

	// The question on show, awaiting an answer.
	static FallacyData.QuestionData Question()
	{
		// Fails the test if 3000 frames pass without AwaitingInput. List.Find returns null when
		// the shown text matches no question.
		Assert.True(Play.Until(() => G.AwaitingInput));
		return All().Find(q => q.Question == G.questionDisplay.Text);
	}

	// Every question: the sillies and each quiz's.
	static List<FallacyData.QuestionData> All()
	{
		List<FallacyData.QuestionData> all = new List<FallacyData.QuestionData>(D.Sillies);
		foreach (FallacyData.Quiz q in D.Quizzes) all.AddRange(q.Questions);
		return all;
	}

	/// <summary>
	/// Matches by reference against the Sillies array, so only those exact objects count as silly.
	/// </summary>
	static bool Silly(FallacyData.QuestionData q) { return System.Array.IndexOf(D.Sillies, q) >= 0; }

	// Clicks the right choice, or a wrong one.
	static void Answer(bool right)
	{
		// For a wrong answer this clicks the first button whose text differs from the answer's
		// display name. Button names are 1-based, so index 0 is "Choice 1".
		string answer = D.FindDisplayName(Question().Answer);
		for (int i = 0; i < 4; i++)
			if ((G.buttons[i].Text == answer) == right) { Play.Run("click Choice " + (i + 1)); return; }
	}

	[Fact]
	public void ChoosingAQuizWithNextAndPreviousAndTheAcedList()
	{
		Play.ToGame("Fallacy");
		// Fresh prefs show no aced quizzes. After FallacyQuiz1Aced is set, reopening the dialog
		// lists "2", the 1-based number of that 0-based key.
		Assert.Equal("Quizzes Aced: None Yet!", Play.Text("Quizzes Aced"));
		PlayerPrefs.SetInt("FallacyQuiz1Aced", 1);
		Play.Run("click New Game Dialog/Cancel\nclick New Game");
		Assert.Equal("#1: The Basics", Play.Text("Quiz"));
		Assert.Equal("Quizzes Aced: 2", Play.Text("Quizzes Aced"));
		// Next from #2 wraps to #1, and Previous from #1 wraps to #2.
		Play.Run("click Next Quiz");
		Assert.Equal("#2: Tricky Talk", Play.Text("Quiz"));
		Play.Run("click Next Quiz");
		Assert.Equal("#1: The Basics", Play.Text("Quiz"));
		Play.Run("click Previous Quiz");
		Assert.Equal("#2: Tricky Talk", Play.Text("Quiz"));
	}

	[Fact]
	public void StartingAQuizShowsItsFirstQuestionAndFourChoices()
	{
		Begin(1);
		FallacyData.QuestionData q = Question();
		Assert.Equal(States.Playing, Play.State);
		Assert.Equal(1, G.QuizSelection);
		Assert.Equal(1, PlayerPrefs.GetInt("FallacyQuizSelection"));
		Assert.Equal("Question: 1/6", Play.Text("Question Number"));
		// The first question must be either a silly one or quiz 1's first question.
		Assert.True(Silly(q) || q == D.Quizzes[1].Questions[0]);
		List<string> shown = new List<string>();
		foreach (TextMeshTyper b in G.buttons) shown.Add(b.Text);
		Assert.Contains(D.FindDisplayName(q.Answer), shown);
		foreach (string w in q.WrongChoices) Assert.Contains(D.FindDisplayName(w), shown);
	}

	[Fact]
	public void ARightAnswerAdds10000AndCheersAWrongOneDoesNot()
	{
		Begin();
		// A wrong answer must leave the score at 0 and play Bad Move. A right one adds 10000 and
		// is counted, except on a silly question, which scores nothing.
		Answer(false);
		Play.Run("wait 0.3");
		Assert.Equal(0, ScoreManager.instance.Score);
		Assert.Equal("Bad Move", CharacterManager.instance.character.clip.name);
		bool silly = Silly(Question());
		Answer(true);
		Play.Run("wait 0.3");
		Assert.Equal(silly ? 0 : 10000, ScoreManager.instance.Score);
		Assert.Equal(silly ? 0 : 1, G.CorrectAnswers);
		Assert.Equal("Good Move", CharacterManager.instance.character.clip.name);
	}

	[Fact]
	public void TheSillyRoundBringsTheWhaleAndScoresNothing()
	{
		Begin();
		while (!Silly(Question())) Answer(true);
		int score = ScoreManager.instance.Score;
		Assert.True(G.whaleThing.isPlaying);
		Answer(true);
		Play.Run("wait 4");
		Assert.Equal(score, ScoreManager.instance.Score);
		Assert.Equal(new Vector3(20, 0, 5), G.whaleThing.transform.position);
	}

	[Fact]
	public void TheEncyclopediaShowsOnHoverWhilePlaying()
	{
		Play.ToGame("Fallacy");
		// Hovering before a game shows nothing. Once a question is up, hovering Encyclopedia 3 for
		// 3 s must show entry index 2, and leaving must hide it.
		Play.Run("enter Encyclopedia 3\nwait 2");
		Assert.False(Play.Get<GUIText>("Encyclopedia Title").enabled);
		Play.Run("exit Encyclopedia 3\nclick New Game Dialog/Confirm");
		Question();
		Play.Run("enter Encyclopedia 3\nwait 3");
		Assert.True(Play.Get<GUIText>("Encyclopedia Title").enabled);
		Assert.Equal(D.Fallacies[2].Name, Play.Text("Encyclopedia Title"));
		Assert.Equal(D.Fallacies[2].Description, Play.Text("Encyclopedia Body"));
		Play.Run("exit Encyclopedia 3");
		Assert.False(Play.Get<GUIText>("Encyclopedia Body").enabled);
	}

	[Fact]
	public void TheEndOfAnAcedQuizShowsTheResultAndSavesIt()
	{
		Begin();
		// Only 4 of these five right answers count, so 4 × 10000 gives the 40,000 final score,
		// stored under quiz index 0.
		for (int i = 0; i < 5; i++) Answer(true);
		for (int s = 0; s < 15; s++) Play.Run("wait 1");	// the result shows for a few seconds
		Assert.Contains("4 answers correct. | Aced!", Play.output);
		Assert.True(Play.Open("End Game Dialog"));
		Assert.Equal("Quiz Number: 1\nCorrect: 4/4", Play.Text("Stats"));
		Assert.Equal("Brain Usage: +5.0%", Play.Text("Brain Bonus"));
		Assert.Equal("Final Score: 40,000", Play.Text("Final Score"));
		Assert.Equal("Aced!", Play.Text("Personal Best"));
		Assert.Equal(1, PlayerPrefs.GetInt("FallacyQuiz0Aced"));
		Assert.Equal(40000, PlayerPrefs.GetInt("FallacyScore0"));
		// Closing the dialogs must return the game to BetweenGames within a second.
		FallacyUIManager.instance.CloseDialogsForEndGame();
		Play.Run("wait 1");
		Assert.False(Play.Open("End Game Dialog"));
		Assert.Equal(States.BetweenGames, Play.State);
	}

	[Fact]
	public void ChoicesAreTheAnswerAndTheWrongOnesInRandomOrder()
	{
		FallacyData.QuestionData q = new FallacyData.QuestionData("?", "a", "b", "c", "d");
		HashSet<int> answerAt = new HashSet<int>();
		// Over 50 draws the answer must land in all four positions. Sorting each draw must always
		// give back the same four strings.
		for (int i = 0; i < 50; i++)
		{
			string[] c = q.RandomSetOfChoices;
			answerAt.Add(System.Array.IndexOf(c, "a"));
			System.Array.Sort(c);
			Assert.Equal(new[] { "a", "b", "c", "d" }, c);
		}
		Assert.Equal(4, answerAt.Count);
	}

	[Fact]
	public void EveryQuestionNamesFourDistinctChoicesAndQuizAnswersAreFallacies()
	{
		Play.ToGame("Fallacy");
		// FindDisplayName turns a key such as "attack" into its name and returns unknown text
		// unchanged. A non-silly choice that equals its own display name is therefore not a key,
		// and fails the check.
		Assert.Equal("Personal Attack", D.FindDisplayName("attack"));
		Assert.Equal("A Wet Sock", D.FindDisplayName("A Wet Sock"));
		Assert.True(D.Quizzes.Length >= 2 && D.Sillies.Length >= 1);
		foreach (FallacyData.QuestionData q in All())
		{
			Assert.Equal(4, new HashSet<string>(q.RandomSetOfChoices).Count);
			if (!Silly(q)) foreach (string c in q.RandomSetOfChoices) Assert.NotEqual(c, D.FindDisplayName(c));
		}
	}
}
