using UnityEngine;

/// <summary>
/// A 2D box from its minimum and maximum corners.
/// </summary>
class Aabb2
{
	private Vector2 _min;
	private Vector2 _max;
	private bool _touchOverlaps;

	/// <summary>
	/// With touchOverlaps, boxes that only share an edge count as overlapping.
	/// </summary>
	public Aabb2(Vector2 min, Vector2 max, bool touchOverlaps)
	{
		_min = min;
		_max = max;
		_touchOverlaps = touchOverlaps;
	}

	public bool IsOverlapping(Aabb2 other)
	{
		if(_touchOverlaps)
		{
			return _min.x <= other._max.x && other._min.x <= _max.x && _min.y <= other._max.y && other._min.y <= _max.y;
		}
		return _min.x < other._max.x && other._min.x < _max.x && _min.y < other._max.y && other._min.y < _max.y;
	}
}
