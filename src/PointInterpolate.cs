using UnityEngine;
using System.Reflection;

/// <summary>
/// Moves a sprite or an animation from one point to another over the seconds, fading the sprite in
/// and out over the given parts of the time (0 to 1), then calls the callback once. A sprite's
/// point is its top left with y from the top; an animation's is its registration point with y from
/// the bottom.
/// </summary>
class PointInterpolate : MonoBehaviour
{
	public bool _update = true;
	public float fadeInAt = 0;
	public float fadeInAtTill = 0;
	public float fadeOutAt = 1.0f;
	public float fadeOutAtTill = 1.0f;

	private Vector2 _from;
	private Vector2 _to;
	private float _time;
	private float _polled;
	private Sprite _sprite;
	private AnimatedSprite _animation;

	private object _parent;
	private string _callback;
	private object[] _param;

	public void Initialize(Vector2 from, Vector2 to, float seconds, Sprite sprite)
	{
		Initialize(from, to, seconds);
		_sprite = sprite;
		Apply(0);
	}

	public void Initialize(Vector2 from, Vector2 to, float seconds, AnimatedSprite animation)
	{
		Initialize(from, to, seconds);
		_animation = animation;
		Apply(0);
	}

	private void Initialize(Vector2 from, Vector2 to, float seconds)
	{
		_from = from;
		_to = to;
		_time = seconds;
		_polled = 0;
		_update = true;
	}

	public void SetCallback(object parent, string callbackfunction, object[] param)
	{
		_parent = parent;
		_callback = callbackfunction;
		_param = param;
	}

	/// <summary>
	/// Jumps a running interpolation to its end.
	/// </summary>
	public void Finish()
	{
		if(!_update)
		{
			return;
		}
		_polled = _time;
		Update();
	}

	void Update()
	{
		if(!_update)
		{
			return;
		}
		_polled += Time.deltaTime;
		float ratio = System.Math.Min(_polled / _time, 1f);
		Apply(ratio);
		if(ratio >= 1f)
		{
			_update = false;
			if(_parent != null)
			{
				MethodInfo mi = _parent.GetType().GetMethod(_callback);
				mi.Invoke(_parent, _param);
			}
		}
	}

	private void Apply(float ratio)
	{
		Vector2 pos = Utils.VectorInterpolate(ratio, _from, _to);
		if(_animation != null)
		{
			_animation.SetPosition(pos.x, ConsVariable.SCREEN_HEIGHT - pos.y, true);
			return;
		}
		_sprite.SetPosition(pos.x, pos.y, false, true);

		float alpha = 1f;
		if(ratio < fadeInAtTill)
		{
			alpha = (ratio - fadeInAt) / (fadeInAtTill - fadeInAt);
		}
		else if(ratio > fadeOutAt)
		{
			alpha = 1f - (ratio - fadeOutAt) / (fadeOutAtTill - fadeOutAt);
		}
		_sprite.SetAlpha(System.Math.Clamp(alpha, 0f, 1f));
	}
}
