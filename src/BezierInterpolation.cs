using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves a sprite along one Bezier curve through the points (pixel inset, y from the bottom) over
/// _time seconds at up to _maxAlpha, fading out over the given part of the time, then starts again
/// or, with _hideAfterPlaying, hides the sprite until it is shown again.
/// </summary>
class BezierInterpolation : MonoBehaviour
{
	public float _time = 1.0f;
	public float fadeOutAt = 1.0f;
	public float fadeOutAtTill = 1.0f;
	public bool _hideAfterPlaying;
	public float _maxAlpha = 1.0f;

	private List<Vector2> _points;
	private List<int> _pascalTriangle;
	private Sprite _spr;
	private float _polled;

	public void Initialize(List<Vector2> points, Sprite spr)
	{
		_points = points;
		_pascalTriangle = Utils.GetPascalTriangle(points.Count - 1);
		_spr = spr;
		_polled = 0;
	}

	void Update()
	{
		_polled += Time.deltaTime;
		float ratio = System.Math.Min(_polled / _time, 1f);

		Vector2 pos = Utils.ApplyBezier(ratio, _pascalTriangle, _points);
		Rect r = _spr.GetPixelInset();
		r.x = pos.x;
		r.y = pos.y;
		_spr.SetPixelInset(r);

		float alpha = 1f;
		if(ratio > fadeOutAt)
		{
			alpha = System.Math.Max(0f, 1f - (ratio - fadeOutAt) / (fadeOutAtTill - fadeOutAt));
		}
		_spr.SetAlpha(_maxAlpha * alpha);

		if(ratio >= 1f)
		{
			_polled = 0;
			if(_hideAfterPlaying)
			{
				_spr.GetGameObject().SetActiveRecursively(false);
			}
		}
	}
}
