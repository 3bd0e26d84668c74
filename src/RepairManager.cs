/*
 * Runs at most one timed repair side quest per level. The constructor reads a per-level table of
 * repair name, text id and reward. Setup picks a target from the repair name, marks it unusable,
 * and creates the progress bar and particle animation. Update then counts down the target's
 * _repairTime until it finishes, frees the station, queues the reward message and schedules the
 * bar to hide. _repairType carries this state between calls: 0 idle, 1 tonic station, 2 powerup
 * table, 3 activity station.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class RepairManager
{
    public Rect _target;

    public Sprite _targetSprite;

    public AnimatedSprite _repairParticles;

    private Station _targStation;

    private float _maxTime;

    /// <summary>
    /// Update sets this back to 0 when a repair completes, after which Update returns true at once.
    /// </summary>
    private int _repairType;

    private GameObject _repairObject;

    public HealthBar _repairBar;

    private Dictionary<string, string> _repairDictionary = new Dictionary<string, string>();

    private Dictionary<string, string> _repairTextID = new Dictionary<string, string>();

    private Dictionary<string, int> _rewardsDictionary = new Dictionary<string, int>();

    /// <summary>
    /// Replaced by the level's reward from the table in Setup.
    /// </summary>
    private int _reward = 100;

    public RepairManager()
    {
        List<XmlNode> elementsByName = XMLParser.ParseXMLByElementName("Images/Collectibles/repairs", "Repairs", "Level");
        foreach (XmlNode item in elementsByName)
        {
            XmlAttributeCollection attributes = item.Attributes;
            string levelName = attributes.GetNamedItem("name").Value;
            foreach (XmlNode childNode in item.ChildNodes)
            {
                if (childNode.Name == "RepairItem")
                {
                    XmlAttributeCollection repairAttributes = childNode.Attributes;
                    string repairName = repairAttributes.GetNamedItem("name").Value;
                    string textID = repairAttributes.GetNamedItem("textid").Value;
                    // All three tables are keyed by level name through Dictionary.Add, so a level
                    // with two RepairItem children throws here.
                    _repairDictionary.Add(levelName, repairName);
                    _repairTextID.Add(levelName, textID);
                    _rewardsDictionary.Add(levelName, int.Parse(repairAttributes.GetNamedItem("reward").Value));
                }
            }
        }

        _repairType = 0;
    }

    public void Setup(string level)
    {
        if (!_repairDictionary.ContainsKey(level))
        {
            return;
        }

        // Stays -1 for the powerup table repair, which has no station level to pass to the
        // side-quest info.
        int stationLevel = -1;
        _targetSprite = null;
        float layer = ConsVariable.EffectsLayer;
        // The name tests run in this order, so a name containing both "Tonic" and "Item" is a
        // tonic repair; a name matching none leaves _targetSprite null and nothing is set up.
        if (_repairDictionary[level].Contains("Tonic"))
        {
            _targStation = Singleton.GetInstance()._stationManager.GetStation(stationType.STATION_TONIC);
            if (_targStation == null)
            {
                return;
            }

            _targStation._repairTime = 30f;
            _targStation.StationUnUsable(true);
            _maxTime = 30f;
            _targetSprite = _targStation.GetStationSprite();
            // Puts the particles just past the station's _zEnd instead of on the default effects
            // layer.
            layer = _targStation._zEnd + 0.01f;
            _repairType = 1;
            stationLevel = _targStation._stationLevel + 1;
        }
        else if (_repairDictionary[level].Contains("Item"))
        {
            if (Singleton.GetInstance()._powerupManager == null)
            {
                return;
            }

            _targetSprite = Singleton.GetInstance()._powerupManager._table;
            Singleton.GetInstance()._powerupManager._repairTime = 15f;
            _maxTime = 15f;
            _repairType = 2;
        }
        else if (_repairDictionary[level].Contains("Activity"))
        {
            // The repair's text id is what chooses the activity station.
            _targStation = Singleton.GetInstance()._stationManager.GetRandomActivityStation(_repairTextID[level]);
            if (_targStation == null)
            {
                return;
            }

            _targStation._repairTime = 15f;
            _targStation.StationUnUsable(true);
            _maxTime = 15f;
            _targetSprite = _targStation.GetStationSprite();
            layer = _targStation._zEnd + 0.01f;
            _repairType = 3;
            stationLevel = _targStation._stationLevel + 1;
        }

        if (_targetSprite != null)
        {
            _repairObject = new GameObject();
            _repairObject.name = "Repairs";
            _repairBar = new HealthBar();
            _repairBar.Initialize(_repairObject, false);
            _repairBar.SetVisible(true);
            _repairBar.AdjustHealthRatio(0f);
            // The constructor adds reward, name and text id together, so a level found in the
            // repair table also has a reward.
            _reward = _rewardsDictionary[level];
            Vector2 position = _targetSprite.GetPosition(true);
            // The bar is offset by -15 in x and -50 in y from the target sprite's position.
            _repairBar.UpdatePosition(position.x - 15f, position.y - 50f);
            _target = _targetSprite.GetPixelInset();
            CreateParticles(_targetSprite, layer);
            if (Singleton.GetInstance()._zombieWindow != null)
            {
                Singleton.GetInstance()._zombieWindow.SetSideQuestInfo("sidequest_repair_title", _repairTextID[level], stationLevel);
            }
            else
            {
                Debug.Log("NULL zombie window");
            }

            // Every current customer gets patience level 2 while the repair is active.
            foreach (Customer allCustomer in Singleton.GetInstance()._customerManager.GetAllCustomers())
            {
                allCustomer.SetPatienceLevel(2);
            }
        }
    }

    private void CreateParticles(Sprite target, float layer)
    {
        _repairParticles = new AnimatedSprite("recommend", "Images/Effects/anim_repair", _repairObject);
        _repairParticles.SetZPosition(layer);
        Rect pixelInset = _targetSprite.GetPixelInset();
        // Centers on the target's pixel inset, shifted 10 left, with y flipped against screen
        // height: inset x 100, width 60, y 200, height 40 on a 600-high screen gives (120, 380).
        _repairParticles.SetPosition(pixelInset.x + pixelInset.width / 2f - 10f, ConsVariable.SCREEN_HEIGHT - (pixelInset.y + pixelInset.height / 2f), true);
        _repairParticles.Play(true, 0.06f, "main", 0, false);
    }

    public void HideParticles()
    {
        _targStation = null;
    }

    public void UpdateRepairBar(float ratio)
    {
        _repairBar.AdjustHealthRatio(ratio);
    }

    /// <summary>
    /// True only for a powerup-table repair whose table sprite was found.
    /// </summary>
    public bool RepairItemTable()
    {
        return _repairType == 2 && _targetSprite != null;
    }

    public void StartRepairs()
    {
    }

    public void StopRepairs()
    {
    }

    public bool HasRepairs()
    {
        return _repairType > 0;
    }

    /// <summary>
    /// Shows the side-quest panel only while a repair is set up and not yet finished.
    /// </summary>
    public void OnBonnieEntry()
    {
        if (_repairType != 0)
        {
            Singleton.GetInstance()._zombieWindow.ShowSideQuestInfo();
        }
    }

    /// <summary>
    /// Each call subtracts Time.deltaTime from the target's _repairTime, so calling it more than
    /// once per frame shortens the repair. Progress is 1 minus remaining over maximum: 6 of 15
    /// seconds left gives 0.6. Returns true when no repair is active or on the call that completes
    /// one, and false otherwise.
    /// </summary>
    public bool Update()
    {
        float deltaTime = Time.deltaTime;
        float progress = 1f;
        bool finished = false;
        if (_repairType == 1 || _repairType == 3)
        {
            _targStation._repairTime -= deltaTime;
            progress = 1f - _targStation._repairTime / _maxTime;
        }
        else if (_repairType == 2)
        {
            Singleton.GetInstance()._powerupManager._repairTime -= deltaTime;
            progress = 1f - Singleton.GetInstance()._powerupManager._repairTime / _maxTime;
        }
        else
        {
            return true;
        }

        if (progress >= 1f)
        {
            progress = 1f;
            finished = true;
            _repairParticles.GetAnimationGroup().SetActiveRecursively(false);
            if (_targStation != null)
            {
                _targStation.StationUnUsable(false);
            }

            // Parented to _repairObject so that Destroy removes it too; the timer is set up to
            // call SetVisible on the bar with false after 1.5 seconds.
            GameObject hideTimer = new GameObject();
            hideTimer.name = "repair_hidetimer";
            hideTimer.transform.parent = _repairObject.transform;
            object[] parameters = new object[1] { false };
            Countdowntimer countdowntimer = hideTimer.AddComponent<Countdowntimer>();
            countdowntimer.Initialize(1.5f, "SetVisible", hideTimer, _repairBar, parameters);
            countdowntimer.StartTimer();
            _repairType = 0;
            if (Singleton.GetInstance()._noMessWindow != null)
            {
                Singleton.GetInstance()._noMessWindow.AddToQueue("sidequest_repair_title", Singleton.GetInstance()._stringManager.GetStringFromTable("sidequest_repair_title"), _reward);
            }
        }

        // Also runs on the finishing call, so the bar shows full until the timer hides it.
        _repairBar.AdjustHealthRatio(progress);
        return finished;
    }

    public void Destroy()
    {
        _targStation = null;
        _targetSprite = null;
        if (_repairBar != null)
        {
            _repairBar.Destroy();
        }

        _repairBar = null;
        // With the repair table empty, a later Setup returns at once for every level.
        _repairDictionary.Clear();
        _repairTextID.Clear();
        if (_repairParticles != null)
        {
            _repairParticles.DestroyAnimation();
        }

        Object.Destroy(_repairObject);
    }
}
