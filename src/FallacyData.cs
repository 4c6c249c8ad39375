/*
 * Holds the Fallacy game's text: an intro, the fallacies each keyed by a short word, the quizzes
 * and the silly questions. Every answer points to a fallacy key, and FindDisplayName turns a key
 * into the name that a button shows. Choices that are not keys pass through unchanged. The single
 * instance is set in OnEnable and cleared in OnDisable; between those, instance finds one in the
 * scene on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class FallacyData : MonoBehaviour
{
	static FallacyData s_Instance;
	public static FallacyData instance
	{
		get
		{
			// Unity's object test also counts a destroyed instance as missing, so a fresh search
			// then runs.
			if( !s_Instance ) {
				s_Instance = FindObjectOfType( typeof( FallacyData ) ) as FallacyData;
				if( !s_Instance  ) {
					// This only logs, so instance returns null when no FallacyData is found.
					Debug.Log( "Error: There needs to be exactly one FallacyData in the scene." );
				}
			}
			return s_Instance;
		}
	}
	
	public class Fallacy
	{
		public string Key, Name, Description;
		public Fallacy(string key, string name, string description) { Key = key; Name = name; Description = description; }
	}
	
	public class QuestionData
	{
		public string Question, Answer;
		public string[] WrongChoices;
		public QuestionData(string question, string answer, params string[] wrongChoices) { Question = question; Answer = answer; WrongChoices = wrongChoices; }
		
		// The answer and the three wrong choices in a random order, for the four buttons.
		public string[] RandomSetOfChoices
		{
			get
			{
				// A new list on every read, so WrongChoices is left as it is and each read places
				// the answer anew.
				List<string> choices = new List<string>(WrongChoices);
				// Random.Range with ints excludes its maximum, so with three wrong choices the
				// answer lands at index 0 to 3, giving four possible places.
				choices.Insert(Random.Range(0, choices.Count + 1), Answer);
				return choices.ToArray();
			}
		}
	}
	
	public class Quiz
	{
		public string Title;
		public QuestionData[] Questions;
		public Quiz(string title, params QuestionData[] questions) { Title = title; Questions = questions; }
	}
	
	// Choices name a fallacy by its key; anything else is shown as it is written.
	public string FindDisplayName(string choice)
	{
		// A linear search in which the first matching key wins; for example, "straw" gives "Straw
		// Man".
		foreach (Fallacy fallacy in Fallacies)
			if (fallacy.Key == choice)
				return fallacy.Name;
		// Text that matches no key, such as "A Wet Sock", is shown as written.
		return choice;
	}
	
	public string IntroText = "Welcome!\nEach question is a short argument with a flaw in it.\nPick the fallacy it makes from the four answers.\nWhile you play, point at the book to read about each fallacy.";
	
	/// <summary>
	/// Questions refer to these keys, and each key here is distinct, so FindDisplayName has one
	/// name per key.
	/// </summary>
	public Fallacy[] Fallacies = {
		new Fallacy("attack", "Personal Attack", "Attacking the person who makes a claim instead of the claim itself."),
		new Fallacy("straw", "Straw Man", "Arguing against a weaker, twisted version of what the other side said."),
		new Fallacy("slope", "Slippery Slope", "Claiming that one small step must lead to a chain of bad results, without showing why."),
		new Fallacy("either", "False Choice", "Offering only two options when there are more."),
		new Fallacy("authority", "Appeal to Authority", "Taking a claim as true because someone important said it, not because of evidence."),
		new Fallacy("circle", "Circular Reasoning", "Using the conclusion as one of the reasons for it."),
		new Fallacy("hasty", "Hasty Generalization", "Drawing a rule about many from a few cases."),
		new Fallacy("herring", "Red Herring", "Bringing up something else to lead attention away from the question."),
		new Fallacy("crowd", "Bandwagon", "Taking a claim as true because many people believe it."),
		new Fallacy("after", "False Cause", "Deciding that one thing caused another just because it came first."),
	};
	
	/// <summary>
	/// Each question lists its answer first and then its wrong choices; in these quizzes every one
	/// of them is a fallacy key.
	/// </summary>
	public Quiz[] Quizzes = {
		new Quiz("The Basics",
			new QuestionData("You can't trust his view on taxes; he never even finished school.", "attack", "straw", "crowd", "circle"),
			new QuestionData("Either we ban all cars or the city will choke on smoke.", "either", "slope", "hasty", "after"),
			new QuestionData("Everyone at work uses this phone, so it must be the best one.", "crowd", "authority", "attack", "herring"),
			new QuestionData("I wore my lucky socks and we won, so the socks won the game.", "after", "circle", "either", "straw")),
		new Quiz("Tricky Talk",
			new QuestionData("She wants fewer sweets at school? So she wants children to never have any fun.", "straw", "attack", "slope", "crowd"),
			new QuestionData("If we let students pick one song, soon they will run the whole school.", "slope", "either", "herring", "hasty"),
			new QuestionData("The book is true because the book says it never lies.", "circle", "authority", "after", "straw"),
			new QuestionData("Two of my neighbours' dogs bit someone, so all dogs bite.", "hasty", "crowd", "circle", "either"),
			new QuestionData("Why worry about the budget when the weather has been so lovely?", "herring", "after", "attack", "slope")),
	};
	
	/// <summary>
	/// Here only the answer is a key, and the wrong choices are plain text that FindDisplayName
	/// leaves untouched.
	/// </summary>
	public QuestionData[] Sillies = {
		new QuestionData("Which fallacy smells of the sea?", "herring", "A Blue Whale", "A Wet Sock", "Seaweed Soup"),
		new QuestionData("What do you call a scarecrow that argues?", "straw", "A Haystack", "Farmer Joe", "A Corn Dog"),
		new QuestionData("Which of these goes downhill fastest?", "slope", "A Snail", "A Sleepy Cat", "A Brick Wall"),
	};
	
	void OnDisable() {
		// Once cleared, the next read of instance searches the scene again.
		s_Instance = null;
	}
	
	void OnEnable() {
		// The last FallacyData to be enabled becomes the instance.
		s_Instance = this;
	}
}
