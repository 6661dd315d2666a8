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
		Engine.Load(scene);
	}

	// The game scene after the opening, its cut released; without the spawner unless asked, so
	// that no ship or balloon meets the player by chance.
	public static void Game(bool spawner = false)
	{
		Start("FlySystemTest");
		Find("Spawner").SetActive(spawner);
		Frames(2.1f);
	}

	// What the game logs while the action runs.
	public static string Log(System.Action action)
	{
		var log = new System.IO.StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		try { action(); } finally { System.Console.SetOut(console); }
		return log.ToString();
	}

	public static GameObject[] All(string name) { return Engine.sceneObjects.Where(o => o.name == name).ToArray(); }

	public static GameObject Spawn(GameObject prefab, Vector3 position)
	{
		return (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
	}

	public static void Frames(float seconds)
	{
		for (int i = 0; i < System.Math.Round(seconds / Time.fixedDeltaTime); i++) Engine.Frame();
	}

	public static void Hold(string button, float seconds)
	{
		Input.SetButton(button, true);
		Frames(seconds);
		Input.SetButton(button, false);
	}

	public static void Press(string button) { Hold(button, Time.fixedDeltaTime); }

	public static GameObject Find(string name) { return Engine.sceneObjects.First(o => o.name == name); }

	public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
}
