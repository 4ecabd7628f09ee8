// The start: the host's part of the engine. It builds the scenes, runs frames at 30 a second of game time and
// reads typed commands from stdin (one a line), printing the log as it goes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// The data folder is the first argument, or else a TrainBrain folder under local
		// application data; it is created if missing before Engine.Reset receives it.
		string data = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TrainBrain");
		Directory.CreateDirectory(data);
		Engine.Reset(data);
		GameServer.Start(GlobalData.ServerDateURL, GlobalData.RankURL);
		// The scene builder is set before the first LoadLevel, so intro_level and every later
		// scene are built by Scenes.Build.
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadLevel("intro_level");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Splits at the first space only: "name Ann Lee" gives verb "name" and rest "Ann Lee";
			// an empty line gives an empty verb and is skipped.
			string[] w = line.Trim().Split(' ', 2);
			if (w[0] == "quit")
				break;
			if (w[0].Length > 0 && !Command(w[0], w.Length > 1 ? w[1].Trim() : string.Empty))
				Console.WriteLine("? " + line + "  (click X Y, drag X1 Y1 X2 Y2, tap NAME, key escape, wait SECONDS, screen, name TEXT, code TEXT, pause, resume, quit)");
		}
	}

	// The first count numbers typed after the command; null when there are fewer or one is not a number.
	static float[] Numbers(string s, int count)
	{
		// Repeated spaces are dropped, and numbers parse with the invariant culture, so "1.5"
		// reads the same in any locale; numbers past count are ignored.
		string[] w = s.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = new float[count];
		for (int i = 0; i < count; i++)
			if (i >= w.Length || !float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]))
				return null;
		return n;
	}

	static bool Command(string verb, string rest)
	{
		switch (verb)
		{
			// A missing or unparsable argument returns false, which makes Main print the usage
			// line.
			case "click": float[] c = Numbers(rest, 2); if (c == null) return false; Engine.Click(c[0], c[1]); return true;
			case "drag": float[] d = Numbers(rest, 4); if (d == null) return false; Engine.Drag(d[0], d[1], d[2], d[3]); return true;
			case "tap": Engine.Tap(rest); return true;
			case "key": if (rest != "escape") return false; Engine.Key(KeyCode.Escape); return true;
			case "wait": float[] s = Numbers(rest, 1); if (s == null) return false; Engine.Run(s[0]); return true;
			case "screen": Screen(); return true;
			// Typed text goes to AndroidSide, then one Engine.Step runs before the next command is
			// read.
			case "name": AndroidSide.TypeName(rest); Engine.Step(); return true;
			case "code": AndroidSide.TypeExchangeCode(rest); Engine.Step(); return true;
			case "pause": Engine.Pause(true); Engine.Step(); return true;
			case "resume": Engine.Pause(false); Engine.Step(); return true;
		}
		return false;
	}

	static void Screen()
	{
		HashSet<string> labels = new HashSet<string>();
		// Each distinct label text prints once; other items print only with a texture or text, and
		// buttons also print their centre for a click.
		foreach (Engine.DrawnItem i in Engine.Drawn)
		{
			if (i.Kind == "label")
			{
				if (!string.IsNullOrEmpty(i.Text) && labels.Add(i.Text))
					Console.WriteLine("label \"" + i.Text + "\"");
			}
			else if (i.Texture != null || !string.IsNullOrEmpty(i.Text))
			{
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} at {2:0} {3:0} size {4:0} {5:0}{6}{7}", i.Kind, i.Texture ?? "\"" + i.Text + "\"",
					i.Rect.x, i.Rect.y, i.Rect.width, i.Rect.height, i.Enabled ? string.Empty : " (disabled)", i.Kind == "button" ? "  click " + Center(i.Rect) : string.Empty));
			}
		}
	}

	static string Center(Rect r)
	{
		// A rect at 100, 50 of size 200 by 40 gives "200 70".
		return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", r.x + r.width / 2, r.y + r.height / 2);
	}
}
