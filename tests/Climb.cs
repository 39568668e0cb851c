using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Tap schedules built from a stage's tables: the stage moves one column a beat, and a turn needs a
/// tap in the second half of the beat before it.
/// </summary>
public static class Climb
{
	/// From the start screen to a climb of the stage that has just been started by a tap.
	public static List<string> Start(int stage) =>
		new List<string> { "wait 5", "tap StartBtn", "tap SlctBtn" + stage, "tap PlayBtn", "wait 5", "tap TapPoint" };

	/// The taps that walk a path (the x of each row, from row 0) at the tempo, after the starting tap.
	public static List<string> Taps(IList<int> xs, int bpm)
	{
		var cmds = new List<string>();
		double beat = 60.0 / bpm;
		int frame = 1;
		for (int k = 1; k + 1 < xs.Count; k++)
			if (xs[k] - xs[k - 1] != xs[k + 1] - xs[k])
			{
				int at = (int)Math.Round((k - 0.25) * beat * 60);
				cmds.Add(Game.Wait((at - frame - 1) / 60.0));
				cmds.Add("tap TapPoint");
				frame = at + 1;
			}
		return cmds;
	}

	public static List<int> Column(int[,] table) => Enumerable.Range(0, table.GetLength(0)).Select(i => table[i, 0]).ToList();

	/// A path through the table's rows from (x, row) up to endRow, one column a row, ending where goal holds.
	public static List<int> Path(int[,] table, int x, int row, int endRow, Func<int, bool> goal)
	{
		if (row == endRow) return goal(x) ? new List<int> { x } : null;
		for (int i = 0; i < table.GetLength(0); i++)
			if (table[i, 1] == row + 2 && Math.Abs(table[i, 0] - x) == 1 && Path(table, table[i, 0], row + 2, endRow, goal) is List<int> rest)
			{
				rest.Insert(0, x);
				return rest;
			}
		return null;
	}
}
