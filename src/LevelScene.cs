using UnityEngine;

/// <summary>
/// The start of a level scene: takes the level from the level data, makes its stations, customers
/// and item table, the station effects, and the repair side quest, which runs each frame.
/// </summary>
class LevelScene : MonoBehaviour
{
	public string _levelName;
	private RepairManager _repairs;

	void Start()
	{
		Singleton singleton = Singleton.GetInstance();
		singleton._currentLevel = new QLSManager().GetLevelDetails(_levelName);
		singleton._qdsManager = new QDSManager();
		singleton._stationManager = new StationManager(singleton._currentLevel);
		singleton._customerManager = new CustomerManager(singleton._currentLevel);
		singleton._powerupManager = new PowerupManager();
		singleton._zombieWindow = new ZombieWindow();
		singleton._noMessWindow = new NoMessWindow();

		StationParticleEffectsManager effects = new StationParticleEffectsManager();
		effects._stationAnimationEffects = new GameObject("station effects");
		effects.Initialize();
		foreach(stationType type in singleton._currentLevel._stations)
		{
			effects.PopulateBank(type);
		}

		_repairs = new RepairManager();
		_repairs.Setup(_levelName);
	}

	void Update()
	{
		_repairs.Update();
	}

	void OnDisable()
	{
		Singleton.GetInstance().SinglesReset();
	}
}
