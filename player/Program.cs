// The start of the game: Unity opening the first scene, then the typed commands.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Screen.SetResolution(800, 1280, false);
		Scenes.Register();
		Engine.LoadScene("loading");
		Player player = new Player();
		player.Settle();
		player.Run(Console.In, Console.Out);
		return 0;
	}
}
