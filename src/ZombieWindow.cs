using UnityEngine;

/// <summary>
/// Keeps the level's side quest and tells it at the top of the screen.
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
		GameObject root = new GameObject("side quest");
		AddText(root, strings.GetStringFromTable(_sideQuestTitle), "FontChizz34", 710);
		AddText(root, strings.GetStringFromTable(_sideQuestText), "FontChizz22", 675);
		if(_sideQuestLevel != -1)
		{
			AddText(root, strings.GetStringFromTable("sidequest_level") + " " + _sideQuestLevel, "FontChizz22", 645);
		}
	}

	/// <summary>
	/// A text centred across the screen at y from the bottom.
	/// </summary>
	private void AddText(GameObject root, string text, string font, float y)
	{
		Text t = new Text();
		t.NormalText(text, root, font, TextWrapMode.NONE, 600);
		t.SetPosition(512, y, ConsVariable.QueueNumbers);
		t.SetColor(ConsVariable.lightyellow);
	}
}
