using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A 9x9 puzzle with exactly one solution, the player's entries and pencil marks, and a history
/// of snapshots for undo and redo. Cells are kept row by row: index = row * 9 + col. Marks hold
/// bit d-1 for digit d.
/// </summary>
public class SudokuBoard
{
	public enum Difficulty { Easy, Medium, Hard, Diabolical }

	public struct Point
	{
		public int row;
		public int col;

		public Point(int row, int col)
		{
			this.row = row;
			this.col = col;
		}
	}

	// Givens left for each difficulty; Diabolical takes away every given it can.
	private static readonly int[] s_Givens = { 38, 32, 29, 0 };

	public int[] given = new int[81];
	public int[] solution = new int[81];
	public int[] values = new int[81];
	public int[] marks = new int[81];

	// Snapshots of values and marks; step is the one the board shows.
	private ArrayList history = new ArrayList();
	private int step;

	/// <summary>
	/// Fills a random grid, then takes givens away in random order while the puzzle keeps one
	/// solution, down to the count for the difficulty.
	/// </summary>
	public SudokuBoard(Difficulty difficulty)
	{
		Solve(solution, 1, true);
		solution.CopyTo(given, 0);
		int[] order = new int[81];
		for (int i = 0; i < 81; i++)
			order[i] = i;
		for (int i = 80; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			int t = order[i]; order[i] = order[j]; order[j] = t;
		}
		int left = 81;
		foreach (int i in order)
		{
			if (left <= s_Givens[(int)difficulty])
				break;
			given[i] = 0;
			if (Solve((int[])given.Clone(), 2, false) == 1)
				left--;
			else
				given[i] = solution[i];
		}
		given.CopyTo(values, 0);
		history.Add(Snapshot());
	}

	/// <summary>
	/// A board from the text Save() wrote: givens, solution, values and marks.
	/// </summary>
	public SudokuBoard(string saved)
	{
		int[] all = Array.ConvertAll(saved.Split(' '), int.Parse);
		Array.Copy(all, 0, given, 0, 81);
		Array.Copy(all, 81, solution, 0, 81);
		Array.Copy(all, 162, values, 0, 81);
		Array.Copy(all, 243, marks, 0, 81);
		history.Add(Snapshot());
	}

	public string Save()
	{
		return string.Join(" ", Array.ConvertAll(Snapshot(given, solution), x => x.ToString())) + " " +
			string.Join(" ", Array.ConvertAll(Snapshot(), x => x.ToString()));
	}

	public bool Solved
	{
		get
		{
			for (int i = 0; i < 81; i++)
				if (values[i] != solution[i])
					return false;
			return true;
		}
	}

	public bool IsError(int row, int col)
	{
		int i = row * 9 + col;
		return values[i] != 0 && values[i] != solution[i];
	}

	/// <summary>
	/// The automatic marks: the digits that no entry in the cell's row, column or box rules out.
	/// </summary>
	public int AutoMarks(int row, int col)
	{
		return values[row * 9 + col] != 0 ? 0 : Candidates(values, row * 9 + col);
	}

	/// <summary>
	/// Enters digit (0 clears) in a cell that is not a given, as one history step.
	/// </summary>
	public void Enter(int row, int col, int digit)
	{
		int i = row * 9 + col;
		if (given[i] == 0 && values[i] != digit)
		{
			values[i] = digit;
			Record();
		}
	}

	public void ToggleMark(int row, int col, int digit)
	{
		int i = row * 9 + col;
		if (values[i] == 0)
		{
			marks[i] ^= 1 << (digit - 1);
			Record();
		}
	}

	public void EraseMarkers()
	{
		if (Array.Exists(marks, m => m != 0))
		{
			Array.Clear(marks, 0, 81);
			Record();
		}
	}

