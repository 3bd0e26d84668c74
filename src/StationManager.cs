using System.Collections.Generic;

/// <summary>
/// The stations of the running level, side by side along the floor.
/// </summary>
class StationManager
{
	private List<Station> _stations = new List<Station>();

	public StationManager(LevelDetails level)
	{
		foreach(stationType type in level._stations)
		{
			_stations.Add(new Station(type, 60 + 160 * _stations.Count, 400, ConsVariable.UILayerNumer));
		}
	}

	/// <summary>
	/// null when the level has no station of the type.
	/// </summary>
	public Station GetStation(stationType type)
	{
		return _stations.Find(s => s._type == type);
	}

	/// <summary>
	/// A random one of the stations where customers do an activity, that is all but the tonic
	/// station; null when there is none. textid names the repair quest.
	/// </summary>
	public Station GetRandomActivityStation(string textid)
	{
		List<Station> activities = _stations.FindAll(s => s._type != stationType.STATION_TONIC);
		if(activities.Count == 0)
		{
			return null;
		}
		return activities[UnityEngine.Random.Range(0, activities.Count)];
	}
}
