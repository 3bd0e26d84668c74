using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// A clickable picture with a normal, a hover and a pressed image. A press inside and a release
/// inside call the action and play the button's sound. Mouse positions are on the layout with y
/// from the bottom.
/// </summary>
class Button
{
	private List<Sprite> _images;
	private eButtonState _state = eButtonState.NORMAL;
	private bool _visible = true;
	private bool _disabled;
	private bool _pressed;
	private object _target;
	private string _action;
	private object[] _argument;
	private string _sound = "buttonclick";
	private List<InterpolatedScale> _scales = new List<InterpolatedScale>();

	public Text _buttonText;
	public int _textMaxWidth;
	public string _buttonname;

	public Button(List<Sprite> images, int textMaxWidth)
	{
		_images = images;
		_textMaxWidth = textMaxWidth;
	}

	public Button(List<Sprite2D> images, int textMaxWidth) : this(images.ConvertAll(s => (Sprite) s), textMaxWidth)
	{
	}

	/// <summary>
	/// Shows the image of the state and hides the others.
	/// </summary>
	public void SetState(eButtonState state)
	{
		_state = state;
		for(int i = 0; i < _images.Count; i++)
		{
			_images[i].SetVisible(_visible && i == (int) state);
		}
	}

	public void SetActionUponClick(string method, object target)
	{
		_action = method;
		_target = target;
		_argument = null;
	}

	public void SetActionUponClick(string method, object target, object argument)
	{
		SetActionUponClick(method, target);
		_argument = new object[] { argument };
	}

	/// <summary>
	/// The string table's text for key, centred on the button.
	/// </summary>
	public void SetText(string key, GameObject parent, string font)
	{
		_buttonText = new Text();
		_buttonText.NormalText(Singleton.GetInstance()._stringManager.GetStringFromTable(key), parent, font, TextWrapMode.RESIZE, _textMaxWidth);
		Rect r = _images[0].GetPixelInset();
		_buttonText.SetPosition(r.x + r.width / 2, r.y + r.height / 2, _images[0].GetGameObject().transform.position.z + 0.5f);
		_buttonText.SetVisible(_visible);
	}

	public void SetSound(string sfx)
	{
		_sound = sfx;
	}

	/// <summary>
	/// A disabled button shows dimmed and takes no clicks.
	/// </summary>
	public void SetDisabled(bool disabled)
	{
		_disabled = disabled;
		SetState(eButtonState.NORMAL);
		_images[0].SetAlpha(disabled ? 0.5f : 1f);
	}

	/// <summary>
	/// A hidden button takes no clicks.
	/// </summary>
	public void SetVisible(bool visible)
	{
		_visible = visible;
		SetState(_state);
		if(_buttonText != null)
		{
			_buttonText.SetVisible(visible);
		}
	}

	/// <summary>
	/// Each image grows from the from scale to the to scale while the mouse is over the button.
	/// </summary>
	public void AddInterPolatedScale(GameObject group, Vector2 from, Vector2 to)
	{
		foreach(Sprite image in _images)
		{
			InterpolatedScale scale = group.AddComponent<InterpolatedScale>();
			scale.Initialize(from, to, 0.1f, image);
			_scales.Add(scale);
		}
	}

	private bool IsInside(float x, float y)
	{
		return _visible && !_disabled && _images[0].GetBoundingBox().Contains(x, y);
	}

	public bool MouseDown(float x, float y)
	{
		if(!IsInside(x, y))
		{
			return false;
		}
		_pressed = true;
		SetState(eButtonState.PRESSED);
		return true;
	}

	public bool MouseMove(float x, float y)
	{
		bool inside = IsInside(x, y);
		if(inside && _state == eButtonState.NORMAL)
		{
			SetState(eButtonState.HOVER);
			_scales.ForEach(s => s.WillPlay(true));
		}
		else if(!inside && _state != eButtonState.NORMAL && _visible)
		{
			SetState(eButtonState.NORMAL);
			_scales.ForEach(s => s.WillPlay(false));
		}
		return inside;
	}

	public bool MouseUp(float x, float y)
	{
		if(!_pressed)
		{
			return false;
		}
		_pressed = false;
		bool inside = IsInside(x, y);
		SetState(inside ? eButtonState.HOVER : eButtonState.NORMAL);
		if(inside)
		{
			Singleton.GetInstance()._soundManagerGameobject.PlaySFX(_sound);
			MethodInfo mi = _target.GetType().GetMethod(_action);
			mi.Invoke(_target, _argument);
		}
		return inside;
	}

	public void DestroySprites()
	{
		foreach(Sprite image in _images)
		{
			image.DestroySprite();
		}
		if(_buttonText != null)
		{
			_buttonText.DestroyText();
		}
	}
}

enum eButtonState
{
	NORMAL,
	HOVER,
	PRESSED
}
