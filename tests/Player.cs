using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>The start (example/) in its own process, played through its commands: each launch is
/// a fresh game, with its own preferences file.</summary>
sealed class Player : IDisposable
{
	readonly Process process;
	public readonly string Prefs;
	public string Screen;

	public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "sudoku-" + Guid.NewGuid() + ".txt"); }

	public Player(string prefs = null, string lang = "C.UTF-8")
	{
		Prefs = prefs ?? NewPrefs();
		string exe = Path.Combine(AppContext.BaseDirectory, "Example.dll");
		var info = new ProcessStartInfo("dotnet", exe) { RedirectStandardInput = true, RedirectStandardOutput = true };
		info.Environment["PLAYERPREFS"] = Prefs;
		info.Environment["LANG"] = lang;
		process = Process.Start(info);
		Screen = Read();
	}

	string Read()
	{
		var lines = new List<string>();
		string l;
		while ((l = process.StandardOutput.ReadLine()) != null)
		{
			lines.Add(l);
			if (l.StartsWith("tap:")) break;
		}
		return string.Join("\n", lines);
	}

	/// <summary>Sends one command and returns what it printed: the log, then the screen.</summary>
	public string Do(string command)
	{
		process.StandardInput.WriteLine(command);
		return Screen = Read();
	}

	public string Do(params string[] commands) { return string.Concat(commands.Select(c => Do(c) + "\n")); }

	/// <summary>Ends the app and returns the rest of what it printed.</summary>
	public string Quit(string command = "quit")
	{
		process.StandardInput.WriteLine(command);
		process.StandardInput.Close();
		string rest = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return rest;
	}

	public void Dispose() { if (!process.HasExited) process.Kill(); }

	public string State { get { return Regex.Match(Screen, "state: (\\w+)").Groups[1].Value; } }
	public int Clock
	{
		get { Match m = Regex.Match(Line("labels:"), "\\| (\\d\\d):(\\d\\d)"); return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value); }
	}
	public string Line(string start) { return Screen.Split('\n').First(l => l.StartsWith(start)); }
	public string[] Taps { get { return Line("tap: ").Substring(5).Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries); } }

	/// <summary>The 81 cells of a grid on screen, as the player writes them.</summary>
	public string[] Grid(string name = "game grid")
	{
		Match m = Regex.Match(Screen, "grid " + name + ":.*\n((?:  .*(?:\n|$)){9})");
		return m.Groups[1].Value.Replace("|", " ").Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>The home, then a game whose grid is ready to play.</summary>
	public void Play() { Do("tap splash", "tap Play", "wait 1"); }

	public string SavedPref(string key)
	{
		foreach (string l in File.ReadAllLines(Prefs))
		{
			string[] p = l.Split('\t');
			if (p[1] == key) return p[2];
		}
		return null;
	}
}

static class Board
{
	public static bool Given(string cell) { return Regex.IsMatch(cell, "^\\[?\\d\\]?$"); }
	public static int Digit(string cell) { return int.Parse(Regex.Match(cell, "\\d").Value); }

	/// <summary>The solution of the grid's givens, through the game's own solver.</summary>
	public static int[] Solve(string[] cells, GameMode mode = GameMode.Square9)
	{
		var s = new Sudoku();
		if (mode == GameMode.Square9) s.square(3);
		if (mode == GameMode.XSudoku) s.xsquare(3);
		if (mode == GameMode.SquareSquare) s.squaresquare();
		if (mode == GameMode.SudokuPercent) s.sudokuPercent();
		for (int i = 0; i < 81; i++) if (Given(cells[i])) s.cases[i].setVal(Digit(cells[i]));
		int[] result = null;
		IEnumerator<bool> it = s.solve(x => { result = x.cases.Select(c => c.getValue()).ToArray(); return true; });
		while (it.MoveNext()) { }
		return result;
	}

	/// <summary>Whether the digit stands as a given in no zone of the cell (rows, columns, boxes).</summary>
	public static bool Free(string[] cells, int cell, int digit)
	{
		for (int i = 0; i < 81; i++)
			if (i != cell && Given(cells[i]) && Digit(cells[i]) == digit
				&& (i / 9 == cell / 9 || i % 9 == cell % 9 || (i / 27 == cell / 27 && i % 9 / 3 == cell % 9 / 3)))
				return false;
		return true;
	}
}
