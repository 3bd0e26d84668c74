// Stand-in of the engine's frame loop: not part of the engine's interface. The player (example/)
// and the tests drive it: they start scenes, feed input, run frames and read what would be shown.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static string _levelToLoad;
		internal static bool _quitRequested, _quitCancelled;
		private static readonly Queue<Action> _input = new Queue<Action>();

		/// <summary>Adds the scripts that a scene holds, given the scene's name.</summary>
		public static Action<string> SceneBuilder;
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Log = new List<string>();
		public static bool HasQuit { get; private set; }

		public static IEnumerable<GameObject> Objects { get { return _objects; } }

		internal static void Print(string line)
		{
			Log.Add(line);
			Output?.Invoke(line);
		}

		/// <summary>Unloads the running scene, keeping DontDestroyOnLoad objects, and builds the new one.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in _objects.Where(o => o.transform.parent == null && !o._keepOnLoad).ToList())
				go.DestroyNow();
			Print("Scene loaded: " + name);
			SceneBuilder?.Invoke(name);
		}

		/// <summary>Runs one frame: Start before a component's first Update, then Update on every
		/// active object, then the destroys that are due, a level load and a quit that were asked for.</summary>
		public static void Frame(float deltaTime)
		{
			if (_input.Count > 0) _input.Dequeue()();
			Time.deltaTime = deltaTime;
			foreach (GameObject go in _objects.ToList())
			{
				foreach (Component c in go._components.ToList())
				{
					if (c._destroyed || go._destroyed || !go.activeInHierarchy) continue;
					if (!c._started) { c._started = true; c.Call("Start"); }
					if (!c._destroyed) c.Call("Update");
				}
			}
			for (int i = _destroyQueue.Count - 1; i >= 0; i--)
			{
				KeyValuePair<Object, float> entry = _destroyQueue[i];
				float left = entry.Value - deltaTime;
				if (left > 0) { _destroyQueue[i] = new KeyValuePair<Object, float>(entry.Key, left); continue; }
				_destroyQueue.RemoveAt(i);
				entry.Key.DestroyNow();
			}
			if (_levelToLoad != null)
			{
				string level = _levelToLoad;
				_levelToLoad = null;
				LoadScene(level);
			}
			if (_quitRequested) Quit();
			Input._down = Input._up = false;
			Input._keyUp = KeyCode.None;
			Input.inputString = "";
		}

		/// <summary>The engine's quit: every OnApplicationQuit runs, and the game may cancel it.</summary>
		public static void Quit()
		{
			_quitRequested = _quitCancelled = false;
			foreach (Component c in _objects.ToList().SelectMany(o => o._components.ToList()))
				c.Call("OnApplicationQuit");
			if (!_quitCancelled)
			{
				HasQuit = true;
				Print("Application quit");
			}
		}

		/// <summary>Mouse positions are screen pixels with the origin at the bottom left; each call
		/// takes effect on one of the next frames, in order.</summary>
		public static void Move(float x, float y)
		{
			_input.Enqueue(() => Input.mousePosition = new Vector3(x, y, 0));
		}

		/// <summary>Down on one frame, up on the next.</summary>
		public static void Click(float x, float y)
		{
			_input.Enqueue(() => { Input.mousePosition = new Vector3(x, y, 0); Input._down = true; });
			_input.Enqueue(() => Input._up = true);
		}

		public static void Key(KeyCode key)
		{
			_input.Enqueue(() => Input._keyUp = key);
		}

		public static void Type(string text)
		{
			_input.Enqueue(() => Input.inputString = text);
		}

		/// <summary>Drops every object, kept ones too, and every pending request; for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects.ToList()) go.DestroyNow();
			_destroyQueue.Clear();
			_input.Clear();
			_levelToLoad = null;
			_quitRequested = HasQuit = false;
			Log.Clear();
		}
	}
}
