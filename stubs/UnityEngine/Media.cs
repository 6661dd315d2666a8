// Stand-in for the Unity engine: silent audio, particle systems that only keep time, materials, the camera, animators and the immediate GUI; nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// A silent placeholder with a length.
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	// Playback advances in unscaled time times pitch, so it goes on while the game is paused.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public bool loop, playOnAwake;
		bool playing, awoke;
		List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();

		public bool isPlaying { get { return playing || oneShots.Count > 0; } }

		// The clips that are sounding now.
		public IEnumerable<AudioClip> playingClips {
			get { return (playing ? new[] { clip } : new AudioClip[0]).Concat(oneShots.Select(s => s.Key)); }
		}

		public void Play()
		{
			playing = clip != null;
			time = 0;
		}

		public void Stop()
		{
			playing = false;
			oneShots.Clear();
		}

		public void PlayOneShot(AudioClip c) { if (c != null) oneShots.Add(new KeyValuePair<AudioClip, float>(c, c.length)); }

		internal override void Advance(float dt, float unscaledDt)
		{
			if (playOnAwake && !awoke) Play();
			awoke = true;
			float step = unscaledDt * pitch;
			if (playing) {
				time += step;
				if (time >= clip.length) {
					if (loop) time %= clip.length;
					else {
						time = clip.length;
						playing = false;
					}
				}
			}
			oneShots = oneShots.Select(s => new KeyValuePair<AudioClip, float>(s.Key, s.Value - step)).Where(s => s.Value > 0).ToList();
		}
	}

	// Keeps only its timing: one that does not loop stops after its duration, and particles live on for startLifetime after a stop.
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 1, startLifetime = 1;
		bool playing;
		float timer, lingering;

		public bool isPlaying { get { return playing; } }

		public bool IsAlive() { return playing || lingering > 0; }

		public void Play()
		{
			playing = true;
			timer = 0;
		}

		public void Stop()
		{
			if (playing) lingering = startLifetime;
			playing = false;
		}

		internal override void Advance(float dt, float unscaledDt)
		{
			lingering -= dt;
			timer += dt;
			if (playing && !loop && timer >= duration) Stop();
		}
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(string shaderName) { shader = new Shader { name = shaderName }; }

		public void SetColor(string property, Color c) { colors[property] = c; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetFloat(string property, float f) { floats[property] = f; }
		public float GetFloat(string property) { float f; floats.TryGetValue(property, out f); return f; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, farClipPlane = 1000;

		// The active camera tagged MainCamera.
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}

		// Perspective projection over Screen.width by Screen.height; z is the depth in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = p.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2), w = h * Screen.width / Screen.height;
			return new Vector3(0.5f + p.x / (2 * w), 0.5f + p.y / (2 * h), p.z);
		}
	}

	// An animation event of the scene's animator controller: functionName is sent time seconds after
	// the bool parameter is set true, which is then set false again; with no parameter, time seconds
	// after the start.
	public class AnimationEvent
	{
		public string parameter, functionName;
		public float time;
	}

	public class Animator : Behaviour
	{
		public List<AnimationEvent> events = new List<AnimationEvent>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		List<KeyValuePair<AnimationEvent, float>> pending = new List<KeyValuePair<AnimationEvent, float>>();
		float clock;
		bool begun;

		public void SetFloat(string name, float value) { floats[name] = value; }

		public bool GetBool(string name) { bool b; return bools.TryGetValue(name, out b) && b; }

		public void SetBool(string name, bool value)
		{
			if (value && !GetBool(name))
				foreach (AnimationEvent e in events.Where(e => e.parameter == name)) Schedule(e, clock + e.time);
			bools[name] = value;
		}

		void Schedule(AnimationEvent e, float due) { pending.Add(new KeyValuePair<AnimationEvent, float>(e, due)); }

		internal override void Advance(float dt, float unscaledDt)
		{
			if (!begun)
				foreach (AnimationEvent e in events.Where(e => e.parameter == null)) Schedule(e, e.time);
			begun = true;
			clock += dt;
			foreach (var p in pending.ToArray()) {
				if (clock < p.Value) continue;
				pending.Remove(p);
				if (p.Key.parameter != null) bools[p.Key.parameter] = false;
				SendMessage(p.Key.functionName);
			}
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize = 12;
		public GUIStyleState normal = new GUIStyleState();

		public Vector2 CalcSize(GUIContent content) { return new Vector2(content.text.Length * fontSize * 0.6f, fontSize * 1.2f); }
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	// Keeps the frame's labels for the host to print.
	public static class GUI
	{
		public static List<string> labels = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
	}
}
