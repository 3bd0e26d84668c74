using UnityEngine;

/// <summary>
/// A work station of a level, drawn at its place; one that is being repaired cannot be used.
/// </summary>
class Station
{
	public stationType _type;
	public float _repairTime;
	public float _zEnd;
	public int _stationLevel;
	public bool _unusable;
	private Sprite _sprite;

	public Station(stationType type, float x, float y, float z)
	{
		_type = type;
		_sprite = new Sprite();
		_sprite.InitSprite(type.ToString(), "Images/Stations/station");
		_sprite.SetPosition(x, y, 120, 120);
		_sprite.SetZPosition(z);
		_zEnd = z;
	}

	/// <summary>
	/// An unusable station shows dimmed.
	/// </summary>
	public void StationUnUsable(bool unusable)
	{
		_unusable = unusable;
		_sprite.SetAlpha(unusable ? 0.5f : 1f);
	}

	public Sprite GetStationSprite()
	{
		return _sprite;
	}
}

enum stationType
{
	STATION_BONE,
	STATION_MAKEUP,
	STATION_DRESS,
	STATION_VOODOO,
	STATION_FEEDING,
	STATION_PICTURE,
	STATION_FORMALIN,
	STATION_CASKET,
	STATION_TONIC,
	STATION_CASKET_CLOSE,
	STATION_CASKET_CLOSE_MONEY
}
