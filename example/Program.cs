using System;
using UnityEngine;

/// <summary>
/// The start: builds the scenes, loads the menu and plays frames from the commands typed on
/// standard input until the input ends or the game quits. An optional argument seeds Random.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start();
		if (args.Length > 0) {
			UnityEngine.Random.seed = int.Parse(args[0]);
		}
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null) {
			Host.Run(line);
		}
	}
}
