// Starts the game as the Unity player would: `dotnet run --project example [--platform NAME]`, then one
// command a line on standard input (see GameScene.Run and the README).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--platform");
		if (at >= 0 && at + 1 < args.Length) Application.platform = Enum.Parse<RuntimePlatform>(args[at + 1]);

		GameScene scene = GameScene.Load();
		scene.Wait(3f);
		Console.Write(scene.Show());
		string line;
		while ((line = Console.ReadLine()) != null && scene.Run(line))
		{
			Console.Write(scene.Show());
		}
	}
}
