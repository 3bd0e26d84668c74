using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/*
 * Health Bar - General healthbar that can be used for game objects
 * */
public class HealthBar
{
	private GameObject _parentGameObj;
	private GameObject _timer;
	private GameObject _hideTimer;
	private Rect _healthRect;
	private Sprite _healthSprite;
	private List<Sprite> _spriteList = new List<Sprite>();
	private List<Rect> _originalRects = new List<Rect>();
	private float _layerNumber = 100;
	private float _currentRatio = 1.0f;
	
	public bool _healthBar = true;
	
	// Function definitions
	public void Initialize(GameObject parent, bool isHealth = true)
	{
		// A child object holds every bar sprite so they can be shown, hidden and destroyed
		// together.
		_parentGameObj = new GameObject();
		_parentGameObj.name = "Heartbar";
		_parentGameObj.transform.parent = parent.transform;
		_layerNumber = ConsVariable.EffectsLayer;
		_currentRatio = 1.0f;	
		string name = "health";
		_healthBar = isHealth;
		if(!isHealth)
		{
			name = "repair";
		}
		
		// Reads the layout from Images/Bubble/health or Images/Bubble/repair.
		List<XmlNode> list = XMLParser.ParseXMLByElementName ("Images/Bubble/"+name, "Canvas", "Rectangle");
		
		foreach(XmlNode node in list)
		{
			XMLNodeDetails nodeRect = XMLParser.GetNodeDetails(node);
			
			Sprite tempSprite = new Sprite();
			tempSprite.InitSprite( nodeRect._name, "Images/Bubble/" + nodeRect._filename, null );
			tempSprite.SetZPosition(_layerNumber);
			tempSprite.SetPosition( nodeRect._x, nodeRect._y, 
			                              nodeRect._width, nodeRect._height );
			
			// Each later rectangle is drawn slightly in front of the one before.
			_layerNumber += 0.01f;
			
			tempSprite.GetGameObject().transform.parent = _parentGameObj.transform;
			
			// Only the rectangle whose name contains "health_meter" is stretched; every other one
			// is kept with its original rect for repositioning.
			if(nodeRect._name.Contains("health_meter"))
			{
				_healthRect = new Rect( nodeRect._x, nodeRect._y, 
				                       nodeRect._width, nodeRect._height );
				_healthSprite = tempSprite;
			}
			else
			{
				_spriteList.Add(tempSprite);
				_originalRects.Add(new Rect (nodeRect._x,nodeRect._y,
				                            nodeRect._width,nodeRect._height));
			}
		}
		SetVisible(false);
	}
	// function to make the bar visible or invisible
	public void SetVisible(bool val)
	{
		_parentGameObj.SetActiveRecursively( val );
	}
	
	public void Show()
	{
		if(_hideTimer != null)
		{
			// Stops a pending auto-hide so the bar stays shown.
			Countdowntimer comp = _hideTimer.GetComponent<Countdowntimer>();
			if(comp != null)
			{
				comp.DestroyThis();
			}
			comp = null;
		}
		SetVisible(true);
	}

	// Sets the health bar to the given ratio to its original health
	public void SetHealthBar( float healthRatio )
	{
		if(healthRatio > 1.0f)
		{
			healthRatio = 1.0f;
		}
		if(healthRatio < 0.0f)
		{
			// Negative ratios become 0.01 rather than 0, so a sliver of the meter stays visible.
			healthRatio = 0.01f;
		}
		AdjustHealthRatio( healthRatio );
		SetVisible(true);
	}
	
	// Adjusts the given healthbar according to the value taken in
	public void AdjustHealthRatio(float value )
	{
		// The meter width is scaled from its XML width, e.g. 0.5 of 80 gives 40.
		float newval = value * _healthRect.width;
		
		Vector2 pos = _healthSprite.GetPosition(false);
		_healthSprite.SetPosition (pos.x, pos.y, newval, _healthRect.height);
		
		_currentRatio = value;
		if(_healthBar)
		{
			if(_hideTimer == null)
			{
				_hideTimer = new GameObject();
				_hideTimer.name = "health_hidetimer";
				_hideTimer.transform.parent = _parentGameObj.transform;
			}
			
			// Only a health bar hides itself; each call restarts the one timer that hides the bar
			// 1.5s later. A repair bar stays visible.
			Countdowntimer comp = _hideTimer.GetComponent<Countdowntimer>();
			if(comp == null)
				comp = _hideTimer.AddComponent<Countdowntimer>();
			comp.Initialize(1.5f, "SetVisible",_hideTimer, this, new object[]{false});
			comp.StartTimer();
		}
	}
	
	// Updates the position of the healthbar - so that it moves with the background correctly.
	public void UpdatePosition(float x, float y)
	{
		for(int i = 0; i < _spriteList.Count; i++)
		{
			Sprite spr = _spriteList[i];
			if(spr!= _healthSprite)
				spr.SetPosition(x + _originalRects[i].x, y + _originalRects[i].y, false, true);
		}	
		
		// The meter is placed by pixel inset, flipping y to count from the bottom and keeping the
		// current ratio's width.
		_healthSprite.SetPixelInset (new Rect(x + _healthRect.x, 
		                                      ConsVariable.SCREEN_HEIGHT - (y + _healthRect.y +  _healthRect.height),
		                                      _currentRatio * _healthRect.width,
		                                      _healthRect.height));
	}
	
	// Destroy the sprites created
	public void Destroy()
	{
		if(_healthSprite!= null)
		{
			_healthSprite.DestroySprite();
		}
		
		_healthSprite = null;
		
		foreach(Sprite spr in _spriteList)
		{
			if(spr!= null)
			{
				spr.DestroySprite();
			}
		}
		
		_spriteList.Clear();
		_originalRects.Clear();
		if(_timer != null)
		{
			Object.Destroy(_timer);
		}
		Object.Destroy(_parentGameObj);
	}
}
