// Runs the game as the example program does: its scenes, the frame loop and input, from a fresh start.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	static Play() { Scenes.Register(); }

	// A new start of the program, with the given scene loaded.
	public static void Start(string scene)
	{
		Engine.Clear();
		LevelManager.score = LevelManager.chain = LevelManager.maxChain = LevelManager.energy = 0;
		LevelManager.lv = 1;
		LevelManager.pause = LevelManager.free = false;
		LevelManager.cut = true;
		Time.timeScale = 1;
		Input.held.Clear();
		Input.axes.Clear();
		Engine.Load(scene);
	}

	// The game scene after the opening, its cut released.
	public static void Game()
	{
		Start("FlySystemTest");
		Frames(2.1f);
	}

	public static void Frames(float seconds)
	{
		for (int i = 0; i < System.Math.Round(seconds / Time.fixedDeltaTime); i++) Engine.Frame();
	}

	public static void Hold(string button, float seconds)
	{
		Input.held.Add(button);
		Frames(seconds);
		Input.held.Remove(button);
	}

	public static void Press(string button) { Hold(button, Time.fixedDeltaTime); }

	public static GameObject Find(string name) { return Engine.sceneObjects.First(o => o.name == name); }

	public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
}
