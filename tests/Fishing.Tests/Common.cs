// Shared steps of the fishing game's tests: a fresh engine and player, the example's scenes, typed input.
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game {
	// A new player (no saved profile) from the start scene, run until the title is up
	public static void Start (string scene = "0", int frames = 100) {
		Engine.Reset();
		if (File.Exists(GlobalData.FileIO.ProfilePath)) File.Delete(GlobalData.FileIO.ProfilePath);
		GlobalData.freeVersion = true;
		Support.purchaseAnswer = 4;
		Random.seed = 7;
		FishingScenes.Register();
		Engine.LoadScene(scene);
		Engine.Run(frames);
	}

	public static void Tap (float x, float y, int frames = 10) { Feed.Tap(x, y); Engine.Run(frames); }
	public static void Drag (float x1, float y1, float x2, float y2, int frames = 10) { Feed.Drag(x1, y1, x2, y2); Engine.Run(frames); }
	public static void Key (string key, int frames = 10) { Feed.Hold(key); Engine.Run(3); Feed.Release(key); Engine.Run(frames); }
	public static string Show (string filter = "") { return Host.Show(filter); }
}

// Every test also fails if a script threw (the engine logs it and goes on, as Unity does)
public abstract class GameTest : System.IDisposable {
	public virtual void Dispose () { Assert.Empty(Engine.Errors); }
}
