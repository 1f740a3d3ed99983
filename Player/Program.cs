// The Player: the host program that does the Unity player's part. It starts the game on a
// platform and scene, then reads one command a line from standard input, in real time.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		RuntimePlatform platform = RuntimePlatform.Android;
		string scene = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--platform") platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]);
			else scene = args[i];
		}
		Host.realTime = true;
		Host.Start(platform, scene);
		Host.Frame();
		string line;
		while ((line = Console.ReadLine()) != null) Host.Run(line);
		PlayerPrefs.Save();
		return 0;
	}
}
