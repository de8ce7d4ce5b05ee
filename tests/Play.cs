using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Drives the program from the boot scene the way a player does through the host, with
/// its own PlayerPrefs file.</summary>
public static class Play
{
	public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-test-prefs.json");
	public const string ToMenu = "wait 330\nclick eventClick\nwait 120\n";

	public static void FreshSave()
	{
		PlayerPrefs.FilePath = Prefs;
		File.Delete(Prefs);
	}

	/// <summary>Runs the commands and returns everything printed; Looks() splits it per look.</summary>
	public static string Run(string commands)
	{
		PlayerPrefs.FilePath = Prefs;
		return Run(commands, true);
	}

	/// <summary>Goes on with more commands in the running game (after Run), as the host would.</summary>
	public static string More(string commands) => Run(commands, false);

	static string Run(string commands, bool boot)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try { Host.Run(new StringReader(commands), output, boot); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>Opens story stage n (1-based) from the menu, turning the stage select's pages.</summary>
	public static string Stage(int n) =>
		ToMenu + "click eventLevel1\nwait 60\n" + string.Concat(Enumerable.Repeat("click eventArrowR\nwait 60\n", (n - 1) / 12)) +
		$"click eventSelButton{(n - 1) % 12:00}\nwait 60\n";

	/// <summary>Opens story stage n and slides its chips into a solved path during the countdown.</summary>
	public static string Solve(int n, bool throughItem = false)
	{
		var m = Solver.Stage(n);
		return Stage(n) + Solver.Commands(m, Solver.Moves(m, throughItem));
	}

	public static string[] Looks(string output) =>
		output.Split("> look\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
}

public static class Seed
{
	/// <summary>Save data as the game writes it: stage states (0 closed, 1 open, 2 cleared) and stars.</summary>
	public static void Save(string extra = "")
	{
		System.IO.File.WriteAllText(Play.Prefs, "{\"play\":\"save\",\"normal state0\":1" + extra + "}");
	}
}

/// <summary>Reads, writes and calls the game's private members, for the rule tests.</summary>
public static class Private
{
	const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
	public static object Get(object o, string f) => o.GetType().GetField(f, Any).GetValue(o);
	public static void Set(object o, string f, object v) => o.GetType().GetField(f, Any).SetValue(o, v);
	public static object Call(object o, string m, params object[] a) => o.GetType().GetMethod(m, Any).Invoke(o, a);
}
