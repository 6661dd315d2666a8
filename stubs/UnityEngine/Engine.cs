// Stand-in for the Unity engine: the frame loop that the host drives, scenes, time, input and the log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// The host's side: it registers scenes, loads one and runs frames.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroys = new List<Object>();
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static object pendingLevel;
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		// The scene's objects, active or not, in creation order.
		public static GameObject[] sceneObjects { get { return objects.ToArray(); } }

		// Takes a built object out of the scene, to be a prefab for Instantiate.
		public static GameObject Prefab(GameObject o)
		{
			objects.Remove(o);
			foreach (Transform child in o.transform.children) Prefab(child.gameObject);
			return o;
		}

		// Removes every object, kept ones too, as at the program's start.
		public static void Clear()
		{
			kept.Clear();
			destroys.Clear();
			pendingLevel = null;
			foreach (GameObject o in objects.ToArray()) Remove(o);
			Input.Clear();
			Time.timeScale = 1;
		}

		// Every object not kept by DontDestroyOnLoad goes, then the scene of that name or index is built.
		public static void Load(object level)
		{
			int index = level is int ? (int)level : scenes.FindIndex(s => s.Key == (string)level);
			foreach (GameObject o in objects.ToArray())
				if (!kept.Contains(o.transform.root.gameObject)) Remove(o);
			Application.loadedLevel = index;
			scenes[index].Value();
		}

		// One frame of 0.02 s. What a frame creates starts in the next one.
		public static void Frame()
		{
			Input.NextFrame();
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			GameObject[] scene = objects.ToArray();
			MonoBehaviour[] scripts = scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour m in scripts) {
				bool on = m.isActiveAndEnabled;
				if (on && !m.wasEnabled) m.Call("OnEnable");
				m.wasEnabled = on;
			}
			foreach (MonoBehaviour m in scripts) {
				if (Running(m) && !m.started) {
					m.started = true;
					m.Call("Start");
				}
			}
			if (Time.timeScale > 0) {
				Each(scripts, "FixedUpdate");
				Physics.Step(scene);
			}
			Each(scripts, "Update");
			foreach (MonoBehaviour m in scripts) if (Running(m)) m.RunCoroutines(Time.deltaTime);
			Each(scripts, "LateUpdate");
			GUI.labels.Clear();
			Each(scripts, "OnGUI");
			foreach (GameObject o in scene) {
				if (!o.activeInHierarchy) continue;
				foreach (Component c in o.components.ToArray())
					if (!c.destroyed && !(c is Behaviour && !((Behaviour)c).enabled)) c.Advance(Time.deltaTime, Time.fixedDeltaTime);
			}
			foreach (Object d in destroys.ToArray()) {
				var c = d as Component;
				if (c != null) {
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				} else Remove((GameObject)d);
			}
			destroys.Clear();
			Time.time += Time.deltaTime;
			if (pendingLevel != null) {
				object level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		static bool Running(MonoBehaviour m) { return !m.destroyed && m.isActiveAndEnabled; }

		static void Each(MonoBehaviour[] scripts, string message)
		{
			foreach (MonoBehaviour m in scripts) if (Running(m) && m.started) m.Call(message);
		}

		static void Remove(GameObject o)
		{
			o.destroyed = true;
			foreach (Component c in o.components) c.destroyed = true;
			objects.Remove(o);
			kept.Remove(o);
			foreach (Transform child in o.transform.children.ToArray()) Remove(child.gameObject);
		}
	}

	public static class Application
	{
		public static int loadedLevel;

		// Carried out at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	// Set by the host: axes by name, and the buttons held ("mouse" for mouse button 0).
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), last = new HashSet<string>();

		// A button let go and held again is pressed anew, even with no frame between.
		public static void SetButton(string buttonName, bool isHeld)
		{
			if (isHeld) held.Add(buttonName);
			else {
				held.Remove(buttonName);
				last.Remove(buttonName);
			}
		}

		internal static void Clear()
		{
			axes.Clear();
			held.Clear();
			last.Clear();
		}

		internal static void NextFrame()
		{
			down = new HashSet<string>(held.Except(last));
			last = new HashSet<string>(held);
		}

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0;
		}

		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}
}
