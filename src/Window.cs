using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// A panel in the middle of the screen with a title, a text and buttons. While shown it holds the
/// WINDOW input layer, so the screen below takes no clicks; Hide gives the layer back. Button
/// actions are methods of the target named by the window that builds it.
/// </summary>
class Window : InputHandler
{
	// Above the screens (How To Bury from 10 up, a level's effects and queue up to 150, its coins at
	// 250) and under the transition's fade (600); a window shown over another goes one above it.
	private const float WINDOW_Z = 300f;
	private const float PANEL_X = 262f;
	private const float PANEL_Y = 234f;
	private const float PANEL_WIDTH = 500f;
	private const float PANEL_HEIGHT = 300f;

	protected GameObject _root;
	protected Text _title;
	protected Text _text;
	protected List<Button> _buttons = new List<Button>();
	public WindowMovement _movement = new WindowMovement();
	private object _target;
	private string _confirmationAction;

	/// <summary>
	/// The windows shown, the last shown on top.
	/// </summary>
	private static List<Window> _shown = new List<Window>();

	public void Build(string name, object target)
	{
		_target = target;
		_root = new GameObject(name);
		_root.transform.position = new Vector3(0, 0, WINDOW_Z);
		Sprite panel = new Sprite();
		panel.InitSprite(name + " panel", "Images/Windows/panel", _root);
		panel.SetPosition(PANEL_X, PANEL_Y, PANEL_WIDTH, PANEL_HEIGHT);
		panel.SetZPosition(WINDOW_Z);
		_title = AddText(PANEL_Y + 40, "FontChizz34");
		_text = AddText(PANEL_Y + 130, "FontChizz22");
		_root.SetActiveRecursively(false);
	}

	/// <summary>
	/// A text centred across the panel at y from the top.
	/// </summary>
	private Text AddText(float y, string font)
	{
		Text text = new Text();
		text.NormalText(string.Empty, _root, font, TextWrapMode.NEWLINE, PANEL_WIDTH - 40);
		text.SetPosition(PANEL_X + PANEL_WIDTH / 2, ConsVariable.SCREEN_HEIGHT - y, WINDOW_Z + 0.1f);
		text.SetColor(ConsVariable.lightyellow);
		return text;
	}

	/// <summary>
	/// A button with the string table's text for key, its top left at x, y on the panel.
	/// </summary>
	public Button AddButton(string key, float x, float y, string method, object argument = null)
	{
		List<Sprite> images = new List<Sprite>();
		for(int i = 0; i < 3; i++)
		{
			Sprite image = new Sprite();
			image.InitSprite(key + " button", "Images/Windows/button", _root);
			image.SetPosition(PANEL_X + x, PANEL_Y + y, 140, 40);
			image.SetZPosition(_root.transform.position.z + 0.05f);
			image.AddBoundingBoxBasedTexture();
			images.Add(image);
		}
		Button button = new Button(images, 130);
		button.SetText(key, _root, "FontChizz22");
		if(argument == null)
		{
			button.SetActionUponClick(method, _target);
		}
		else
		{
			button.SetActionUponClick(method, _target, argument);
		}
		button.SetState(eButtonState.NORMAL);
		_buttons.Add(button);
		return button;
	}

	/// <summary>
	/// With lookUpTitle or lookUpText that string is a string table key.
	/// </summary>
	public void SetTexts(string title, string text, bool lookUpTitle, bool lookUpText)
	{
		StringManager strings = Singleton.GetInstance()._stringManager;
		_title.SetText(lookUpTitle ? strings.GetStringFromTable(title) : title);
		_text.SetText(lookUpText ? strings.GetStringFromTable(text) : text);
	}

	public void Show()
	{
		if(IsVisible())
		{
			return;
		}
		_shown.RemoveAll(window => !window.IsVisible());
		float z = _shown.Count == 0 ? WINDOW_Z : _shown[_shown.Count - 1]._root.transform.position.z + 1;
		_root.transform.position = new Vector3(0, 0, z);
		_shown.Add(this);
		_root.SetActiveRecursively(true);
		foreach(Button button in _buttons)
		{
			button.SetVisible(true);
		}
		Singleton.GetInstance()._inputManager.PushLayer(eInputLayers.WINDOW, this, LayerControl.BLOCK_BELOW_LAYERS);
		_movement._state = windowState.NORMAL;
	}

	public void Hide()
	{
		if(!IsVisible())
		{
			return;
		}
		_root.SetActiveRecursively(false);
		Singleton.GetInstance()._inputManager.RemoveLayer(eInputLayers.WINDOW);
		_movement.Leave();
	}

	public bool IsVisible()
	{
		return _root != null && _root.active;
	}

	public void Destroy()
	{
		Hide();
		Object.Destroy(_root);
	}

	/// <summary>
	/// The method of the window's target that its confirm button runs after the window closes.
	/// </summary>
	public void SetConfirmationAction(string method)
	{
		_confirmationAction = method;
	}

	public void Confirm()
	{
		Hide();
		if(_confirmationAction != null)
		{
			MethodInfo mi = _target.GetType().GetMethod(_confirmationAction);
			mi.Invoke(_target, null);
		}
	}

	/// <summary>
	/// Quits for good: the quit is no longer turned into a confirmation.
	/// </summary>
	public void ExitGame()
	{
		Singleton.GetInstance()._handleAppQuit = false;
		Application.Quit();
	}

	public bool MouseDown(float x, float y)
	{
		foreach(Button button in _buttons)
		{
			button.MouseDown(x, y);
		}
		return true;
	}

	public void MouseMove(float x, float y)
	{
		foreach(Button button in _buttons)
		{
			button.MouseMove(x, y);
		}
	}

	public bool MouseUp(float x, float y)
	{
		foreach(Button button in _buttons.ToArray())
		{
			if(button.MouseUp(x, y))
			{
				break;
			}
		}
		return true;
	}
}

/// <summary>
/// Whether a window is open, and what to call once when it closes.
/// </summary>
class WindowMovement
{
	public windowState _state = windowState.CLOSED;
	private object _target;
	private string _method;
	private object[] _args;

	public void SetCallbackOnLeave(string method, object target, object[] args)
	{
		_method = method;
		_target = target;
		_args = args;
	}

	public void Leave()
	{
		_state = windowState.CLOSED;
		object target = _target;
		_target = null;
		if(target != null)
		{
			MethodInfo mi = target.GetType().GetMethod(_method);
			mi.Invoke(target, _args);
		}
	}
}

enum windowState
{
	CLOSED,
	NORMAL
}
