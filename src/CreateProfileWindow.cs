using UnityEngine;

/// <summary>
/// Takes a typed name and makes it a new profile, which becomes the active one; an empty name is
/// refused. Closing it closes the profiles window too.
/// </summary>
class CreateProfileWindow : Window
{
	private const int MAX_NAME_LENGTH = 12;
	private string _typed = string.Empty;

	public void Initialize()
	{
		Build("create window", this);
		AddButton("OK", 180, 230, "CreateProfile");
		_root.AddComponent<NameInput>()._window = this;
	}

	public void Type(string characters)
	{
		foreach(char c in characters)
		{
			if(c == '\b' && _typed.Length > 0)
			{
				_typed = _typed.Substring(0, _typed.Length - 1);
			}
			else if(!char.IsControl(c) && _typed.Length < MAX_NAME_LENGTH)
			{
				_typed += c;
			}
		}
		_text.SetText(_typed);
	}

	public void CreateProfile()
	{
		string name = _typed.Trim();
		if(name == string.Empty)
		{
			return;
		}
		ProfileManager.GetInstance().AddProfile(name);
		_typed = string.Empty;
		_text.SetText(_typed);
		Hide();
		if(Singleton.GetInstance()._profileWindow != null)
		{
			Singleton.GetInstance()._profileWindow.Hide();
		}
	}
}

/// <summary>
/// Hands the characters typed this frame to the create-profile window while it is shown.
/// </summary>
class NameInput : MonoBehaviour
{
	public CreateProfileWindow _window;

	void Update()
	{
		if(Input.inputString != string.Empty)
		{
			_window.Type(Input.inputString);
		}
	}
}
