/*
 * Moves a sprite along chained quadratic Bezier segments, each taken as three consecutive points
 * from the vector passed to Initialize. On every unpaused frame, Update advances the progress,
 * switches to the next group of three points when a segment or the whole cycle finishes, evaluates
 * the curve and places the sprite. SetCallback and ProcessCallBack let a caller have one of its
 * public methods invoked by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

class HaloInterpolation : MonoBehaviour
{
	public bool _play = true;
	private List<Vector2> _points;
	private List<int> _pascalTriangle;

	public float _time = 1.0f;

	public float _polled;
	public float _overallpolled;

	private Sprite _spr;

	private object _parent;
	private string _callback;
	private object[] _param;

	private bool reused = false;

	public float fadeInAt = 0;
	public float fadeInAtTill = 0;
	public float fadeOutAt = 1.0f;
	public float fadeOutAtTill = 1.0f;
	private List<Vector2> _pvec;
	private int _index = 0;

	/// <summary>
	/// pvec needs at least three points. Only whole groups of three are used; with 7 points, the
	/// last point is never reached.
	/// </summary>
	public void Initialize(List<Vector2> pvec, Sprite spr)
	{
		_pvec = pvec;
		_points = new List<Vector2>();
		
		_points.Add(pvec[0]);
		_points.Add(pvec[1]);
		_points.Add(pvec[2]);
		
		_pascalTriangle = Utils.GetPascalTriangle(_points.Count - 1);

		_spr = spr;
	}

	public void ProcessCallBack()
	{
		if(_parent == null)
		{
			return;
		}
		_spr.SetVisible(false);
		reused = false;

		MethodInfo mi = _parent.GetType().GetMethod(_callback);
		if(mi != null)
		{
			mi.Invoke(_parent, _param);
		}
		
		// When SetCallback was called again with the same parent from inside the callback, the new
		// registration is kept instead of cleared.
		if(!reused)
		{
			_parent = null;
		}
		reused = false;
	}

	public void SetCallback(object parent,string callbackfunction, object[] param)
	{
		if(_parent == parent)
		{
			reused = true;
		}

		_param = param;
		_parent = parent;
		_callback = callbackfunction;
	}

	public void SetSpeed(float time)
	{
		// Rescales the elapsed counters so the current fraction stays the same. Changing _time
		// from 1 to 2 turns _polled 0.25 into 0.5, and timepoll stays 0.5.
		float mult = time/_time;
		_time = time;
		_polled *= mult;
		_overallpolled *= mult;
	}

	void Update () { 
		if (Singleton.GetInstance().MovementPaused ()) {
			return;
		}
		
		float speed = 1.5f;
		if(_play)
		{
			_polled += Time.deltaTime * speed;
			_overallpolled += Time.deltaTime * speed;
		}

		float overalltimepoll =  _overallpolled / _time;
		// A segment lasts half of _time in scaled units. With _time 1 and speed 1.5, that is one
		// third of a second.
		float timepoll = _polled / (_time / 2.0f);

		if(overalltimepoll >= 1)
		{
			timepoll = 0;
			_overallpolled = 0;
			_polled = 0;
			UpdateIndex();
		}

		if(timepoll >= 1)
		{
			UpdateIndex();
			_polled = 0;
			timepoll = 0;
		}

		_points.Clear();
		
		for(int i = 0; i < 3; i ++)
		{
			_points.Add(_pvec[i + _index * 3]);
		}

		Vector2 result = Utils.ApplyBezier(timepoll, _pascalTriangle, _points);

		Rect r = _spr.GetTextureRect();
		r.x = result.x;
		r.y = result.y;

		// The curve gives a y measured from the top, and the sprite's bottom edge is measured from
		// the bottom of the screen.
		float y = ConsVariable.SCREEN_HEIGHT - (r.y + _spr.GetTextureRect().height);

		_spr.SetPosition(r.x, y, r.width, r.height);
	}

	public void ResetIndex()
	{
		_index = 0;

		_points.Clear();
		for(int i = 0; i < 3; i ++)
		{
			_points.Add(_pvec[i + _index * 3]);
		}
	}

	public void UpdateIndex()
	{
		_index = _index +1;

		if(_index >= _pvec.Count/3)
		{
			_index = 0;
		}
		
		_points.Clear();
		for(int i = 0; i < 3; i ++)
		{
			_points.Add(_pvec[i + _index * 3]);
		}
	}
}
