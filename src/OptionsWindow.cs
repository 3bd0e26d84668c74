using UnityEngine;

/// <summary>
/// Shows the options' values, toggles fullscreen and closes.
/// </summary>
class OptionsWindow : MonoBehaviour
{
	private Window _window = new Window();

	public void Init()
	{
		_window.Build("options window", this);
		_window.AddButton("fullscreen", 80, 230, "ToggleFullScreen");
		_window.AddButton("close", 280, 230, "Close");
	}

	/// <summary>
	/// fromGame is true when opened from a level rather than the menu.
	/// </summary>
	public void Show(bool fromGame)
	{
		UpdateFullScreen();
		_window.Show();
	}

	public bool IsVisible()
	{
		return _window.IsVisible();
	}

	/// <summary>
	/// Shows the options' values as they are now.
	/// </summary>
	public void UpdateFullScreen()
	{
		OptionsData data = Singleton.GetInstance()._optionsData;
		StringManager strings = Singleton.GetInstance()._stringManager;
		_window.SetTexts(strings.GetStringFromTable("options"),
			strings.GetStringFromTable("music") + " " + (int) (data._bgmVolume * 100) + "%  " +
			strings.GetStringFromTable("effects") + " " + (int) (data._sfxVolume * 100) + "%  " +
			strings.GetStringFromTable("fullscreen") + " " + strings.GetStringFromTable(data._fullscreen ? "on" : "off"),
			false, false);
	}

	/// <summary>
	/// Marks the change as the window's own, so the sound manager only clears the mark.
	/// </summary>
	public void ToggleFullScreen()
	{
		OptionsData data = Singleton.GetInstance()._optionsData;
		Singleton.GetInstance()._optionsToggledFullscreen = true;
		Screen.fullScreen = !Screen.fullScreen;
		data._fullscreen = Screen.fullScreen;
		data.SaveData();
		UpdateFullScreen();
	}

	public void Close()
	{
		_window.Hide();
	}

	public void Destroy()
	{
		_window.Destroy();
		Destroy(gameObject);
	}
}
