using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A filmstrip animation: the frames cut from path's sheet (path.png) by path's XML, under one
/// group object, shown one at a time by its AnimatedSprite3D. Positions are on the layout with y
/// from the top.
/// </summary>
public class AnimatedSprite
{
	public AnimatedSprite3D _animatedSprite3D;
	private GameObject _group;
	private List<Sprite2D> _frames;

	public AnimatedSprite(string name, string path, GameObject parent)
	{
		_group = new GameObject(name);
		if(parent != null)
		{
			SetParent(parent);
		}
		Filmstrip strip = new Filmstrip(path, path);
		_frames = strip.GetSprites();
		foreach(Sprite2D frame in _frames)
		{
			frame.SetParentTransform(_group);
		}
		_animatedSprite3D = _group.AddComponent<AnimatedSprite3D>();
		_animatedSprite3D.Init(name, _frames, strip._maptimelines);
	}

	public void SetParent(GameObject parent)
	{
		_group.transform.parent = parent.transform;
	}

	public void SetZPosition(float z)
	{
		foreach(Sprite2D frame in _frames)
		{
			frame.SetZPosition(z);
		}
	}

	/// <summary>
	/// centered puts each frame's registration point at x, y; otherwise its top left.
	/// </summary>
	public void SetPosition(float x, float y, bool centered)
	{
		foreach(Sprite2D frame in _frames)
		{
			Rect r = frame.GetTextureRect();
			if(centered)
			{
				frame.SetPosition(x - frame._anchor.x, y - frame._anchor.y, r.width, r.height);
			}
			else
			{
				frame.SetPosition(x, y, r.width, r.height);
			}
		}
	}

	public void SetVisible(bool visible)
	{
		_group.active = visible;
	}

	/// <summary>
	/// Shows the animation and plays the named timeline from startFrame, one frame each
	/// frameSeconds; with hideWhenDone a timeline that does not loop hides itself at its end.
	/// </summary>
	public void Play(bool loop, float frameSeconds, string timeline, int startFrame, bool hideWhenDone)
	{
		_group.active = true;
		_animatedSprite3D.Play(loop, frameSeconds, timeline, startFrame, hideWhenDone);
	}

	public GameObject GetAnimationGroup()
	{
		return _group;
	}

	public void DestroyAnimation()
	{
		Object.Destroy(_group);
	}
}

/// <summary>
/// Steps an animation's timeline and shows its frame.
/// </summary>
public class AnimatedSprite3D : MonoBehaviour
{
	public string _name;
	private List<Sprite2D> _frames;
	private Dictionary<string, Filmstriptimelines> _timelines;
	private List<int> _timeline;
	private int _index;
	private float _frameSeconds;
	private float _polled;
	private bool _loop;
	private bool _hideWhenDone;
	private bool _playing;

	public void Init(string name, List<Sprite2D> frames, Dictionary<string, Filmstriptimelines> timelines)
	{
		_name = name;
		_frames = frames;
		_timelines = timelines;
		ShowFrame(0);
	}

	public void Play(bool loop, float frameSeconds, string timeline, int startFrame, bool hideWhenDone)
	{
		_timeline = _timelines[timeline]._frames;
		_loop = loop;
		_frameSeconds = frameSeconds;
		_hideWhenDone = hideWhenDone;
		_index = startFrame;
		_polled = 0;
		_playing = true;
		ShowFrame(_timeline[_index]);
	}

	void Update()
	{
		if(!_playing)
		{
			return;
		}
		_polled += Time.deltaTime;
		while(_playing && _polled >= _frameSeconds)
		{
			_polled -= _frameSeconds;
			_index++;
			if(_index >= _timeline.Count)
			{
				_index = _loop ? 0 : _timeline.Count - 1;
				_playing = _loop;
				if(!_loop && _hideWhenDone)
				{
					gameObject.active = false;
				}
			}
		}
		ShowFrame(_timeline[_index]);
	}

	private void ShowFrame(int frame)
	{
		for(int i = 0; i < _frames.Count; i++)
		{
			_frames[i].GetGameObject().active = i == frame;
		}
	}
}
