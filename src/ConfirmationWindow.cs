/// <summary>
/// Asks yes or no; yes runs the confirmation action.
/// </summary>
class ConfirmationWindow : Window
{
	public void Initialize()
	{
		Build("confirmation window", this);
		AddButton("yes", 80, 230, "Confirm");
		AddButton("no", 280, 230, "Hide");
	}

	/// <summary>
	/// Shows the window with the title and text, each a string table key when its flag is set.
	/// </summary>
	public void SetString(string title, string text, bool lookUpTitle, bool lookUpText)
	{
		SetTexts(title, text, lookUpTitle, lookUpText);
		Show();
	}
}
