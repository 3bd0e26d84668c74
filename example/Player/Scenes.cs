/*
 * Build gives each started scene a root object named after it and adds that scene's script. A name
 * outside the fixed list becomes a level scene only when the level data loads and holds that name;
 * otherwise the scene stays empty with a note. Dump prints the active objects' sprites, texts and
 * quads by ascending z, then their playing sounds. It formats numbers with the invariant culture,
 * so decimals always use a dot.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part of starting a scene: adds the script that the scene holds, and prints what
/// the screen would show.
/// </summary>
static class Scenes
{
	public static void Build(string name)
	{
		GameObject root = new GameObject(name);
		switch(name)
		{
			case "Splash": root.AddComponent<SplashScreen>(); break;
			case "mainmenu": root.AddComponent<MainMenu>(); break;
			case "howtobury": root.AddComponent<HowToBury>(); break;
			case "Flush": root.AddComponent<Flush>(); break;
			case "SpeedTest": root.AddComponent<SpeedTest>().spriteCount = 10; break;
			default:
				// The && stops before the level lookup when the level data resource is absent.
				if(Resources.Load("Images/LevelDetails/flleveldata") != null && new QLSManager().GetLevelDetails(name) != null)
				{
					root.AddComponent<LevelScene>()._levelName = name;
				}
				else
				{
					Engine.Output?.Invoke("(scene " + name + " holds no script of this code: it stays empty)");
				}
				break;
		}
	}

	/// <summary>
	/// Every shown sprite, text and quad, by depth, and every playing sound.
	/// </summary>
	public static void Dump()
	{
		// The list is taken once, so the drawing pass and the sound pass see the same objects.
		var shown = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
		foreach(GameObject o in shown.OrderBy(o => o.transform.position.z))
		{
			GUITexture t = o.GetComponent<GUITexture>();
			GUIText s = o.GetComponent<GUIText>();
			MeshRenderer q = o.GetComponent<MeshRenderer>();
			if(t != null)
			{
				Engine.Output(string.Format(CultureInfo.InvariantCulture, "sprite {0} texture={1} rect={2} depth={3} alpha={4:0.##}",
					o.name, t.texture == null ? "none" : t.texture.name, t.pixelInset, o.transform.position.z, t.color.a));
			}
			if(s != null && s.text != string.Empty)
			{
				// Newlines are escaped so each text stays on one output line.
				Engine.Output(string.Format(CultureInfo.InvariantCulture, "text \"{0}\" at ({1}, {2}) size={3}",
					s.text.Replace("\n", "\\n"), o.transform.position.x, o.transform.position.y, s.fontSize));
			}
			if(q != null)
			{
				Texture texture = q.material.mainTexture;
				Engine.Output(string.Format(CultureInfo.InvariantCulture, "quad {0} texture={1} position=({2:0.###}, {3:0.###}, {4})",
					o.name, texture == null ? "none" : texture.name, o.transform.position.x, o.transform.position.y, o.transform.position.z));
			}
		}
		// Sounds come from every active object, whether or not it draws anything.
		foreach(AudioSource a in shown.SelectMany(o => o.GetComponents<AudioSource>()).Where(a => a.isPlaying))
		{
			Engine.Output(string.Format(CultureInfo.InvariantCulture, "sound {0} loop={1} volume={2:0.##} mute={3}",
				a.clip == null ? "none" : a.clip.name, a.loop, a.volume, a.mute));
		}
	}
}
