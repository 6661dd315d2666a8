// The host: registers the scenes, starts at "Title" and runs frames from commands typed on
// standard input, one a line (see README).
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// The order must match Scenes.Register, which makes "Title" level 0 and "FlySystemTest" level
	/// 1. Show indexes this array with Application.loadedLevel. A registered scene with no entry
	/// here would make Show throw IndexOutOfRangeException, and the loop below would report that as
	/// an unknown command.
	/// </summary>
	static readonly string[] sceneNames = { "Title", "FlySystemTest" };

	public static void Main()
	{
		Scenes.Register();
		Engine.Load("Title");
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Repeated spaces leave no empty words, so "wait  2" still reads as two words.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			// A missing argument raises IndexOutOfRangeException and a bad number raises
			// FormatException. Both are caught per line, so one bad command does not stop the
			// loop.
			try {
				switch (w[0]) {
				case "wait": Run(Number(w[1])); break;
				// Run rounds 0.02 / 0.02 to one frame, so "press" holds the button for exactly one
				// frame.
				case "press": Hold(w[1], Time.fixedDeltaTime); break;
				case "hold": Hold(w[1], Number(w[2])); break;
				// The value stays until another "axis" command sets it or Engine.Clear empties the
				// axes.
				case "axis": Input.axes[w[1]] = Number(w[2]); break;
				case "click": Click(w[1]); break;
				case "show": Show(); break;
				default: throw new FormatException();
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("Unknown command: " + line);
			}
		}
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Runs frames for the seconds given, kept to real time.
	public static void Run(float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		// The frame count is seconds over 0.02, rounded: "wait 1.5" runs 75 frames.
		for (int i = 1; i <= Math.Round(seconds / Time.fixedDeltaTime); i++) {
			Engine.Frame();
			// The milliseconds the frames should have taken, less those that passed. After frame
			// 10, 200 ms are due; if 150 ms have passed, it sleeps 50. If the frames run slow,
			// nothing sleeps and the loop catches up.
			int ahead = (int)(i * Time.fixedDeltaTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
	}

	static void Hold(string button, float seconds)
	{
		// Input.NextFrame turns the held button into a "down" only on the first frame of the run.
		Input.SetButton(button, true);
		Run(seconds);
		Input.SetButton(button, false);
	}

	// Calls onClick of the active UI button of that name.
	public static void Click(string name)
	{
		// Among active objects of that name, the first one whose GetComponent gives a Button is
		// kept; objects without one are skipped.
		Button button = Engine.sceneObjects.Where(o => o.name == name && o.activeInHierarchy)
			.Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b);
		if (button) button.onClick();
		else Console.WriteLine("No active button " + name);
	}

	static void Show()
	{
		// One snapshot of the active objects is used for every listing below.
		GameObject[] scene = Engine.sceneObjects.Where(o => o.activeInHierarchy).ToArray();
		Console.WriteLine("Scene: " + sceneNames[Application.loadedLevel]);
		Console.WriteLine("score {0}, lv {1}, chain {2}, maxChain {3}, energy {4}, pause {5}, cut {6}, free {7}, timeScale {8}",
			LevelManager.score, LevelManager.lv, LevelManager.chain, LevelManager.maxChain, LevelManager.energy,
			LevelManager.pause, LevelManager.cut, LevelManager.free, Time.timeScale);
		GameObject player = GameObject.FindWithTag("Player");
		if (player) Console.WriteLine("Player: position {0}, velocity {1}", player.transform.position, player.rigidbody.velocity);
		GameObject generator = scene.FirstOrDefault(o => o.name == "HoopGenerator");
		// Engine.Prefab takes the hoop template out of the scene, so only hoops in play are
		// counted.
		if (generator) Console.WriteLine("HoopGenerator: position {0}, hoops {1}", generator.transform.position, scene.Count(o => o.GetComponent<Hoop>()));
		foreach (GameObject o in scene)
			foreach (Text t in o.GetComponents<Text>().Where(t => t.enabled))
				Console.WriteLine("Text {0}: {1}", o.name, t.text.Replace("\n", " | "));
		Console.WriteLine("Images: " + string.Join(", ", scene.Where(o => o.GetComponents<Image>().Any(i => i.enabled)).Select(o => o.name)));
		// Engine.Frame clears these labels before each OnGUI pass, so they are the last frame's.
		Console.WriteLine("GUI: " + string.Join(", ", GUI.labels));
		foreach (GameObject o in scene) {
			foreach (AudioSource a in o.GetComponents<AudioSource>())
				foreach (AudioClip clip in a.playingClips) Console.WriteLine("Sound {0} on {1}", clip.name, o.name);
			foreach (ParticleSystem p in o.GetComponents<ParticleSystem>().Where(p => p.isPlaying))
				Console.WriteLine("Particles on " + o.name);
		}
	}
}
