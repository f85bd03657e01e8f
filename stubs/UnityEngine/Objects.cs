// A plain stand-in for the Unity engine: the objects and components that src/ uses, and the copy
// that Instantiate makes of a whole hierarchy. It renders, plays and loads nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Copies the whole hierarchy into the level, the root named "(Clone)"; fields that point inside
		/// the original point to the same part of the copy.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject root = Owner(original);
			var map = new Dictionary<Object, Object>();
			Clone(root, map);
			foreach (Object copy in map.Values)
				Remap(copy, map);
			GameObject made = (GameObject)map[root];
			made.name = root.name + "(Clone)";
			Engine.Add(made);
			return map[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Owner(copy).transform.position = position;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroyed.Add(obj);
		}

		static GameObject Owner(Object obj)
		{
			return obj as GameObject ?? ((Component)obj).gameObject;
		}

		static void Clone(GameObject original, Dictionary<Object, Object> map)
		{
			map[original] = (Object)original.MemberwiseClone();
			foreach (Component c in original.components)
				map[c] = (Object)c.MemberwiseClone();
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, map);
		}

		static void Remap(Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(copy);
					if (value is Object o && map.TryGetValue(o, out Object mapped))
						f.SetValue(copy, mapped);
					else if (value is IList list && !list.IsFixedSize)
					{
						IList fresh = (IList)Activator.CreateInstance(value.GetType());
						foreach (object item in list)
							fresh.Add(item is Object x && map.TryGetValue(x, out Object y) ? y : item);
						f.SetValue(copy, fresh);
					}
				}
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		/// <summary>An object is inactive when it or a parent is switched off.</summary>
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>The first active object of the level with that name.</summary>
		public static GameObject Find(string name)
		{
			return Engine.Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		/// <summary>The parent's position plus the local position.</summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Keeps the world position, as in Unity.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
				position = world;
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void Rotate(float x, float y, float z)
		{
			eulerAngles = eulerAngles + new Vector3(x, y, z);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}
	}

	public enum ForceMode { Acceleration }

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			velocity = velocity + new Vector3(x, y, z) * Time.deltaTime;
		}
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Play only marks the source as playing; no sound is made.</summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		/// <summary>Plays the clip on a new object at that point; the object stays in the level.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			GameObject player = new GameObject("One shot audio");
			player.transform.position = position;
			player.AddComponent<AudioSource>().clip = clip;
			player.GetComponent<AudioSource>().Play();
			Engine.Add(player);
		}
	}

	public class Animation : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class GUIText : Component
	{
		public string text;
	}

	public class Texture2D : Object
	{
	}

	/// <summary>Plays for its duration in frame time and shows nothing.</summary>
	public class MovieTexture : Object
	{
		public float duration;
		float end = -1;

		public bool isPlaying { get { return Time.time < end - 0.0001f; } }

		public void Play()
		{
			end = Time.time + duration;
		}
	}
}
