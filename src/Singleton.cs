using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's shared state and managers, made on first use and kept for the whole run.
/// </summary>
class Singleton
{
	private static Singleton _instance;

	public Texture2DManager _textureManager;
	public StringManager _stringManager;
	public InputManager _inputManager;
	public SoundManager _soundManagerGameobject;
	public PrefabManager _prefabManager;
	public CursorManager _cursorManager;
	public OptionsData _optionsData;

	public bool _Interior;
	public bool _fromInterior;
	public sceneType _sceneType = sceneType.MAINMENU;
	public bool _ShowOptions;
	public bool _mainFileCorrupted;
	public List<string> _corruptedFiles = new List<string>();
	public bool _isEndCredits;
	public bool _transitioning;
	public string _applicationToLoad;
	public bool _ReScaleAllSprites;
	public float _ScaleX = ConsVariable._ScaleX;
	public float _BGMvolume = 1f;
	public float _SFXvolume = 1f;
	public bool _fullscreen;
	public bool _optionsToggledFullscreen;
	public bool _handleAppQuit = true;
	public bool _useEffects = true;
	public System.Type _minigame;
	public LevelDetails _currentLevel;

	// Windows
	public PromptWindow _promptWindow;
	public ConfirmationWindow _confirmationWindow;
	public ProfilesWindow _profileWindow;
	public CreateProfileWindow _createWindow;
	public OptionsWindow _optionsWindow;
	public RelaxedWindow _relaxedWindow;

	// Level parts
	public StationManager _stationManager;
	public PowerupManager _powerupManager;
	public CustomerManager _customerManager;
	public ZombieWindow _zombieWindow;
	public NoMessWindow _noMessWindow;
	public QDSManager _qdsManager;

	public static Singleton GetInstance()
	{
		if(_instance == null)
		{
			_instance = new Singleton();
			_instance.CreateManagers();
		}
		return _instance;
	}

	public static bool IsInitialized()
	{
		return _instance != null;
	}

	private void CreateManagers()
	{
		_textureManager = new Texture2DManager();
		_stringManager = new StringManager("Text/stringtable");
		_inputManager = new InputManager();
		_prefabManager = new PrefabManager();
		_cursorManager = new CursorManager();
		_optionsData = new OptionsData();
		_soundManagerGameobject = new GameObject().AddComponent<SoundManager>();
	}

	/// <summary>
	/// Logs the cutscene that the active profile has queued, which Play goes to before the level
	/// select.
	/// </summary>
	public void CheckCutSceneSave()
	{
		PlayerProfile profile = ProfileManager.GetInstance().GetActiveProfile();
		if(profile != null && profile.LoadCutsceneQueue() != string.Empty)
		{
			Debug.Log("Queued cutscene: " + profile.LoadCutsceneQueue());
		}
	}

	/// <summary>
	/// Forgets the windows and level parts of the scene that is ending, whose objects go with it.
	/// </summary>
	public void SinglesReset()
	{
		_promptWindow = null;
		_confirmationWindow = null;
		_stationManager = null;
		_powerupManager = null;
		_customerManager = null;
		_zombieWindow = null;
		_noMessWindow = null;
	}

	/// <summary>
	/// Moving things stand still while a transition runs.
	/// </summary>
	public bool MovementPaused()
	{
		return _transitioning;
	}

	/// <summary>
	/// Runs when the game really quits: the options are saved.
	/// </summary>
	public void EndSurvey()
	{
		_optionsData.SaveData();
		Debug.Log("End of session");
	}
}

enum sceneType
{
	MAINMENU
}
