// The start: registers the game's scenes, loads Boot then FrontScene, then plays typed commands from
// standard input, one per line, until quit, the end of input or the game quitting.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string build = args.Length > 0 ? args[0] : "game";
		if (build != "game")
		{
			// "sample" will select the platform SDK sample's build here.
			Console.WriteLine("unknown build: " + build);
			return 1;
		}
		Scenes.Start();
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null)
		{
			if (!Commands.Execute(line, Console.Out))
				break;
		}
		return 0;
	}
}
