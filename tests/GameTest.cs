using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh through the host, with its own settings file, in English.</summary>
public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
	}

	protected string SavedPrefs { get { return File.ReadAllText(prefs); } set { File.WriteAllText(prefs, value); } }

	protected static Transform Pieces { get { return GameObject.Find("DominosAndTouchObjects").transform; } }

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>What the action printed.</summary>
	protected string Printed(Action action)
	{
		int from = output.GetStringBuilder().Length;
		action();
		return output.ToString().Substring(from);
	}

	protected string Run(params string[] lines)
	{
		return Printed(() => Array.ForEach(lines, Program.Run));
	}

	/// <summary>Starts the game on a phone and taps through Loading to Title.</summary>
	protected void Title()
	{
		Program.Boot(720, 1280, 320);
		Run("click LoadingPanel");
	}

	/// <summary>Opens the mode from Title.</summary>
	protected void Open(string mode)
	{
		Title();
		Run("click " + mode);
	}

	/// <summary>A drag held over two frames at its end, then released.</summary>
	protected string Drag(int x1, int y1, int x2, int y2)
	{
		return Run("press " + x1 + " " + y1, "move " + x2 + " " + y2, "move " + x2 + " " + y2, "release " + x2 + " " + y2);
	}
}
