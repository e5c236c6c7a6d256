// The start: loads the "Menu" scene on the platform named by the first argument (Android without
// one) and runs the player's commands, one a line, from standard input until its end or until the
// game quits; then the application quits as the engine's does, every object destroyed. The savegame
// goes to ./savegame.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		RuntimePlatform platform = args.Length > 0 ? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[0], true) : RuntimePlatform.Android;
		Scenes.Setup(Path.GetFullPath("savegame"), 1, platform);
		Scenes.Start();
		Player player = new Player(Console.Out);
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
			player.Run(line);
		Host.Reset();
	}
}
