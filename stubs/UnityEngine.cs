// Stand-in for the Unity engine, which is not rebuilt here: just the part of UnityEngine that the
// scripts in src/ call, and a frame loop (Engine) with which the start does the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI { }

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static float Distance (Vector3 a, Vector3 b) => MathF.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>Touches are set by the start.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches[index];
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	/// <summary>Keeps the textures drawn in the current frame's OnGUI.</summary>
	public static class GUI
	{
		public static List<Texture2D> drawn = new List<Texture2D> ();
		public static void DrawTexture (Rect position, Texture2D image) => drawn.Add (image);
	}

	/// <summary>Integers kept as key=value lines in a small file beside the program.</summary>
	public static class PlayerPrefs
	{
		public static string path = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> Load () => File.Exists (path) ? File.ReadAllLines (path).Select (line => line.Split ('=')).ToDictionary (pair => pair[0], pair => int.Parse (pair[1])) : new Dictionary<string, int> ();
		public static int GetInt (string key) => Load ().GetValueOrDefault (key);
		public static void SetInt (string key, int value)
		{
			var prefs = Load ();
			prefs[key] = value;
			File.WriteAllLines (path, prefs.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Object
	{
		public string name;

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject (original.name + "(Clone)") { tag = original.tag };
			copy.transform.position = position;
			foreach (var component in original.components) {
				var clone = (Component)component.MemberwiseClone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			return copy;
		}

		/// <summary>Removes the object at the end of the frame and stops its coroutines.</summary>
		public static void Destroy (Object obj) => Engine.destroyed.Add (obj);
	}

	public class Texture2D : Object { }

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform = new Transform ();
		internal List<Component> components = new List<Component> ();

		/// <summary>A prefab is made with inScene false: it stays out of the scene until instantiated.</summary>
		public GameObject (string name, bool inScene = true)
		{
			this.name = name;
			if (inScene) {
				Engine.objects.Add (this);
			}
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();
		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.name == name);
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where (o => o.tag == tag).ToArray ();
	}

	/// <summary>Position and a turn about the vertical axis (eulerAngles.y, degrees); no other rotation.</summary>
	public class Transform
	{
		public Vector3 position;
		public Vector3 eulerAngles;

		public void LookAt (Vector3 point) => eulerAngles.y = MathF.Atan2 (point.x - position.x, point.z - position.z) * 180 / MathF.PI;
		public void Rotate (float x, float y, float z) => eulerAngles.y += y;

		/// <summary>Moves along its own axes: z forward, x right, y up.</summary>
		public void Translate (float x, float y, float z)
		{
			float turn = eulerAngles.y * MathF.PI / 180;
			position = new Vector3 (position.x + x * MathF.Cos (turn) + z * MathF.Sin (turn), position.y + y, position.z + z * MathF.Cos (turn) - x * MathF.Sin (turn));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		/// <summary>There is no hierarchy here: the object's own component.</summary>
		public T GetComponentInChildren<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public void StartCoroutine (IEnumerator routine) => Engine.Resume (this, routine);
		public static void print (object message) => Debug.Log (message);
	}

	/// <summary>Remembers the clip it was last told to play.</summary>
	public class Animation : Component
	{
		public string playing;
		public void Play (string animation) => playing = animation;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>The frame loop, at a fixed time step.</summary>
	public static class Engine
	{
		public const float deltaTime = 0.02f;
		public static int frameCount;
		public static float time => frameCount * deltaTime;
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> destroyed = new List<Object> ();
		static List<(MonoBehaviour owner, IEnumerator routine, float at)> coroutines = new List<(MonoBehaviour, IEnumerator, float)> ();

		internal static void Resume (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				coroutines.Add ((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}

		/// <summary>Start for each behaviour new to the scene, Update, the coroutines whose wait is over, OnGUI, then the destroys.</summary>
		public static void Frame ()
		{
			frameCount++;
			var behaviours = objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
			foreach (var behaviour in behaviours.Where (b => !b.started)) {
				behaviour.started = true;
				Call (behaviour, "Start");
			}
			behaviours.ForEach (behaviour => Call (behaviour, "Update"));
			foreach (var coroutine in coroutines.Where (c => c.at <= time + deltaTime / 2).ToList ()) {
				coroutines.Remove (coroutine);
				Resume (coroutine.owner, coroutine.routine);
			}
			GUI.drawn.Clear ();
			behaviours.ForEach (behaviour => Call (behaviour, "OnGUI"));
			foreach (var obj in destroyed) {
				objects.Remove (obj as GameObject);
				coroutines.RemoveAll (c => c.owner.gameObject == obj);
			}
			destroyed.Clear ();
		}

		static void Call (MonoBehaviour behaviour, string method) => behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (behaviour, null);

		/// <summary>Empties the scene, for a new one.</summary>
		public static void Reset ()
		{
			objects.Clear ();
			coroutines.Clear ();
			destroyed.Clear ();
			frameCount = 0;
			Input.touches = new Touch[0];
		}
	}
}
