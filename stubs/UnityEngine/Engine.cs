// A plain stand-in for the Unity engine: the frame loop, the physics step, level loading and the
// small static classes and values that src/ calls. Sound, screen and movie only note what they would do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the host runs: the build settings, the objects of the loaded level and one frame at a time.
	/// </summary>
	public static class Engine
	{
		/// <summary>The build settings: each level's name and the code that makes its root objects.</summary>
		public static readonly List<(string name, Func<GameObject[]> make)> Levels = new List<(string name, Func<GameObject[]> make)>();
		public static readonly List<GameObject> Scene = new List<GameObject>();
		/// <summary>What GUI drew in the last frame.</summary>
		public static readonly List<string> Draws = new List<string>();
		/// <summary>Keys pressed down and the click, both for the next frame.</summary>
		public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		public static Vector3? Click;
		public static bool QuitCalled;

		internal static readonly List<Object> Destroyed = new List<Object>();
		internal static int NextLevel = -1;
		internal static int Frames;
		static readonly List<(MonoBehaviour owner, IEnumerator body, float until)> Routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static readonly HashSet<(BoxCollider, BoxCollider)> Touching = new HashSet<(BoxCollider, BoxCollider)>();

		public static void Load(int index)
		{
			Scene.Clear();
			Routines.Clear();
			Touching.Clear();
			Application.loadedLevelName = Levels[index].name;
			foreach (GameObject root in Levels[index].make())
				Add(root);
		}

		internal static void Add(GameObject g)
		{
			Scene.Add(g);
			foreach (Transform child in g.transform.children)
				Add(child.gameObject);
		}

		static void Remove(GameObject g)
		{
			Scene.Remove(g);
			foreach (Transform child in g.transform.children)
				Remove(child.gameObject);
		}

		/// <summary>
		/// Start, FixedUpdate, the physics step, Update, coroutines and OnGUI; then what Destroy and
		/// LoadLevel asked for.
		/// </summary>
		public static void Frame()
		{
			Frames++;
			Draws.Clear();
			for (MonoBehaviour[] fresh = Behaviours(false); fresh.Length > 0; fresh = Behaviours(false))
				foreach (MonoBehaviour b in fresh)
				{
					b.started = true;
					Call(b, "Start");
				}
			Send("FixedUpdate");
			Step();
			Send("Update");
			foreach (var routine in Routines.ToArray())
				if (Time.time >= routine.until - 0.0001f && routine.owner.gameObject.activeInHierarchy && Scene.Contains(routine.owner.gameObject))
				{
					Routines.Remove(routine);
					StartCoroutine(routine.owner, routine.body);
				}
			Send("OnGUI");
			Keys.Clear();
			Click = null;
			foreach (GameObject g in Destroyed.OfType<GameObject>())
				Remove(g);
			Destroyed.Clear();
			if (NextLevel >= 0)
				Load(NextLevel);
			NextLevel = -1;
		}

		/// <summary>Runs the routine up to its next yield; a WaitForSeconds holds it for that frame time.</summary>
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			if (body.MoveNext())
				Routines.Add((owner, body, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? Time.deltaTime / 2)));
		}

		static MonoBehaviour[] Behaviours(bool started)
		{
			return Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.started == started).ToArray();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours(true))
				Call(b, message);
		}

		/// <summary>Calls the method of that name, private ones included, on an active object.</summary>
		static void Call(MonoBehaviour target, string message, params object[] args)
		{
			MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && target.gameObject.activeInHierarchy)
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>
		/// Moves each body by its velocity; when its box starts to overlap another active box, both
		/// objects get OnTriggerEnter with the other's collider.
		/// </summary>
		static void Step()
		{
			BoxCollider[] boxes = Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).ToArray();
			foreach (BoxCollider box in boxes.Where(b => b.rigidbody != null))
			{
				box.transform.position = box.transform.position + box.rigidbody.velocity * Time.deltaTime;
				foreach (BoxCollider other in boxes.Where(b => b != box))
				{
					if (!Overlap(box, other))
						Touching.Remove((box, other));
					else if (Touching.Add((box, other)))
					{
						foreach (MonoBehaviour b in other.gameObject.components.OfType<MonoBehaviour>().ToArray())
							Call(b, "OnTriggerEnter", box);
						foreach (MonoBehaviour b in box.gameObject.components.OfType<MonoBehaviour>().ToArray())
							Call(b, "OnTriggerEnter", other);
					}
				}
			}
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 gap = a.transform.position - b.transform.position;
			Vector3 reach = Half(a) + Half(b);
			return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
		}

		static Vector3 Half(BoxCollider c)
		{
			Vector3 scale = c.transform.localScale;
			return new Vector3(c.size.x * scale.x, c.size.y * scale.y, c.size.z * scale.z) * 0.5f;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(int index)
		{
			Engine.NextLevel = index;
		}

		public static void LoadLevel(string name)
		{
			LoadLevel(Engine.Levels.FindIndex(l => l.name == name));
		}

		public static void Quit()
		{
			Engine.QuitCalled = true;
		}
	}

	public static class Time
	{
		/// <summary>Every frame is a fixed 0.02 s.</summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return Engine.Frames * deltaTime; } }
	}

	public enum KeyCode { LeftArrow, RightArrow }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.Keys.Contains(key);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>Leaves the upper bound out.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public class GUIStyle
	{
		public string name;
	}

	/// <summary>Notes each draw for the host; a button is true in the frame of a click inside it.</summary>
	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture2D image)
		{
			Engine.Draws.Add("DrawTexture " + image?.name + " " + position);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Engine.Draws.Add("Button " + style?.name + " " + position);
			return Engine.Click != null && position.Contains(Engine.Click.Value);
		}
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector3 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + width + ", " + height + ")";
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

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}
}
