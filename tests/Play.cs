using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Drives the program from the boot scene the way a player does through the host, with
/// its own PlayerPrefs file.</summary>
public static class Play
{
	public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "usamap-test-prefs.json");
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
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try { Host.Run(new StringReader(commands), output); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	public static string[] Looks(string output) =>
		output.Split("> look\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
}
