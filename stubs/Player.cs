// Stand-in for the Unity player: scenes, the frame loop, coroutines, time, screen, input and PlayerPrefs.
// Not Unity. The host (example/) registers the scenes, feeds the input and asks for frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<Exception> errors = new List<Exception>();
		public static bool quit;
		public static List<string> drawn = new List<string>();
		static List<string> drawing = new List<string>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string levelToLoad;
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
			public int frame;
		}

		public static IEnumerable<GameObject> Scene() { return objects.Where(g => g).ToList(); }

		internal static void Add(GameObject g) { objects.Add(g); }

		// Makes an object and its children an asset (a prefab): kept out of the scene, copied by Instantiate.
		public static void MakeAsset(GameObject g)
		{
			g.asset = true;
			objects.Remove(g);
			foreach (Transform child in g.transform.children) MakeAsset(child.gameObject);
		}

		public static void LoadLevel(string name)
		{
			foreach (GameObject g in Scene()) g.Kill();
			objects.Clear();
			routines.Clear();
			scenes[name]();
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			errors.Add(e);
			System.Console.WriteLine(e);
		}

		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		// Calls a message method by name, whatever its visibility; an exception is printed and the frame goes on.
		static object Call(MonoBehaviour b, string name, object argument = null)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument }); }
			catch (TargetInvocationException e) { Report(e); return null; }
		}

		internal static void Send(GameObject g, string name, object argument)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) if (Runs(b)) Call(b, name, argument);
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour b) Call(b, "Awake");
		}

		static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.active && !b.gameObject.asset; }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body, frame = frame };
			if (Step(r)) routines.Add(r);
			return new Coroutine();
		}

		static bool Step(Routine r)
		{
			try { if (!r.body.MoveNext()) return false; }
			catch (Exception e) { Report(e); return false; }
			// Only WaitForSeconds delays a routine; any other value, a Coroutine from
			// StartCoroutine included, resumes it the next frame, whereas Unity waits for a
			// yielded Coroutine to finish.
			r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
			return true;
		}

		internal static void StopCoroutines(GameObject g) { routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, g)); }

		internal static void Destroy(Object o) { doomed.Add(o); }

		static void Phase(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour b in behaviours) if (Runs(b) && b.started) Call(b, message);
			Flush();
		}

		static void Flush()
		{
			foreach (Object o in doomed.ToList()) o.Kill();
			doomed.Clear();
		}

		internal static void Draw(string what) { drawing.Add(what); }

		// One frame: Start for what has not started, Update, coroutines, LateUpdate, OnGUI.
		public static void Frame()
		{
			frame++;
			Time.fixedTime += Time.deltaTime;
			List<MonoBehaviour> behaviours = Scene().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => Runs(b) && !b.started))
			{
				b.started = true;
				if (Call(b, "Start") is IEnumerator body) b.StartCoroutine_Auto(body);
			}
			Flush();
			Phase(behaviours, "Update");
			foreach (Routine r in routines.ToList())
			{
				if (!routines.Contains(r) || r.frame == frame || (r.wait -= Time.deltaTime) > 1e-4f) continue;
				if (!Runs(r.owner) || !Step(r)) routines.Remove(r);
				else r.frame = frame;
			}
			Flush();
			Phase(behaviours, "LateUpdate");
			drawing = new List<string>();
			Phase(behaviours, "OnGUI");
			drawn = drawing;
			Input.NextFrame();
			objects.RemoveAll(g => !g);
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				LoadLevel(name);
			}
		}

		internal static void QueueLevel(string name) { levelToLoad = name; }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Player.QueueLevel(name); }
		/// <summary>
		/// Only sets Player.quit, which the host checks between commands and between the frames of
		/// a wait; Unity closes the application instead.
		/// </summary>
		public static void Quit() { Player.quit = true; }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed 1/30 second every frame, unlike Unity, which measures the real time of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 1 / 30f; } }
		/// <summary>
		/// Nothing in this stub reads timeScale, so changing it leaves deltaTime as it is; in Unity
		/// it scales deltaTime.
		/// </summary>
		public static float timeScale = 1;
		public static float fixedTime;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 768 screen, where Unity reports the real window or display size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// Touches as the host gives them; the first touch also acts as mouse button 0, as on a phone.
	public static class Input
	{
		internal static List<Touch> touches = new List<Touch>();
		static readonly HashSet<string> keys = new HashSet<string>();
		static Vector3 mouse;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Ended; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetKeyDown(string name) { return keys.Contains(name); }

		// Host side: a finger goes down at a point in pixels, is lifted, or a key is pressed, for the next frame.
		public static void PressTouch(Vector2 position)
		{
			touches = new List<Touch> { new Touch { fingerId = 0, position = position, phase = TouchPhase.Began } };
			mouse = position;
		}

		public static void ReleaseTouch()
		{
			touches = touches.Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Ended }).ToList();
		}

		public static void PressKey(string name) { keys.Add(name); }

		internal static void NextFrame()
		{
			keys.Clear();
			touches = touches.Where(t => t.phase != TouchPhase.Ended)
				.Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToList();
		}
	}

	// Kept in a plain text file, a "key=value" line each: UNITY_PLAYERPREFS names it (default PlayerPrefs.txt).
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
							values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Every change rewrites the whole file at once, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save or quitting.
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
	}
}

namespace UnityScript.Lang
{
	// Stand-in for UnityScript's dynamic Array: a growable list of objects.
	public class Array : System.Collections.Generic.List<object>
	{
		public int length { get { return Count; } }
	}
}
