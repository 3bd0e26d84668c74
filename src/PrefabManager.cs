using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads each prefab once and hands the same one out after that.
/// </summary>
class PrefabManager
{
	private Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

	public GameObject GetPrefab(string path)
	{
		if(!_prefabs.ContainsKey(path))
		{
			_prefabs.Add(path, (GameObject) Resources.Load(path, typeof(GameObject)));
		}
		return _prefabs[path];
	}
}
