// The start: registers the game's scenes, loads Boot then FrontScene (with "sample": the platform SDK
// sample's build and its boot), then plays typed commands from standard input, one per line, until quit,
// the end of input or the game quitting.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string build = args.Length > 0 ? args[0] : "game";
		if (build == "sample")
			SampleScenes.Start();
		else if (build == "game")
			Scenes.Start();
		else
		{
			Console.WriteLine("unknown build: " + build);
			return 1;
		}
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null)
		{
			if (!Commands.Execute(line, Console.Out))
				break;
		}
		return 0;
	}
}
