// The host: loads the boot scene, runs frames at 60 per second and reads the player's input from
// standard input, one command a line (see README.md). Each command is echoed; an input command is
// followed by one frame, as the input would arrive within a frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Run(Console.In, Console.Out);
	}

	/// <summary>
	/// With boot false no scene is loaded, so the commands act on whatever the engine already
	/// holds.
	/// </summary>
	public static void Run(TextReader input, TextWriter output, bool boot = true)
	{
		if (boot) Engine.Boot("SceneBoot");
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped before the echo, so they leave no
			// trace in the output.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			output.WriteLine("> " + line);
			// Empty entries are dropped, so "move  10   20" still gives the three parts move, 10
			// and 20.
			string reply = Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			if (reply != null) output.WriteLine(reply);
			// Flushing after each command lets whoever reads the output see each reply before the
			// next line is read.
			output.Flush();
		}
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Returns text to print, or null. A missing argument throws from the array index, and a
	/// malformed number throws from the parse.
	/// </summary>
	public static string Command(string[] a)
	{
		switch (a[0])
		{
			// Returns early without the closing frame, so "wait 3" runs exactly three frames.
			case "wait": Engine.Frames(int.Parse(a[1])); return null;
			case "look": return Look();
			// Fire1 stays held through later frames until an up command releases it.
			case "down": Input.mousePosition = new Vector3(F(a[1]), F(a[2])); Input.SetButton("Fire1", true); break;
			case "move": Input.mousePosition = new Vector3(F(a[1]), F(a[2])); break;
			case "up": Input.SetButton("Fire1", false); break;
			case "click":
			case "drag":
			case "press":
			case "release":
				// A missing or ambiguous target returns its reason, and no frame runs.
				var go = Target(a[1], out string why);
				if (go == null) return why;
				if (a[0] == "click")
				{
					// A disabled UIButton or collider refuses the click before any message is
					// sent, again without a frame.
					if (Disabled(go)) return "refused: " + a[1] + " is disabled";
					go.SendMessage("OnClick");
				}
				else if (a[0] == "drag") go.SendMessage("OnDrag", new Vector2(F(a[2]), F(a[3])));
				else go.SendMessage("OnPress", a[0] == "press");
				break;
			default: return "unknown command " + a[0];
		}
		Engine.Frame();
		return null;
	}

	/// <summary>
	/// An object with neither a UIButton nor a Collider never counts as disabled.
	/// </summary>
	static bool Disabled(GameObject go)
	{
		var b = go.GetComponent<UIButton>();
		var c = go.GetComponent<Collider>();
		return (b != null && !b.enabled) || (c != null && !c.enabled);
	}

	/// <summary>
	/// Cuts the seven characters of "(Clone)", so "Star(Clone)" gives "Star"; only one suffix goes,
	/// so "Star(Clone)(Clone)" gives "Star(Clone)".
	/// </summary>
	static string Plain(string n) => n.EndsWith("(Clone)") ? n.Substring(0, n.Length - 7) : n;

	/// <summary>
	/// Depth first, parent before children; an object that is not activeSelf hides its whole
	/// subtree, whatever its children's own flags say.
	/// </summary>
	static IEnumerable<GameObject> Active(GameObject g)
	{
		if (!g.activeSelf) yield break;
		yield return g;
		foreach (Transform t in g.transform)
			foreach (var c in Active(t.gameObject)) yield return c;
	}

	/// <summary>The active object of that name, or a path A/B of names up its parents.</summary>
	static GameObject Target(string path, out string why)
	{
		// Parts are matched from the end: the last against the object, each earlier one against
		// the next parent up; "Panel/Ok" matches an Ok under Panel at any depth, because the path
		// need not reach a root.
		var parts = path.Split('/');
		var found = Engine.Roots.SelectMany(Active).Where(g =>
		{
			var t = g.transform;
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || Plain(t.name) != parts[i]) return false;
			return true;
		}).ToList();
		// why is null only when exactly one object matches; several matches are listed by their
		// full paths.
		why = found.Count == 0 ? "no active object " + path
			: found.Count > 1 ? "ambiguous " + path + ": " + string.Join(", ", found.Select(PathOf)) : null;
		return found.Count == 1 ? found[0] : null;
	}

	/// <summary>
	/// Walks up to the root and gives, for example, "Root/Panel/Ok", with the clone suffix removed
	/// at every level.
	/// </summary>
	static string PathOf(GameObject g) => g.transform.parent == null ? Plain(g.name) : PathOf(g.transform.parent.gameObject) + "/" + Plain(g.name);

	static string Look()
	{
		var sb = new StringBuilder("scene " + Engine.SceneName + "\n");
		foreach (var r in Engine.Roots) Tree(r, 0, sb);
		// Only looping sources that are playing on active objects count as background music.
		var bgm = Engine.Roots.SelectMany(Active).SelectMany(g => g.GetComponents<AudioSource>()).Where(s => s.loop && s.isPlaying).ToList();
		sb.Append("bgm " + (bgm.Count == 0 ? "none" : string.Join(", ", bgm.Select(s => s.clip.name + " volume " + s.volume))) + "\n");
		sb.Append("se " + (AudioSource.lastOneShot ?? "none"));
		return sb.ToString();
	}

	static void Tree(GameObject g, int depth, StringBuilder sb)
	{
		if (!g.activeSelf) return;
		// An object with nothing but its Transform and no children prints no line at all.
		bool bare = g.GetComponents<Component>().Length == 1 && g.transform.childCount == 0;
		if (bare) return;
		sb.Append(new string(' ', depth * 2)).Append(Plain(g.name));
		var label = g.GetComponent<UILabel>();
		if (label != null) sb.Append(" \"" + label.text.Replace("\n", "\\n") + "\"");
		var sprite = g.GetComponent<UI2DSprite>()?.sprite2D ?? g.GetComponent<SpriteRenderer>()?.sprite;
		if (sprite != null) sb.Append(" [" + sprite.name + "]");
		if ((g.GetComponent<UIButton>() != null || g.GetComponent<Collider>() != null) && Disabled(g)) sb.Append(" (disabled)");
		var box = g.GetComponent<BoxCollider2D>();
		// The screen point, rounded to whole units, is shown only for an enabled BoxCollider2D
		// while a main camera exists.
		if (box != null && box.enabled && Camera.main != null)
		{
			var s = Camera.main.WorldToScreenPoint(g.transform.position);
			sb.Append(FormattableString.Invariant($" @({s.x:F0},{s.y:F0})"));
		}
		sb.Append('\n');
		// Each child is rendered into its own string first, so neighbouring children can be
		// compared whole.
		var lines = new List<string>();
		foreach (Transform t in g.transform)
		{
			var child = new StringBuilder();
			Tree(t.gameObject, depth + 1, child);
			lines.Add(child.ToString());
		}
		// Runs of identical leaves (sparkles, fireworks) show once with their count.
		for (int i = 0; i < lines.Count; i++)
		{
			int n = 1;
			while (i + n < lines.Count && lines[i + n] == lines[i] && lines[i].Count(c => c == '\n') == 1) n++;
			sb.Append(n == 1 ? lines[i] : lines[i].TrimEnd('\n') + " x" + n + "\n");
			// Skips past the run just written.
			i += n - 1;
		}
	}
}
