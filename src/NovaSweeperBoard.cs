using UnityEngine;
using System.Collections;

/// <summary>
/// The board of one nova sweeper game: a grid of cells hiding supernovas, sized by the manager's
/// difficulty. It comes into the scene with the magic sparkle and is dropped into the fallout by
/// the manager's ClearBoard, through the InterpolatedMovement on its object.
/// </summary>
public class NovaSweeperBoard : MonoBehaviour {
	/// <value>
	/// The distance between two neighbouring cells.
	/// </value>
	public float cellSpacing = 1.0f;
	
	/// <value>
	/// The nova shown on a cell when its supernova is revealed.
	/// </value>
	public GameObject novaPrefab;
	
	/// <value>
	/// The grid size and the number of supernovas hidden in it.
	/// </value>
	public int rows, columns, novaCount;
	
	/// <value>
	/// Where the supernovas are, by [row, column].
	/// </value>
	public bool[,] novas;
	
	/// <value>
	/// The state of each cell: 0 covered, 1 flagged, 2 unsure, 3 revealed.
	/// </value>
	public int[,] marks;
	
	/// <value>
	/// The private count of revealed safe cells.
	/// </value>
	private int revealed;
	
	/// <value>
	/// The text shown on each cell.
	/// </value>
	private TextMesh[,] texts;
	
	/// <summary>
	/// The clickable part of one cell, named "Cell row column".
	/// </summary>
	public class Cell : MonoBehaviour {
		public NovaSweeperBoard board;
		public int row, column;
		
		private void OnMouseUp()
		{
			board.Click(row, column);
		}
	}
	
	/// <summary>
	/// Lays out the grid for the chosen difficulty, hides the supernovas and hands itself to the manager.
	/// </summary>
	private void Awake()
	{
		NovaSweeperManager manager = NovaSweeperManager.instance;
		manager.board = this;
		switch(manager.difficulty)
		{
			case NovaSweeperManager.Difficulty.Satellite:
				rows = columns = 9;
				novaCount = 10;
				break;
			case NovaSweeperManager.Difficulty.Moon:
				rows = columns = 14;
				novaCount = 35;
				break;
			default:
				rows = columns = 20;
				novaCount = 85;
				break;
		}
		novas = new bool[rows, columns];
		marks = new int[rows, columns];
		texts = new TextMesh[rows, columns];
		for(int placed = 0; placed < novaCount; )
		{
			int r = Random.Range(0, rows), c = Random.Range(0, columns);
			if(!novas[r, c])
			{
				novas[r, c] = true;
				placed++;
			}
		}
		for(int r = 0; r < rows; r++)
		{
			for(int c = 0; c < columns; c++)
			{
				GameObject go = new GameObject("Cell " + r + " " + c);
				go.transform.parent = transform;
				go.transform.localPosition = new Vector3((c - (columns - 1) / 2.0f) * cellSpacing, ((rows - 1) / 2.0f - r) * cellSpacing, 0);
				go.AddComponent(typeof(BoxCollider));
				texts[r, c] = (TextMesh) go.AddComponent(typeof(TextMesh));
				Cell cell = (Cell) go.AddComponent(typeof(Cell));
				cell.board = this;
				cell.row = r;
				cell.column = c;
			}
		}
		manager.Supernovas = novaCount;
	}
	
	/// <summary>
	/// A click on a cell while playing: reveals it, or flags it or marks it unsure (a second click
	/// takes the mark off) when the flag or unsure cursor is on.
	/// </summary>
	public void Click(int r, int c)
	{
		NovaSweeperManager manager = NovaSweeperManager.instance;
		if(StateManager.instance.State != States.Playing || marks[r, c] == 3)
		{
			return;
		}
		manager.TotalClicks++;
		if(manager.FlagCursorOn || manager.UnsureCursorOn)
		{
			int mark = manager.FlagCursorOn ? 1 : 2;
			if(marks[r, c] == 1 || mark == 1)
			{
				manager.Supernovas += marks[r, c] == 1 ? 1 : -1;
			}
			marks[r, c] = marks[r, c] == mark ? 0 : mark;
			texts[r, c].text = marks[r, c] == 1 ? "F" : marks[r, c] == 2 ? "?" : "";
		}
		else if(marks[r, c] != 1 && novas[r, c])
		{
			// Every supernova shows before the manager reads the percentage and drops the board.
			for(int i = 0; i < rows; i++)
			{
				for(int j = 0; j < columns; j++)
				{
					if(novas[i, j])
					{
						texts[i, j].text = "*";
						((GameObject) Instantiate(novaPrefab, texts[i, j].transform.position, Quaternion.identity)).transform.parent = transform;
					}
				}
			}
			manager.SendMessage("Lose");
		}
		else if(marks[r, c] != 1)
		{
			Reveal(r, c);
			if(revealed == rows * columns - novaCount)
			{
				manager.SendMessage("Win");
			}
		}
	}
	
	/// <summary>
	/// Reveals a safe cell with its count of neighbouring supernovas; a cell with none opens its
	/// neighbours too. Flagged cells stay covered.
	/// </summary>
	private void Reveal(int r, int c)
	{
		if(r < 0 || c < 0 || r >= rows || c >= columns || marks[r, c] == 1 || marks[r, c] == 3)
		{
			return;
		}
		marks[r, c] = 3;
		revealed++;
		int count = 0;
		for(int i = r - 1; i <= r + 1; i++)
		{
			for(int j = c - 1; j <= c + 1; j++)
			{
				if(i >= 0 && j >= 0 && i < rows && j < columns && novas[i, j])
				{
					count++;
				}
			}
		}
		texts[r, c].text = count.ToString();
		for(int i = r - 1; i <= r + 1 && count == 0; i++)
		{
			for(int j = c - 1; j <= c + 1; j++)
			{
				Reveal(i, j);
			}
		}
	}
	
	/// <summary>
	/// The share of safe cells revealed, 0 to 1.
	/// </summary>
	public float PercentageRevealed()
	{
		return (float) revealed / (rows * columns - novaCount);
	}
}
