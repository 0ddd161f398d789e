// Stand-in for the Unity engine and its Standard Assets: only what the game's scripts call, and the
// player loop (Engine.Run). There is no hierarchy, and no sound device: a sound prints its name.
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

		private static bool Gone(Object o)
		{
			return o is null || o.destroyed || o is Component c && c.gameObject.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a, b) || Gone(a) && Gone(b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static T[] FindObjectsOfType<T>()
		{
			return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.comps.OfType<T>()).ToArray();
		}

		/// <summary>
		/// Destroy acts at once and only on a GameObject, since a component argument fails the
		/// cast, unlike Unity, which defers destruction to the end of the frame and can remove a
		/// single component.
		/// </summary>
		public static void Destroy(Object o)
		{
			GameObject g = (GameObject)o;
			foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
			{
				m.Send("OnDestroy");
			}
			GameObject.all.Remove(g);
			g.destroyed = true;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> comps = new List<Component>();
		public Transform transform;

		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(g => g.activeSelf && g.name == name);
		}

		/// <summary>
		/// Sends no OnEnable or OnDisable to the components, unlike Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			c.name = name;
			comps.Add(c);
			// Awake and OnEnable run here even on an inactive object, unlike Unity, which waits
			// until the object is activated.
			c.Send("Awake");
			c.Send("OnEnable");
			return c;
		}

		public T GetComponent<T>()
		{
			return comps.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return comps.OfType<T>().ToArray();
		}

		public T GetComponentInParent<T>()
		{
			// Looks only at this object, unlike Unity, which also searches the parents.
			return GetComponent<T>();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return gameObject.GetComponents<T>();
		}

		internal void Send(string message)
		{
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// The two positions are separate fields, unlike Unity, where each is derived from the
		/// other through the parent.
		/// </summary>
		public Vector3 position, localPosition;
	}

	public class RectTransform : Transform
	{
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					Send(value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.At(time, () => Send(methodName));
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(routine);
		}
	}

	public class Collider : Behaviour
	{
	}

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("sound " + clip.name);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float d = Distance(current, target);
			if (d <= maxDistanceDelta)
			{
				return target;
			}
			float k = maxDistanceDelta / d;
			return new Vector3(current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k, current.z + (target.z - current.z) * k);
		}

		public override string ToString()
		{
			return $"({x:0.0}, {y:0.0}, {z:0.0})";
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which saves them to disk.
		/// </summary>
		private static Dictionary<string, object> _prefs = new Dictionary<string, object>();

		public static bool HasKey(string key)
		{
			return _prefs.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			return HasKey(key) ? (string)_prefs[key] : "";
		}

		public static void SetString(string key, string value)
		{
			_prefs[key] = value;
		}

		public static int GetInt(string key)
		{
			return HasKey(key) ? (int)_prefs[key] : 0;
		}

		public static void SetInt(string key, int value)
		{
			_prefs[key] = value;
		}

		public static void DeleteAll()
		{
			_prefs.Clear();
		}
	}

	public class WaitForSecondsRealtime
	{
		internal float time;

		public WaitForSecondsRealtime(float time)
		{
			this.time = time;
		}
	}

	public class SerializeField : Attribute
	{
	}

	public static class Random
	{
		private static System.Random _random = new System.Random();

		public static int Range(int min, int max)
		{
			return _random.Next(min, max);
		}
	}

	public static class Time
	{
		internal static int frame;

		public const float deltaTime = 0.02f;

		public static float time
		{
			get { return frame * deltaTime; }
		}
	}

	/// <summary>The player loop, with Invoke and coroutines on its clock.</summary>
	public static class Engine
	{
		private static List<Tuple<float, Action>> _timers = new List<Tuple<float, Action>>();

		internal static void At(float delay, Action action)
		{
			_timers.Add(Tuple.Create(Time.time + delay, action));
		}

		internal static void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				At((routine.Current as WaitForSecondsRealtime)?.time ?? 0, () => Step(routine));
			}
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
			{
				Time.frame++;
				foreach (string message in new[] { "Start", "FixedUpdate", "Update" })
				{
					foreach (MonoBehaviour b in GameObject.FindObjectsOfType<MonoBehaviour>())
					{
						if (b != null && b.enabled && b.gameObject.activeSelf && b.started != (message == "Start"))
						{
							b.started = true;
							b.Send(message);
						}
					}
				}
				foreach (Tuple<float, Action> t in _timers.Where(t => t.Item1 <= Time.time).ToList())
				{
					_timers.Remove(t);
					t.Item2();
				}
			}
		}

		public static void Clear()
		{
			foreach (GameObject g in GameObject.all.ToList())
			{
				Object.Destroy(g);
			}
			_timers.Clear();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonCharacter : UnityEngine.MonoBehaviour
	{
	}
}
