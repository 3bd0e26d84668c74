using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// One player's saved data: a Player element with the new-profile flag and the queued cutscene,
/// holding a Level element a level with its state, score, served and escaped counts.
/// </summary>
class PlayerProfile
{
	public string _playername;
	public bool _newProfile;
	public Dictionary<string, int> _levelStates = new Dictionary<string, int>();
	public Dictionary<string, int> _scores = new Dictionary<string, int>();
	public Dictionary<string, int> _served = new Dictionary<string, int>();
	public Dictionary<string, int> _escaped = new Dictionary<string, int>();

	public PlayerProfile(string name)
	{
		_playername = name;
	}

	public string FilePath()
	{
		return Application.persistentDataPath + "/player_" + _playername + ".xml";
	}

	/// <summary>
	/// The saved file, or an empty Player element for a profile not saved yet.
	/// </summary>
	private XmlDocument Read()
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		if(File.Exists(FilePath()))
		{
			doc.Load(FilePath());
		}
		else
		{
			doc.AppendChild(doc.CreateElement("Player"));
		}
		return doc;
	}

	public bool ReadsBack()
	{
		try
		{
			_newProfile = Read().DocumentElement.GetAttribute("new") == "True";
			return true;
		}
		catch(XmlException)
		{
			return false;
		}
	}

	public void Save()
	{
		Write(Read());
	}

	private void Write(XmlDocument doc)
	{
		doc.DocumentElement.SetAttribute("new", _newProfile.ToString());
		Directory.CreateDirectory(Application.persistentDataPath);
		doc.Save(FilePath());
	}

	private void LoadLevelValues(string attribute, Dictionary<string, int> values)
	{
		values.Clear();
		foreach(XmlNode node in Read().GetElementsByTagName("Level"))
		{
			XmlNode value = node.Attributes.GetNamedItem(attribute);
			if(value != null)
			{
				values[node.Attributes.GetNamedItem("name").Value] = int.Parse(value.Value);
			}
		}
	}

	public void LoadLevelStates()
	{
		LoadLevelValues("state", _levelStates);
	}

	public void LoadScoreData()
	{
		LoadLevelValues("score", _scores);
	}

	public void LoadServedData()
	{
		LoadLevelValues("served", _served);
	}

	public void LoadEscapedData()
	{
		LoadLevelValues("escaped", _escaped);
	}

	/// <summary>
	/// The queued cutscene's scene, or an empty string.
	/// </summary>
	public string LoadCutsceneQueue()
	{
		return Read().DocumentElement.GetAttribute("cutscene");
	}

	public void SaveCutsceneQueue(string scene)
	{
		XmlDocument doc = Read();
		doc.DocumentElement.SetAttribute("cutscene", scene);
		Write(doc);
	}
}
