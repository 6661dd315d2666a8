// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// False when null or destroyed, as the scripts test `if(!player)`.
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static void Destroy(Object o) { if (o) Engine.destroys.Add(o); }

		/// <summary>
		/// Passing a component here fails the cast, unlike Unity, which keeps the component's game
		/// object; in both, the whole hierarchy from the root is kept.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { Engine.kept.Add(((GameObject)o).transform.root.gameObject); }

		// Clones a game object and its children; each component is new, with the public fields copied.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = Clone((GameObject)original, null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		static GameObject Clone(GameObject o, Transform parent)
		{
			var c = new GameObject(o.name, o.transform.GetType()) { tag = o.tag, activeSelf = o.activeSelf };
			c.transform.parent = parent;
			CopyFields(o.transform, c.transform);
			// Only public fields are copied, and references are copied as they stand, unlike
			// Unity, which also copies serialized private fields and points references to parts of
			// the original at their clones.
			foreach (Component k in o.components.Skip(1)) CopyFields(k, c.AddComponent(k.GetType()));
			foreach (Transform child in o.transform.children) Clone(child.gameObject, c.transform);
			return c;
		}

		static void CopyFields(object from, object to)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					f.SetValue(to, f.GetValue(from));
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		// A RectTransform among the types becomes the transform, as for UI objects.
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { activeSelf = value; }

		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		// The object first, then its children depth-first, skipping inactive objects.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			if (activeInHierarchy) {
				found.AddRange(components.OfType<T>());
				foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		// Calls the method on every script of the object, whatever its access or enabled state.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			// Inactive objects also receive the message here, unlike Unity, which sends no
			// messages to inactive objects.
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
				received |= m.Call(methodName, value);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no object uses gives an empty array here, unlike Unity, which throws for
			// an undefined tag.
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy && !o.destroyed).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// Moves on by one frame: game time and unscaled time.
		internal virtual void Advance(float dt, float unscaledDt) { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;

		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal float wait;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, wasEnabled;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		// Runs at once up to the first yield.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine };
			coroutines.Add(c);
			Step(c, 0);
			return c;
		}

		internal void RunCoroutines(float dt)
		{
			foreach (Coroutine c in coroutines.ToArray()) Step(c, dt);
		}

		void Step(Coroutine c, float dt)
		{
			c.wait -= dt;
			if (c.wait > 0) return;
			if (!c.routine.MoveNext()) {
				coroutines.Remove(c);
				return;
			}
			var w = c.routine.Current as WaitForSeconds;
			// Any yield other than WaitForSeconds resumes on the next step, so `yield return
			// StartCoroutine(...)` does not wait for the inner routine as it does in Unity.
			c.wait = w != null ? w.seconds : 0;
		}

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Calls a method of this script by name, with the value when it takes one.
		internal bool Call(string methodName, object value = null)
		{
			var key = (GetType(), methodName);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				methods[key] = m;
			}
			if (m == null) return false;
			ParameterInfo[] p = m.GetParameters();
			object arg = value is IConvertible && p.Length == 1 ? Convert.ChangeType(value, p[0].ParameterType) : value;
			m.Invoke(this, p.Length == 0 ? null : new[] { arg });
			return true;
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// Position is a world value stored per object, so moving a parent leaves its children
		/// where they were, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		// A child by name, active or not.
		public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

		// Moves along the object's own axes.
		public void Translate(Vector3 translation) { position += rotation * translation; }
	}

	public class RectTransform : Transform
	{
		public Rect rect;
		public Vector2 anchoredPosition;
	}
}
