// The start: loads the "Menu" scene and runs the player's commands, one a line, from standard input
// until its end or until the game quits. The savegame goes to ./savegame.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Setup(Path.GetFullPath("savegame"));
		Scenes.Start();
		Player player = new Player(Console.Out);
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
			player.Run(line);
	}
}
