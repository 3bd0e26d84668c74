using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh as the player does, with an empty persistent data folder, and reads
/// what the screen would show.
/// </summary>
static class TestGame
{
	public static readonly string Assets = FindAssets();

	/// <summary>
	/// Every folder that a run of the tests makes, emptied when the run starts.
	/// </summary>
	private static readonly string Scratch = MakeScratch();

	private static string MakeScratch()
	{
		string scratch = Path.Combine(Path.GetTempPath(), "game-tests");
		if(Directory.Exists(scratch))
		{
			Directory.Delete(scratch, true);
		}
		return scratch;
	}

	private static string FindAssets()
	{
		string dir = AppContext.BaseDirectory;
		while(!Directory.Exists(Path.Combine(dir, "Assets", "Resources")))
		{
			dir = Path.GetDirectoryName(dir);
		}
		return Path.Combine(dir, "Assets");
	}

	/// <summary>
	/// Forgets the game's singletons and every object, then loads the scene (none for null).
	/// </summary>
	public static void Start(string scene = null, int width = 1024, int height = 768, string dataPath = null, bool keepSave = false)
	{
		Engine.Reset();
		typeof(Singleton).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(ProfileManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Screen.width = Screen.currentResolution.width = width;
		Screen.height = Screen.currentResolution.height = height;
		Screen.fullScreen = false;
		// Fixed at the class's first use in a run, as each run of the game is a new process.
		GameConstants.HUD_SCALE = new Vector3(width / 1024f, height / 768f, 1);
		Application.dataPath = dataPath ?? Assets;
		if(!keepSave)
		{
			Application.persistentDataPath = Path.Combine(Scratch, Guid.NewGuid().ToString("N"));
		}
		// A script's exception is logged and the frame goes on, as in the engine; here it fails the test.
		Engine.Output = line => Assert.False(line.StartsWith("Exception"), line);
		Engine.SceneBuilder = Scenes.Build;
		if(scene != null)
		{
			Engine.LoadScene(scene);
		}
	}

	/// <summary>
	/// A new data folder holding a copy of the game's, for a test's own files.
	/// </summary>
	public static string DataCopy()
	{
		string data = Path.Combine(Scratch, Guid.NewGuid().ToString("N"));
		foreach(string file in Directory.GetFiles(Assets, "*", SearchOption.AllDirectories))
		{
			string copy = data + file.Substring(Assets.Length);
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		return data;
	}

	public static void Frames(int count)
	{
		for(int i = 0; i < count; i++)
		{
			Engine.Frame(0.02f);
		}
	}

	/// <summary>
	/// Down, up, and a frame after.
	/// </summary>
	public static void Click(float x, float y)
	{
		Engine.Click(x, y);
		Frames(3);
	}

	/// <summary>
	/// The shown texts, their line breaks as spaces.
	/// </summary>
	public static List<string> Texts()
	{
		return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<GUIText>())
			.Where(t => t != null).Select(t => t.text.Replace("\n", " ")).ToList();
	}

	/// <summary>
	/// The shown picture of the object with this name, or null.
	/// </summary>
	public static GUITexture Shown(string name)
	{
		return Engine.Objects.Where(o => o.activeInHierarchy && o.name == name)
			.Select(o => o.GetComponent<GUITexture>()).FirstOrDefault(t => t != null);
	}

	/// <summary>
	/// The depth of each shown sprite and text, by the name of its parent ("" for none).
	/// </summary>
	public static ILookup<string, float> Depths()
	{
		return Engine.Objects.Where(o => o.activeInHierarchy && (o.GetComponent<GUITexture>() != null || o.GetComponent<GUIText>() != null))
			.ToLookup(o => o.transform.parent == null ? string.Empty : o.transform.parent.gameObject.name, o => o.transform.position.z);
	}

	/// <summary>
	/// Whether every shown part of the window draws above every shown object outside it.
	/// </summary>
	public static bool OnTop(string window)
	{
		ILookup<string, float> depths = Depths();
		return depths.Where(d => d.Key != window).SelectMany(d => d).Max() < depths[window].Min();
	}

	public static List<string> LoadedScenes()
	{
		return Engine.Log.Where(l => l.StartsWith("Scene loaded: ")).Select(l => l.Substring(14)).ToList();
	}
}
