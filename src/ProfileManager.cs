using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// The players, saved in the persistent data folder: profiles.xml names them and the active one,
/// and each has its own player file. With no player a default profile stands in, unsaved.
/// </summary>
class ProfileManager
{
	private static ProfileManager _instance;

	private List<PlayerProfile> _players = new List<PlayerProfile>();
	private PlayerProfile _active;
	public bool _tempProfileAdded;

	public static ProfileManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new ProfileManager();
			_instance.Load();
		}
		return _instance;
	}

	private static string MainFile()
	{
		return Application.persistentDataPath + "/profiles.xml";
	}

	/// <summary>
	/// A main file that does not read back is marked in the Singleton and no player is read; a
	/// player file that does not read back is listed there and its player left out.
	/// </summary>
	private void Load()
	{
		string activeName = null;
		if(File.Exists(MainFile()))
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(MainFile());
				activeName = doc.DocumentElement.GetAttribute("active");
				foreach(XmlNode node in doc.GetElementsByTagName("Player"))
				{
					PlayerProfile profile = new PlayerProfile(node.Attributes.GetNamedItem("name").Value);
					if(profile.ReadsBack())
					{
						_players.Add(profile);
					}
					else
					{
						Singleton.GetInstance()._corruptedFiles.Add(profile.FilePath());
					}
				}
			}
			catch(XmlException)
			{
				Singleton.GetInstance()._mainFileCorrupted = true;
				_players.Clear();
			}
		}

		_active = _players.Find(p => p._playername == activeName);
		if(_active == null && _players.Count > 0)
		{
			_active = _players[0];
		}
		if(_active == null)
		{
			_active = new PlayerProfile(ConsVariable.DefaultProfile);
			_players.Add(_active);
			_tempProfileAdded = true;
		}
	}

	private void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("Profiles");
		root.SetAttribute("active", _active._playername);
		foreach(PlayerProfile profile in _players)
		{
			XmlElement player = doc.CreateElement("Player");
			player.SetAttribute("name", profile._playername);
			root.AppendChild(player);
		}
		doc.AppendChild(root);
		doc.Save(MainFile());
	}

	public PlayerProfile GetActiveProfile()
	{
		return _active;
	}

	public List<PlayerProfile> GetAllPlayers()
	{
		return _players;
	}

	/// <summary>
	/// Makes a new profile, or takes the one of that name, and makes it the active one. The stand-in
	/// default profile goes.
	/// </summary>
	public void AddProfile(string name)
	{
		if(_tempProfileAdded)
		{
			_players.Clear();
			_tempProfileAdded = false;
		}
		PlayerProfile profile = _players.Find(p => p._playername == name);
		if(profile == null)
		{
			profile = new PlayerProfile(name);
			profile._newProfile = true;
			profile.Save();
			_players.Add(profile);
		}
		_active = profile;
		Save();
	}

	public void SelectProfile(string name)
	{
		_active = _players.Find(p => p._playername == name);
		Save();
	}
}
