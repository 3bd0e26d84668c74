using UnityEngine;
using System.Reflection;

/// <summary>
/// Fades a sprite over _maxtimer seconds, from opaque to clear when fading, else from clear to
/// opaque, then calls the callback once.
/// </summary>
class Fadeout : MonoBehaviour
{
	public bool fading;
	public float _maxtimer = 0.5f;

	private Sprite2D _sprite;
	private float _timer;
	private bool _done;

	private object _parent;
	private string _callback;
	private object[] _param;

	/// <summary>
	/// timer is how far into the fade it starts.
	/// </summary>
	public void Initialize(Sprite2D sprite, float timer)
	{
		_sprite = sprite;
		_timer = timer;
	}

	public void SetCallback(object parent, string callbackfunction, object[] param)
	{
		_parent = parent;
		_callback = callbackfunction;
		_param = param;
	}

	/// <summary>
	/// Shows the fade as it stands now, without waiting for the next frame.
	/// </summary>
	public void ForceUpdate()
	{
		float ratio = System.Math.Min(_timer / _maxtimer, 1f);
		_sprite.SetAlpha(fading ? 1f - ratio : ratio);
	}

	void Update()
	{
		if(_done)
		{
			return;
		}
		_timer += Time.deltaTime;
		ForceUpdate();
		if(_timer >= _maxtimer)
		{
			_done = true;
			MethodInfo mi = _parent.GetType().GetMethod(_callback);
			mi.Invoke(_parent, _param);
		}
	}
}
