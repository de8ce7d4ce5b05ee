using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>Test helper: finds the fewest slides that make a story map's path lead the rabbit
/// from the start to the goal (through the item's chip when asked), never taking the chip on the
/// start cell where the rabbit stands, and writes them as host commands.</summary>
public static class Solver
{
	// exit side for each entered side L, T, R, B (-1: the chip turns the rabbit back), per CHIPTYPE
	public static readonly int[][] Exit =
	{
		new[] { -1, 3, -1, 1 }, new[] { 2, -1, 0, -1 }, new[] { 1, 0, -1, -1 }, new[] { -1, 2, 1, -1 },
		new[] { -1, -1, 3, 2 }, new[] { 3, -1, -1, 0 }, new[] { 2, 3, 0, 1 }, new[] { 1, 0, 3, 2 },
		new[] { 3, 2, 1, 0 }, new[] { -1, -1, -1, -1 },
	};

	public static MAPDATA Stage(int stage) =>
		JsonUtility.FromJson<SAVEDATA>(File.ReadAllText(Path.Combine(Engine.DataPath, "Resources", "map", "data1.json"))).maps[stage - 1];

	/// <summary>The chip indices the rabbit crosses to the goal, or null when it does not get there.</summary>
	static List<int> Walk(MAPDATA m, int[] board)
	{
		int n = m.mapSize, x = 0, y = m.evStart.y, enter = 0;
		var path = new List<int>();
		for (int step = 0; step <= 2 * n * n; step++)
		{
			int chip = board[y * n + x], type = m.mapData[chip];
			if (type == (int)CHIPTYPE.BLANK || Exit[type][enter] < 0) return null;
			path.Add(chip);
			int exit = Exit[type][enter];
			x += exit == 2 ? 1 : exit == 0 ? -1 : 0;
			y += exit == 3 ? 1 : exit == 1 ? -1 : 0;
			enter = (exit + 2) % 4;
			if (x < 0 || y < 0 || x >= n || y >= n) return x == n && y == m.evGoal.y ? path : null;
		}
		return null;
	}

	public static List<int> Moves(MAPDATA m, bool throughItem) =>
		Moves(m, throughItem ? m.eventData.ToList().FindIndex(e => e.type != 0) : -1);

	/// <summary>Each move as the cell that slides into the gap; item is a chip index the path must cross, or -1.</summary>
	public static List<int> Moves(MAPDATA m, int item)
	{
		int n = m.mapSize, start = m.evStart.y * n;
		string Key(int[] b) => string.Join(",", b.Select(c => c == item ? 99 : m.mapData[c]));
		var first = m.mapDataShuffle.ToArray();
		var from = new Dictionary<string, (int[] prev, int cell)> { [Key(first)] = (null, -1) };
		var queue = new Queue<int[]>(new[] { first });
		while (queue.Count > 0)
		{
			var b = queue.Dequeue();
			var path = Walk(m, b);
			if (path != null && (item < 0 || path.Contains(item)))
			{
				var moves = new List<int>();
				for (var k = b; from[Key(k)].prev != null; k = from[Key(k)].prev) moves.Insert(0, from[Key(k)].cell);
				return moves;
			}
			int gap = System.Array.FindIndex(b, c => m.mapData[c] == (int)CHIPTYPE.BLANK);
			foreach (int cell in new[] { gap - n, gap + n, gap % n > 0 ? gap - 1 : -1, gap % n < n - 1 ? gap + 1 : -1 })
			{
				if (cell < 0 || cell >= n * n || cell == start) continue;
				var next = (int[])b.Clone();
				(next[cell], next[gap]) = (next[gap], next[cell]);
				if (from.TryAdd(Key(next), (b, cell))) queue.Enqueue(next);
			}
		}
		return null;
	}

	/// <summary>Host commands that press each chip and move onto the gap, in screen pixels.</summary>
	public static string Commands(MAPDATA m, List<int> moves)
	{
		int n = m.mapSize;
		float upp = (n == 3 ? 745.5f : 908.8f) / 100f / Screen.height;
		string At(int cell) => FormattableStringAt(320 + (-(n - 1) * 0.48f + 0.96f * (cell % n)) / upp, 568 + ((n - 1) * 0.48f - 0.96f * (cell / n)) / upp);
		var sb = new StringBuilder();
		var board = m.mapDataShuffle.ToArray();
		foreach (int cell in moves)
		{
			int gap = System.Array.FindIndex(board, c => m.mapData[c] == (int)CHIPTYPE.BLANK);
			sb.Append($"down {At(cell)}\nwait 2\nmove {At(gap)}\nwait 2\nup\nwait 10\n");
			(board[cell], board[gap]) = (board[gap], board[cell]);
		}
		return sb.ToString();
	}

	static string FormattableStringAt(float x, float y) => ((int)x) + " " + ((int)y);
}

public static class Endless
{
	/// <summary>The board the running endless game shows now, from GameMain's own list.</summary>
	public static MAPDATA Board()
	{
		var gm = Object.FindObjectOfType(typeof(GameMain));
		var list = (List<int>)Private.Get(gm, "EndlessMapIndexList");
		return ((List<MAPDATA>)Private.Get(gm, "MapDataEndless"))[list[(int)Private.Get(gm, "endlessMapIndexCount")]];
	}

	/// <summary>Slides for the current board, through the chip that carries an animal when there is one.</summary>
	public static string Solve(bool throughAnimal)
	{
		var m = Board();
		int chip = -1;
		var animal = Object.FindObjectsOfType(typeof(Animal)).Cast<Animal>().FirstOrDefault();
		if (throughAnimal && animal != null)
		{
			var c = animal.transform.parent.GetComponent<Chip>();
			chip = m.mapDataShuffle[c.y * m.mapSize + c.x];
		}
		return Solver.Commands(m, Solver.Moves(m, chip));
	}
}
