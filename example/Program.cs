using System;
using UnityEngine;

/// <summary>
/// The program's start. It does the engine's part on the stand-in engine: shows the Landing
/// screen, plays, builds the Main scene's first stage and swipes its player as told.
/// </summary>
public static class Program {

	public static int Main(string[] args) {
		string[] words = { "left", "up", "right", "down" };
		int[,] steps = { { -1, 0 }, { 0, 1 }, { 1, 0 }, { 0, -1 } };
		if(args.Length == 0 || Array.Exists(args, a => Array.IndexOf(words, a) < 0)) {
			Console.WriteLine("usage: dotnet run --project example -- left|up|right|down ...");
			return 1;
		}

		Host.Reset();
		Host.SetScreen(722, 1280);
		// The shirt is picked on the SelectTeam screen, which is not part of this code.
		PlayerPrefs.SetInt("PlayerTshirt", 1);
		LandingController landing = new GameObject("Landing").AddComponent<LandingController>();
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicController>();
		Host.Frame();
		landing.play();
		for(int i = 0; i < 100 && Application.loadedLevelName != "Main"; i++) {
			Host.Frame();
		}
		Console.WriteLine("Loaded " + Application.loadedLevelName);

		// The player, the ball and the Keep stand in the middle row, from left to right.
		MainScene scene = new MainScene(0, 2, 4, 2);
		foreach(string word in args) {
			int i = Array.IndexOf(words, word);
			scene.Swipe(scene.player.transform, steps[i, 0], steps[i, 1]);
			Console.WriteLine(word + ": " + scene.game.passes.GetComponent<UILabel>().text);
		}
		Console.WriteLine(scene.game.goaled ? "The ball reached the Keep." : "The ball did not reach the Keep.");
		Console.WriteLine("Stars for level 1 stage 1: " + PlayerPrefs.GetInt("stars1-1"));
		return 0;
	}
}
