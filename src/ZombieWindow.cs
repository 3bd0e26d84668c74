using UnityEngine;

/// <summary>
/// Keeps the level's side quest and tells it.
/// </summary>
class ZombieWindow
{
	public string _sideQuestTitle;
	public string _sideQuestText;
	public int _sideQuestLevel;

	/// <summary>
	/// title and text are string table keys; level is the station's level, -1 for none.
	/// </summary>
	public void SetSideQuestInfo(string title, string text, int level)
	{
		_sideQuestTitle = title;
		_sideQuestText = text;
		_sideQuestLevel = level;
	}

	public void ShowSideQuestInfo()
	{
		StringManager strings = Singleton.GetInstance()._stringManager;
		Debug.Log(strings.GetStringFromTable(_sideQuestTitle) + ": " + strings.GetStringFromTable(_sideQuestText));
	}
}
