using System.Collections.Generic;

/// <summary>
/// Lists the players to choose from, and opens the create-profile window.
/// </summary>
class ProfilesWindow : Window
{
	private List<Button> _playerButtons = new List<Button>();

	public void Initialize()
	{
		Build("profiles window", this);
		AddButton("newplayer", 80, 230, "OpenCreateWindow");
		AddButton("close", 280, 230, "Hide");
	}

	/// <summary>
	/// With refresh the list is built again from the saved players.
	/// </summary>
	public void Show(bool refresh)
	{
		if(refresh)
		{
			foreach(Button button in _playerButtons)
			{
				button.DestroySprites();
				_buttons.Remove(button);
			}
			_playerButtons.Clear();
			SetTexts("profiles", string.Empty, true, false);
			List<PlayerProfile> players = ProfileManager.GetInstance().GetAllPlayers();
			// Columns of four rows, side by side across the middle of the panel, above its buttons.
			float left = 260 - 80 * ((players.Count + 3) / 4);
			foreach(PlayerProfile profile in players)
			{
				int n = _playerButtons.Count;
				Button button = AddButton("player", left + 160 * (n / 4), 60 + 40 * (n % 4), "SelectPlayer", profile._playername);
				button._buttonText.SetText(profile._playername);
				_playerButtons.Add(button);
			}
		}
		Show();
	}

	public void SelectPlayer(string name)
	{
		ProfileManager.GetInstance().SelectProfile(name);
		Hide();
	}

	public void OpenCreateWindow()
	{
		ShowCreateWindow(Singleton.GetInstance()._stringManager.GetStringFromTable("typename"));
	}

	public void ShowCreateWindow(string prompt)
	{
		if(Singleton.GetInstance()._createWindow == null)
		{
			CreateProfileWindow window = new CreateProfileWindow();
			window.Initialize();
			Singleton.GetInstance()._createWindow = window;
		}
		Singleton.GetInstance()._createWindow.SetTexts(prompt, string.Empty, false, false);
		Singleton.GetInstance()._createWindow.Show();
	}
}
