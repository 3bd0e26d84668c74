using UnityEngine;
using System.IO;
using System.Xml;

/// <summary>
/// The player's options: screen size, fullscreen and volumes, saved as options.xml in the
/// persistent data folder and handed to the Singleton on load.
/// </summary>
class OptionsData
{
	public float _screenWidth = GameConstants.SCREEN_WIDTH;
	public float _screenHeight = GameConstants.SCREEN_HEIGHT;
	public bool _fullscreen;
	public float _bgmVolume = 1f;
	public float _sfxVolume = 1f;

	private string FilePath()
	{
		return Application.persistentDataPath + "/options.xml";
	}

	public void SetScreenSize(float width, float height)
	{
		_screenWidth = width;
		_screenHeight = height;
	}

	public void LoadData()
	{
		if(File.Exists(FilePath()))
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(FilePath());
			XmlAttributeCollection att = doc.DocumentElement.Attributes;
			_fullscreen = bool.Parse(att.GetNamedItem("fullscreen").Value);
			_bgmVolume = float.Parse(att.GetNamedItem("bgm").Value);
			_sfxVolume = float.Parse(att.GetNamedItem("sfx").Value);
		}

		Singleton.GetInstance()._BGMvolume = _bgmVolume;
		Singleton.GetInstance()._SFXvolume = _sfxVolume;
		Singleton.GetInstance()._fullscreen = _fullscreen;
		Screen.fullScreen = _fullscreen;
	}

	public void SaveData()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("Options");
		root.SetAttribute("fullscreen", _fullscreen.ToString());
		root.SetAttribute("bgm", _bgmVolume.ToString());
		root.SetAttribute("sfx", _sfxVolume.ToString());
		doc.AppendChild(root);
		doc.Save(FilePath());
	}

	/// <summary>
	/// Takes a fullscreen change made outside the options window and saves it.
	/// </summary>
	public void UpdateFullscreen()
	{
		_fullscreen = Screen.fullScreen;
		Singleton.GetInstance()._fullscreen = _fullscreen;
		SaveData();
	}
}
