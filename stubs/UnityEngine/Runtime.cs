// Stand-in of the engine: screen, application, time, input, random numbers and the log, all set by
// the Engine driver rather than by a device.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { None, Q, R, S, W }

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;
		public static Resolution currentResolution = new Resolution { width = 1024, height = 768 };
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string dataPath = Path.GetFullPath("Assets");
		public static string persistentDataPath = Path.GetFullPath("SaveData");

		/// <summary>Asks to quit at the end of the frame; OnApplicationQuit may cancel it.</summary>
		public static void Quit() { Engine._quitRequested = true; }

		public static void CancelQuit() { Engine._quitCancelled = true; }

		/// <summary>The scene is swapped at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine._levelToLoad = name; }

		public static void LoadLevelAsync(string name) { Engine._levelToLoad = name; }
	}

	public static class Time
	{
		private static readonly Stopwatch Clock = Stopwatch.StartNew();
		public static float deltaTime;
		public static float realtimeSinceStartup { get { return (float)Clock.Elapsed.TotalSeconds; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static string inputString = "";
		internal static bool _down, _up;
		internal static KeyCode _keyUp;

		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && _keyUp == key; }
		public static bool GetButtonDown(string button) { return button == "Fire1" && _down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
	}

	public static class Random
	{
		private static readonly System.Random Source = new System.Random();

		public static float Range(float min, float max) { return min + (float)Source.NextDouble() * (max - min); }

		/// <summary>The upper bound is left out.</summary>
		public static int Range(int min, int max) { return max <= min ? min : Source.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message?.ToString()); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}
}
