// Stand-in of the engine: assets read from files under Application.dataPath + "/Resources", and
// sound sources that keep their state with no sound device.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes;
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public override string ToString() { return text; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool mute;
		public float panLevel;
		public int priority;
		public float dopplerLevel;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class Resources
	{
		private static readonly string[] Extensions = { ".xml", ".txt", ".bytes", ".png", ".wav", ".prefab" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>The first file named path plus a known extension whose asset is of the type;
		/// null when there is none.</summary>
		public static Object Load(string path, Type type)
		{
			string basePath = Path.Combine(Application.dataPath, "Resources", path);
			foreach (string ext in Extensions)
			{
				string file = basePath + ext;
				if (!File.Exists(file)) continue;
				Object asset = Read(file, ext);
				if (type.IsInstanceOfType(asset)) { asset.name = Path.GetFileName(path); return asset; }
			}
			return null;
		}

		private static Object Read(string file, string ext)
		{
			byte[] data = File.ReadAllBytes(file);
			switch (ext)
			{
				case ".png":
					Texture2D tex = new Texture2D(2, 2);
					tex.LoadImage(data);
					return tex;
				case ".wav":
					// The byte rate stands at offset 28 of a plain 44-byte header.
					return new AudioClip { length = (data.Length - 44) / (float)BitConverter.ToInt32(data, 28) };
				case ".prefab":
					// One component type of this namespace a line.
					GameObject prefab = new GameObject(Path.GetFileNameWithoutExtension(file), false);
					foreach (string line in File.ReadAllLines(file).Where(l => l.Trim() != ""))
						prefab.AddComponent(Type.GetType("UnityEngine." + line.Trim(), true));
					return prefab;
				default:
					return new TextAsset { bytes = data };
			}
		}

		/// <summary>Nothing is cached here, so there is nothing to unload.</summary>
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Reads a file:// URL from disk in the background.</summary>
	public class WWW
	{
		private readonly Task<byte[]> _read;

		public WWW(string url)
		{
			_read = Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath));
		}

		public bool isDone { get { return _read.IsCompleted; } }

		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(_read.Result);
				return tex;
			}
		}
	}
}
