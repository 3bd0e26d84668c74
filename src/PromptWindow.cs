/// <summary>
/// Tells the player something, with one button that runs the confirmation action. With
/// _repeatName the create-profile window is asked to show again after it.
/// </summary>
class PromptWindow : Window
{
	public bool _repeatName;
	private Button _button;

	public void Initialize()
	{
		Build("prompt window", this);
		_button = AddButton("OK", 180, 230, "Close");
	}

	/// <summary>
	/// Shows the window; with lookUp the title, the text and the button's label are string table
	/// keys.
	/// </summary>
	public void SetString(string title, string text, string button, bool lookUp)
	{
		SetTexts(title, text, lookUp, lookUp);
		_button._buttonText.SetText(lookUp ? Singleton.GetInstance()._stringManager.GetStringFromTable(button) : button);
		Show();
	}

	public void Close()
	{
		Confirm();
		if(_repeatName && Singleton.GetInstance()._createWindow != null)
		{
			Singleton.GetInstance()._createWindow.Show();
		}
		_repeatName = false;
	}
}
