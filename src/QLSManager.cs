/*
 * Loads the level catalog from three XML resources when constructed, then answers lookups from the
 * maps it built. The levelsets file sets the town list, its order and each town's music. The level
 * data file is read next, because it builds a LevelDetails for each level and counts it against
 * those towns. The arrange-zombie file fills a separate map of arrangement levels. Only the
 * constructor fills the maps and counts; the getters return null, 0 or a default music name for
 * unknown keys.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

internal class QLSManager
{
    private LevelDetails _lastLevel;

    private int _levelCount;

    /// <summary>
    /// Level count per town folder name; each town starts at 0, so a town with no matching levels
    /// is still listed.
    /// </summary>
    private Dictionary<string, int> _levelsPerTown = new Dictionary<string, int>();

    private Dictionary<string, LevelDetails> _levelsMap = new Dictionary<string, LevelDetails>();

    private Dictionary<string, string> _bgmDictionary = new Dictionary<string, string>();

    /// <summary>
    /// Town folder names in levelsets file order; a position in this list is the town number that
    /// GetBGM(int) takes.
    /// </summary>
    public List<string> _levels = new List<string>();

    private Dictionary<string, LevelDetails> _arrangeLevelsMap = new Dictionary<string, LevelDetails>();

    public QLSManager()
    {
        List<XmlNode> levelSets = XMLParser.ParseXMLByElementName("Images/LevelDetails/Interior/levelsets", "Levels", "LevelData");
        for (int i = 0; i < levelSets.Count; i++)
        {
            XmlAttributeCollection attributes = levelSets[i].Attributes;
            // Dictionary.Add throws on a repeated key, so each folder name may appear only once in
            // the levelsets file.
            _levelsPerTown.Add(attributes.GetNamedItem("foldername").Value, 0);
            _levels.Add(attributes.GetNamedItem("foldername").Value);
            _bgmDictionary.Add(attributes.GetNamedItem("foldername").Value, attributes.GetNamedItem("bgm").Value);
        }

        string contents = Resources.Load("Images/LevelDetails/flleveldata").ToString();
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(contents);
        XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("LevelData");
        foreach (XmlNode item in elementsByTagName)
        {
            foreach (XmlNode childNode in item)
            {
                if (childNode.Name.Contains("Level"))
                {
                    LevelDetails levelDetails = new LevelDetails(childNode.Attributes);
                    _levelsMap.Add(levelDetails.GetLevelName(), levelDetails);
                    // Kept across LevelData elements so that a later CustomerQueue node goes to
                    // the most recent Level; a CustomerQueue before any Level would find this
                    // null.
                    _lastLevel = levelDetails;
                    for (int j = 0; j < _levels.Count; j++)
                    {
                        // A level counts for the first town in list order whose name is a
                        // substring of the level name, and names containing "_0" are not counted;
                        // with towns "Ab" then "Abc", a level "Abc_3" is credited to "Ab".
                        if (levelDetails.GetLevelName().Contains(_levels[j]) && !levelDetails.GetLevelName().Contains("_0"))
                        {
                            _levelsPerTown[_levels[j]]++;
                            _levelCount++;
                            break;
                        }
                    }

                    continue;
                }

                if (childNode.Name.Contains("CustomerQueue"))
                {
                    _lastLevel.SetLevel(childNode);
                }
            }
        }

        string arrangeContents = Resources.Load("Images/LevelDetails/arrangezombiedata").ToString();
        XmlDocument arrangeDocument = new XmlDocument();
        arrangeDocument.LoadXml(arrangeContents);
        XmlNodeList arrangeElements = arrangeDocument.GetElementsByTagName("ArrangeZombieData");
        foreach (XmlNode arrangeItem in arrangeElements)
        {
            foreach (XmlNode arrangeNode in arrangeItem)
            {
                if (!arrangeNode.Name.Contains("Level"))
                {
                    continue;
                }

                LevelDetails arrangeLevel = new LevelDetails(arrangeNode.Attributes);
                _arrangeLevelsMap.Add(arrangeLevel.GetLevelName(), arrangeLevel);
                foreach (XmlNode arrangeChild in arrangeNode)
                {
                    // The Customer test runs first, so a child whose name holds both words is
                    // handled as customers, not graves.
                    if (arrangeChild.Name.Contains("Customer"))
                    {
                        arrangeLevel.SetArrangementLevel(arrangeChild);
                    }
                    else if (arrangeChild.Name.Contains("Grave"))
                    {
                        arrangeLevel.SetStationVisibility(arrangeChild);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans every level and keeps the last one whose _index equals idx, so with duplicate indices
    /// the result follows dictionary enumeration order; null when none match.
    /// </summary>
    public LevelDetails GetLevelDetailsViaIdx(int idx)
    {
        LevelDetails result = null;
        foreach (LevelDetails value in _levelsMap.Values)
        {
            if (value._index == idx)
            {
                result = value;
            }
        }

        return result;
    }

    public LevelDetails GetLevelDetails(string name)
    {
        LevelDetails result = null;
        if (_levelsMap.ContainsKey(name))
        {
            result = _levelsMap[name];
        }

        return result;
    }

    public LevelDetails GetArrangeLevelDetails(string name)
    {
        Debug.Log("GetArrangeLevelDetails : " + name);
        LevelDetails result = null;
        if (_arrangeLevelsMap.ContainsKey(name))
        {
            result = _arrangeLevelsMap[name];
        }
        else
        {
            Debug.LogError("level : " + name + "  no loaded");
        }

        return result;
    }

    /// <summary>
    /// Hands out the dictionary itself, so a caller's changes alter the counts this class reports.
    /// </summary>
    public Dictionary<string, int> GetLevelsPerTown()
    {
        return _levelsPerTown;
    }

    public int GetLevelCountInTown(string town)
    {
        if (!_levelsPerTown.ContainsKey(town))
        {
            return 0;
        }

        return _levelsPerTown[town];
    }

    public int GetLevelCount()
    {
        return _levelCount;
    }

    /// <summary>
    /// Keyed by town folder name; unknown names get "loca_ingame".
    /// </summary>
    public string GetBGM(string level)
    {
        if (!_bgmDictionary.ContainsKey(level))
        {
            return "loca_ingame";
        }

        return _bgmDictionary[level];
    }

    public string GetBGM(int town)
    {
        if (town < 0 || town >= _levels.Count)
        {
            return "loca_ingame";
        }

        return GetBGM(_levels[town]);
    }

    public void Test()
    {
        foreach (string key in _levelsMap.Keys)
        {
            Debug.Log("[" + key + "] " + _levelsMap[key]._index);
        }
    }
}
