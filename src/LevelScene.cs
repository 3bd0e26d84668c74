using UnityEngine;

/// <summary>
/// The start of a level scene: takes the level from the level data, makes its stations, customers
/// and item table, the station effects (hidden until played), and the repair side quest, which it
/// tells and runs each frame, and plays the music of the level's town.
/// </summary>
class LevelScene : MonoBehaviour
{
	public string _levelName;
	private RepairManager _repairs;

	void Start()
	{
		Singleton singleton = Singleton.GetInstance();
		QLSManager levels = new QLSManager();
		singleton._currentLevel = levels.GetLevelDetails(_levelName);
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
			if(effects.GetAnimationInPool(type) != null)
			{
				effects.GetAnimationInPool(type).SetVisible(false);
			}
		}

		_repairs = new RepairManager();
		_repairs.Setup(_levelName);
		_repairs.OnBonnieEntry();

		// The level's town is the first whose folder name the level's name holds.
		singleton._soundManagerGameobject.PlayBGM(levels.GetBGM(levels._levels.FindIndex(town => _levelName.Contains(town))), true);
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
