using UnityEngine;

/// <summary>
/// The board on the board prefab. It makes one GUIText per cell, named "Cell row col", which the
/// player clicks to select. While playing, a digit typed enters it in the selected cell (0, space
/// or backspace clears it), and a digit pressed with shift toggles that pencil mark when marks are
/// not automatic. A cell shows its digit ("5!" when wrong and errors are shown), its marks as
/// "(137)", or "."; the selected cell is shown as "[5]" and, with guides on, the cells of its row,
/// column and box as ":5:". The options are kept in PlayerPrefs under the game's name.
/// </summary>
public class SudokuBoardDisplay : MonoBehaviour
{
	// Set while a board exists.
	public static SudokuBoardDisplay instance;

	public SudokuBoard board;
	public GUIText timeObject;

	private GUIText[] cells;
	private int selected = -1;
	private float time;
	private bool won;

	//--------------------------------------------------------------------------------
	// Options
	//--------------------------------------------------------------------------------

	public static bool AllowHints
	{
		get { return GameNameManager.GetInt("AllowHints", 1) == 1; }
		set { GameNameManager.SetInt("AllowHints", value ? 1 : 0); }
	}

	public static bool ShowErrors
	{
		get { return GameNameManager.GetInt("ShowErrors", 1) == 1; }
		set { GameNameManager.SetInt("ShowErrors", value ? 1 : 0); }
	}

	public static bool AutoMark
	{
		get { return GameNameManager.GetInt("AutoMark", 1) == 1; }
		set { GameNameManager.SetInt("AutoMark", value ? 1 : 0); }
	}

	public static bool HighlightGuides
	{
		get { return GameNameManager.GetInt("HighlightGuides", 0) == 1; }
		set { GameNameManager.SetInt("HighlightGuides", value ? 1 : 0); }
	}

	// The challenge percentage of the difficulty and assists chosen, 1 for Easy with all assists.
	public static int TotalDifficulty
	{
		get { return GameNameManager.GetInt("TotalDifficulty", 1); }
		set { GameNameManager.SetInt("TotalDifficulty", value); }
	}

	public static SudokuBoard.Difficulty Difficulty
	{
		get { return (SudokuBoard.Difficulty)GameNameManager.GetInt("Difficulty", 0); }
		set { GameNameManager.SetInt("Difficulty", (int)value); }
	}

	public static string FormatTime(float time)
	{
		return GUIBase.FormatTime(time);
	}

	public Vector3 WorldPositionOfCell(int row, int col)
	{
		return cells[row * 9 + col].transform.position;
	}

	/// <summary>
	/// Keeps the board and clock for the next start; a solved board is not offered again.
	/// </summary>
	public void Save()
	{
		if (board.Solved)
			return;
		GameNameManager.SetString("SavedBoard", board.Save());
		GameNameManager.SetFloat("SavedTime", time);
		PlayerPrefs.SetInt("SudokuSavedAvailable", 1);
	}

	//--------------------------------------------------------------------------------
	// Private Member Functions
	//--------------------------------------------------------------------------------

	private void Awake()
	{
		instance = this;
		cells = new GUIText[81];
		for (int i = 0; i < 81; i++)
		{
			GameObject cell = new GameObject("Cell " + i / 9 + " " + i % 9);
			cell.transform.parent = transform;
			cell.transform.localPosition = new Vector3(i % 9 - 4, 4 - i / 9, 0);
			cells[i] = cell.AddComponent(typeof(GUIText)) as GUIText;
		}

		// A continued game comes back as it was saved; otherwise a new puzzle is made.
		if (SudokuManager.instance.continueGame && PlayerPrefs.GetInt("SudokuSavedAvailable", 0) == 1)
		{
			board = new SudokuBoard(GameNameManager.GetString("SavedBoard", ""));
			time = GameNameManager.GetFloat("SavedTime", 0);
		}
		else
			board = new SudokuBoard(Difficulty);
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	private void Update()
	{
		if (StateManager.instance.State == States.Playing && !won)
		{
			time += Time.deltaTime;
			if (Input.GetMouseButtonDown(0))
			{
				GUIElement hit = (Camera.main.GetComponent(typeof(GUILayer)) as GUILayer).HitTest(Input.mousePosition);
				int i = System.Array.IndexOf(cells, hit);
				if (i >= 0)
					selected = i;
			}
			if (selected >= 0)
			{
				foreach (char c in Input.inputString)
					if ((c >= '0' && c <= '9') || c == ' ' || c == '\b')
						board.Enter(selected / 9, selected % 9, c == ' ' || c == '\b' ? 0 : c - '0');
				for (int d = 1; d <= 9; d++)
					if (!AutoMark && Input.GetKeyDown(d.ToString()) && (Input.GetKey("left shift") || Input.GetKey("right shift")))
						board.ToggleMark(selected / 9, selected % 9, d);
			}
			if (board.Solved)
				Win();
		}

		timeObject.text = FormatTime(time);
		bool autoMark = AutoMark;
		bool showErrors = ShowErrors;
		bool guides = HighlightGuides && selected >= 0;
		int sr = selected / 9, sc = selected % 9;
		for (int i = 0; i < 81; i++)
		{
			int r = i / 9, c = i % 9, v = board.values[i];
			int marks = autoMark ? board.AutoMarks(r, c) : board.marks[i];
			string text = v != 0 ? v + (showErrors && board.IsError(r, c) ? "!" : "") : marks != 0 ? "(" : ".";
			for (int d = 1; v == 0 && d <= 9; d++)
				if ((marks & (1 << (d - 1))) != 0)
					text += d;
			if (v == 0 && marks != 0)
				text += ")";
			if (i == selected)
				text = "[" + text + "]";
			else if (guides && (r == sr || c == sc || (r / 3 == sr / 3 && c / 3 == sc / 3)))
				text = ":" + text + ":";
			cells[i].text = text;
		}
	}

	/// <summary>
	/// Writes what the end dialog reads, adds the score and brain usage, then sets State to Won
	/// for SudokuManager.
	/// </summary>
	private void Win()
	{
		won = true;
		selected = -1;
		int score = (int)SudokuManager.TimeToScore(time, TotalDifficulty / 100f);
		float brainBonus = Mathf.Clamp(Mathf.Pow(score / 1000000f, 0.8f), 0.1f, 2);
		PlayerPrefs.SetFloat("SudokuLastTime", time);
		PlayerPrefs.SetInt("SudokuLastDifficulty", TotalDifficulty);
		PlayerPrefs.SetFloat("SudokuLastBrainUsage", brainBonus);
		HighscoreManager.instance.AddScore(score);
		BrainManager.instance.BrainUsage += brainBonus;
		StateManager.instance.State = States.Won;
	}
}
