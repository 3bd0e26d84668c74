using UnityEngine;

/// <summary>
/// Shows the options' values, steps the music and effects volumes, toggles fullscreen and closes.
/// </summary>
class OptionsWindow : MonoBehaviour
{
	private Window _window = new Window();

	public void Init()
	{
		_window.Build("options window", this);
		_window.AddButton("music", 80, 170, "StepVolume", "music");
		_window.AddButton("effects", 280, 170, "StepVolume", "effects");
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

	/// <summary>
	/// Turns the music or the effects down by a quarter, and from silent back to full; what plays
	/// takes the new volume, and it is saved.
	/// </summary>
	public void StepVolume(string sound)
	{
		Singleton singleton = Singleton.GetInstance();
		OptionsData data = singleton._optionsData;
		if(sound == "music")
		{
			data._bgmVolume = singleton._BGMvolume = data._bgmVolume <= 0 ? 1f : data._bgmVolume - 0.25f;
			singleton._soundManagerGameobject.SetVolumeBGM(data._bgmVolume);
		}
		else
		{
			data._sfxVolume = singleton._SFXvolume = data._sfxVolume <= 0 ? 1f : data._sfxVolume - 0.25f;
			singleton._soundManagerGameobject.SetVolumeSFX(data._sfxVolume);
		}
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
