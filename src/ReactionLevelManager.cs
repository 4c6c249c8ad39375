/*
 * Builds the game's courses once, in Awake, from the text held in data. A header line starts a
 * course, and each level line after it turns the eight layout rows below it into an 8x8 grid of
 * prefab references. Other scripts reach the scene's instance through instance and read courses
 * and levels by zero-based index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReactionLevelManager : MonoBehaviour {
	private static ReactionLevelManager s_Instance;

	public static ReactionLevelManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				// Found on first use and cached; with none in the scene it logs and returns null.
				s_Instance = FindObjectOfType(typeof(ReactionLevelManager)) as ReactionLevelManager;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one ReactionLevelManager in the scene.");
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit ()
	{
		s_Instance = null;
	}

	public class Course
	{
		public string name;
		public string description;
		public float difficulty;
		public int coursePar;
		public List<Level> levels = new List<Level>();
		public int numberOfLevels { get { return levels.Count; } }
	}

	public class Level
	{
		public int par;
		public string animationName;
		/// <summary>
		/// Indexed [row, column], row 0 being the first layout line under the level header.
		/// </summary>
		public GameObject[,] pieces = new GameObject[8,8];
	}

	// The piece prefab for each cell character of the layouts, in the order of kindChars.
	public GameObject emptyCell, smallBall, mediumBall, largeBall, arrowUp, arrowDown, arrowLeft, arrowRight;
	public GameObject mirror, diagonalMirrorUpFacesRight, diagonalMirrorUpFacesLeft, wormholeA, wormholeB, antiParticle, exploder;
	const string kindChars = ".123^v<>#/\\ABx*";

	// "= name|description|difficulty in percent" starts a course; each level is "par animationName"
	// and eight rows of eight cells. The course par is the sum of its levels' pars.
	const string data = @"
= Starter Course|Click a ball to grow it: a full-size ball bursts into four drops that grow the balls they hit. Arrows and mirrors turn the drops.|75
3 Wave
........
.3....3.
........
........
........
........
.3....3.
........
4 Nod
........
.3..2...
........
........
.2..2...
........
........
........
4 Point
3...v...
........
........
..>.2..2
........
........
..^...2<
........
7 Think
..3...\.
........
..2...#.
........
..\..3./
........
.1..2...
........
= Far Side|Wormholes carry drops across the board, anti-particles swallow them and exploders split them three ways.|125
3 Wave
........
.3...A..
........
........
........
..A...2.
........
.2....3.
6 Think
2..x..3.
........
........
...*..2.
........
........
...2....
.x.2...x
7 Cheer
3..A..\.
........
.2.....2
..*.....
....x...
.#...2..
.A..B.v.
....^2.B
";

	private List<Course> courses;

	void Awake ()
	{
		// Listed in the same order as kindChars, so a character's index there picks its prefab:
		// '^' at index 4 gives arrowUp.
		GameObject[] kinds = { emptyCell, smallBall, mediumBall, largeBall, arrowUp, arrowDown, arrowLeft, arrowRight, mirror, diagonalMirrorUpFacesRight, diagonalMirrorUpFacesLeft, wormholeA, wormholeB, antiParticle, exploder };
		courses = new List<Course>();
		// Dropping carriage returns keeps a trailing '\r' out of animation names when the text has
		// Windows line ends.
		string[] lines = data.Replace("\r", "").Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] fields = lines[i].Split('|');
			// Only a course header has two '|' separators: "= Far Side|...|125" gives the name
			// "Far Side" once Substring(2) cuts "= ", and a difficulty of 1.25.
			if (fields.Length == 3)
			{
				Course course = new Course();
				course.name = fields[0].Substring(2);
				course.description = fields[1];
				course.difficulty = int.Parse(fields[2]) / 100f;
				courses.Add(course);
			}
			else if (lines[i].Length > 0)
			{
				// Any other non-empty line is a level header for the latest course: "7 Think"
				// gives par 7 and animation "Think", and the eight lines after it are the rows.
				Level level = new Level();
				Course course = courses[courses.Count - 1];
				level.par = int.Parse(lines[i].Split(' ')[0]);
				level.animationName = lines[i].Split(' ')[1];
				for (int row = 0; row < 8; row++)
					for (int col = 0; col < 8; col++)
						level.pieces[row,col] = kinds[kindChars.IndexOf(lines[i + 1 + row][col])];
				// Skips the eight rows just read; the loop's i++ then lands on the next header.
				i += 8;
				course.levels.Add(level);
				// For the Starter Course this sums 3 + 4 + 4 + 7 = 18.
				course.coursePar += level.par;
			}
		}
	}

	public int NumberOfCourses
	{
		get { return courses.Count; }
	}

	public Course GetCourse (int course)
	{
		return courses[course];
	}

	public int NumberOfLevelsInCourse (int course)
	{
		return courses[course].numberOfLevels;
	}

	public Level GetLevelOfCourse (int course, int level)
	{
		// A level past the course's end is null, which ReactionManager.LoadBoard reports.
		return level < courses[course].numberOfLevels ? courses[course].levels[level] : null;
	}
}
