/*
 * Animates the pixel-inset size of a Sprite or a Sprite2D between two scale factors of its size at
 * the moment Initialize is called, over totaltime seconds. While _reverse is true the elapsed time
 * grows toward totaltime, otherwise it shrinks toward zero. Reaching either end fires the
 * registered callback, then stops the animation or, when _pulsate is set, reverses its direction.
 * When _center is set, the sprite grows around its middle rather than from its corner.
 */
using UnityEngine;
using System.Reflection;

/*
 * 
 * 	Script to make a sprite "Bounce" 
 * 
 * */

public class InterpolatedScale : MonoBehaviour 
{
	private object _parent;
	private string _callback;	
	private object[] _param;

	private Vector2 startpt = new Vector2(1,1);
	private Vector2 endpt = new Vector2(1,1);

	private float totaltime = 1.0f;

	private Sprite sprcopy;
	private Sprite2D sprcopy2D;

	public Rect rec = new Rect();
	private Vector2 startPos;
	public Vector2 startSize = new Vector2(1,1);
	private float polled = 0.0f;
	
	private bool _update;
	public bool _pulsate;
	private bool _reverse = true;
	public bool _center = true;

	public void SetCallback(object parent, string callbackfunction, object[] param= null)
	{
		_param = param;
		_parent = parent;
		_callback = callbackfunction;
	}
	
	public void ProcessCallBack()
	{
		if(_parent == null)
		{
			return;
		}
		
		MethodInfo mi = _parent.GetType().GetMethod(_callback);
		if(mi != null)
		{
			mi.Invoke(_parent, _param);
		}
		// Clearing _parent makes the callback fire once per SetCallback call, even while the
		// animation pulsates.
		_parent = null;
	}
	
	public void Initialize(Vector2 start, Vector2 end, float time, Sprite p)
	{ 
		polled = 0.0f;
		totaltime = time;
		
		sprcopy = p;
		// The start position and sizes are measured from the current inset, so calling Initialize
		// while a scaled size is showing treats that size as the base.
		Rect rec = sprcopy.GetPixelInset();
		startPos.x = rec.x;
		startPos.y = rec.y;
		startSize.x = rec.width * start.x;
		startSize.y = rec.height * start.y; 
		
		startpt = startSize; 

		endpt.x = rec.width * end.x;
		endpt.y = rec.height * end.y;

		ApplyScaling (0.0f);
	}
	
	public void Initialize(Vector2 start, Vector2 end, float time, Sprite2D p)
	{ 
		polled = 0.0f;
		totaltime = time;
		
		sprcopy2D = p; 
		sprcopy2D.SetVisible(true);

		Rect rec = sprcopy2D.GetPixelInset();
		startPos.x = rec.x;
		startPos.y = rec.y;
		startSize.x = rec.width * start.x;
		startSize.y = rec.height * start.y; 
		
		startpt = startSize; 
		
		endpt.x = rec.width * end.x;
		endpt.y = rec.height * end.y;
		
		ApplyScaling (0.0f);
	}


	public void UpdateSprite(Sprite p)
	{
		sprcopy = p;
	}
	public void UpdateSprite(Sprite2D p)
	{
		sprcopy2D = p;
	}

	public void WillPlay(bool value)
	{
		_update = value;

		if(!value)
		{
			Reset();
		}
	}

	public void Reset()
	{
		polled = 0.0f;
		_update = false;
		_reverse = true;
		// Sets _reverse back to true so the next run grows from the start size.
		ApplyScaling (0.0f);
	}

	public void ApplyScaling(float ratio)
	{
		Vector2 result = Utils.VectorInterpolate(ratio, startpt, endpt);
		
		Rect currect;
		// When both sprite references are set, the Sprite takes precedence. With neither set,
		// nothing changes.
		if(sprcopy != null)
		{
			currect = sprcopy.GetPixelInset();
		} else if(sprcopy2D != null)
		{
			currect = sprcopy2D.GetPixelInset();
		} else {
			return;
		}

		currect.width = result.x;
		currect.height = result.y;

		float xpos = 0;
		float ypos = 0;

		if(_center)
		{
			// The offset is half the growth relative to startSize. A width of 120 against a
			// startSize of 100 moves x left by 10 from startPos.
			xpos = (currect.width - startSize.x);
			ypos = (currect.height - startSize.y);
			xpos = xpos / 2.0f;
			ypos = ypos / 2.0f;
		}
		currect.x = startPos.x - xpos;
		currect.y = startPos.y - ypos;

		if(sprcopy != null)
		{
			sprcopy.SetPixelInset(currect);
		} else if (sprcopy2D != null)
		{
			sprcopy2D.SetPixelInset(currect); 
		}
	}

	void Update () {
		if(!_update)
		{
			return;
		}
		
		if(_reverse)
		{
			polled += Time.deltaTime;
		} else {
			polled -= Time.deltaTime;
		}

		float ratio =  polled / totaltime;
		if((_reverse && ratio >= 1.0f) || (!_reverse && ratio <= 0.0f))
		{

			ProcessCallBack();
			_update = _pulsate;
			// The ratio is clamped to the end that was reached, so any overshoot does not show.
			ratio = (!_reverse) ? 0 : 1;
			if(_pulsate)
			{
				_reverse = !_reverse;
			}
		}
		ApplyScaling (ratio);
	}

	public void UpdateStartPos()
	{
		Vector2 pos;
		if (sprcopy != null) 
		{
			// The bottom-left corner of the bounding box becomes the new anchor for later scaling.
			pos = sprcopy.GetBoundingBox().GetBottomLeft ();
		} else if(sprcopy2D != null)
		{
			pos = sprcopy2D.GetBoundingBox().GetBottomLeft (); 
		} else {
			return;
		}
		startPos.x = pos.x;
		startPos.y = pos.y;
	}

	public void Destroy()
	{
		sprcopy = null;
		sprcopy2D = null;
		_parent = null;
	}
}
