// Test helper: starts the game through the Player's own host, from a fresh engine and fresh
// PlayerPrefs, and collects what the Player prints.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Game(RuntimePlatform platform = RuntimePlatform.Android, string scene = null, bool keepPrefs = false)
	{
		if (!keepPrefs) File.Delete("PlayerPrefs.txt");
		Console.SetOut(output);
		Host.realTime = false;
		Host.Start(platform, scene);
		Host.Frame();
	}

	/// <summary>Runs commands as typed into the Player; returns what they printed.</summary>
	public string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string c in commands) Host.Run(c);
		return output.ToString().Substring(start);
	}

	public string Output { get { return output.ToString(); } }

	public void Dispose()
	{
		Console.SetOut(console);
	}
}
