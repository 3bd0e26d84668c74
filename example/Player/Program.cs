/*
 * Reads options and a scene name from the arguments, hands Scenes.Build to the engine as its scene
 * builder, loads the scene, then runs one engine call per input line until input ends or the
 * engine has quit. Time advances only through frames commands, each frame 0.02 seconds long.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the game's scenes without the engine: starts one by name, then reads commands from
/// standard input, one a line (see README.md).
/// </summary>
static class Program
{
	private const float FRAME_SECONDS = 0.02f;

	static int Main(string[] args)
	{
		string scene = null;
		for(int i = 0; i < args.Length; i++)
		{
			switch(args[i])
			{
				case "--screen":
					// For --screen 800x600 the value splits into 800 and 600, and both the screen
					// and its reported resolution take them.
					string[] size = args[++i].Split('x');
					Screen.width = Screen.currentResolution.width = int.Parse(size[0]);
					Screen.height = Screen.currentResolution.height = int.Parse(size[1]);
					break;
				case "--data": Application.dataPath = Path.GetFullPath(args[++i]); break;
				case "--save": Application.persistentDataPath = Path.GetFullPath(args[++i]); break;
				// Any argument that is not an option names the scene, and the last such argument
				// wins.
				default: scene = args[i]; break;
			}
		}
		if(scene == null)
		{
			Console.Error.WriteLine("usage: Player SCENE [--screen WxH] [--data ASSETS_DIR] [--save SAVE_DIR]");
			return 2;
		}

		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadScene(scene);
		string line;
		while(!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			// The line splits into at most two parts: 'click 10 20' gives the command click and
			// the rest '10 20', which xy splits into 10 and 20.
			string[] words = line.Trim().Split(' ', 2);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			string[] xy = rest.Split(' ');
			switch(words[0])
			{
				case "frames":
					for(int n = int.Parse(rest); n > 0 && !Engine.HasQuit; n--)
					{
						Engine.Frame(FRAME_SECONDS);
					}
					break;
				case "move": Engine.Move(float.Parse(xy[0]), float.Parse(xy[1])); break;
				case "click": Engine.Click(float.Parse(xy[0]), float.Parse(xy[1])); break;
				case "key": Engine.Key(Enum.Parse<KeyCode>(rest)); break;
				case "type": Engine.Type(rest); break;
				case "fullscreen": Screen.fullScreen = !Screen.fullScreen; break;
				case "dump": Scenes.Dump(); break;
				case "quit": Engine.Quit(); break;
				case "": break;
				default: Console.Error.WriteLine("unknown command: " + line); break;
			}
		}
		return 0;
	}
}