	/// <summary>
	/// The first wrong entry, else the empty cell with the fewest candidates; row -1 when the
	/// board is full and right.
	/// </summary>
	public Point GetNextHintLocation()
	{
		int best = -1;
		int bestCount = 10;
		for (int i = 0; i < 81; i++)
		{
			if (IsError(i / 9, i % 9))
				return new Point(i / 9, i % 9);
			int count = values[i] == 0 ? BitCount(Candidates(values, i)) : 10;
			if (count < bestCount)
			{
				best = i;
				bestCount = count;
			}
		}
		return best < 0 ? new Point(-1, -1) : new Point(best / 9, best % 9);
	}

	public void PerformHintAtLocation(Point pt)
	{
		Enter(pt.row, pt.col, solution[pt.row * 9 + pt.col]);
	}

	// Each returns the cells whose value or marks changed; empty when there is no step to go to.
	public ArrayList DoUndo()
	{
		return GoTo(Mathf.Max(step - 1, 0));
	}

	public ArrayList DoUndoAll()
	{
		return GoTo(0);
	}

	public ArrayList DoRedo()
	{
		return GoTo(Mathf.Min(step + 1, history.Count - 1));
	}

	public ArrayList DoRedoAll()
	{
		return GoTo(history.Count - 1);
	}

	private ArrayList GoTo(int target)
	{
		ArrayList changed = new ArrayList();
		int[] snapshot = (int[])history[target];
		for (int i = 0; i < 81; i++)
			if (values[i] != snapshot[i] || marks[i] != snapshot[81 + i])
				changed.Add(new Point(i / 9, i % 9));
		Array.Copy(snapshot, 0, values, 0, 81);
		Array.Copy(snapshot, 81, marks, 0, 81);
		step = target;
		return changed;
	}

	// A new step drops the steps that were undone.
	private void Record()
	{
		history.RemoveRange(step + 1, history.Count - step - 1);
		history.Add(Snapshot());
		step++;
	}

	private int[] Snapshot()
	{
		return Snapshot(values, marks);
	}

	private static int[] Snapshot(int[] a, int[] b)
	{
		int[] snapshot = new int[162];
		a.CopyTo(snapshot, 0);
		b.CopyTo(snapshot, 81);
		return snapshot;
	}

	private static int Candidates(int[] grid, int i)
	{
		int r = i / 9, c = i % 9, box = r / 3 * 27 + c / 3 * 3, used = 0;
		// 1 << d >> 1 is bit d-1, and 0 for an empty cell.
		for (int k = 0; k < 9; k++)
			used |= (1 << grid[r * 9 + k] >> 1) | (1 << grid[k * 9 + c] >> 1) | (1 << grid[box + k / 3 * 9 + k % 3] >> 1);
		return ~used & 511;
	}

	private static int BitCount(int m)
	{
		int n = 0;
		for (; m != 0; m &= m - 1)
			n++;
		return n;
	}

	/// <summary>
	/// Counts the solutions of grid, up to limit, filling the cell with the fewest candidates
	/// first; random starts the digits at a random one. When the count reaches limit the grid
	/// keeps the last solution found.
	/// </summary>
	private static int Solve(int[] grid, int limit, bool random)
	{
		int best = -1;
		int bestMask = 0;
		int bestCount = 10;
		for (int i = 0; i < 81 && bestCount > 0; i++)
		{
			if (grid[i] != 0)
				continue;
			int mask = Candidates(grid, i);
			int count = BitCount(mask);
			if (count < bestCount)
			{
				best = i;
				bestMask = mask;
				bestCount = count;
			}
		}
		if (best < 0)
			return 1;
		int found = 0;
		int start = random ? UnityEngine.Random.Range(0, 9) : 0;
		for (int k = 0; k < 9; k++)
		{
			int d = (start + k) % 9;
			if ((bestMask & (1 << d)) == 0)
				continue;
			grid[best] = d + 1;
			found += Solve(grid, limit - found, random);
			if (found >= limit)
				return found;
		}
		grid[best] = 0;
		return found;
	}
}
