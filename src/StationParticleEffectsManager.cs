/*
 * Keeps a bank of station effect animations and coin sprites under one parent object, along with
 * position offsets for each station. The constructor reads the offsets from an XML resource and
 * fixes which station types have an animation and what it is named. PopulateBank then creates and
 * pools each station's animation on demand, and the getters hand pooled objects back, returning
 * null when one is absent. _stationAnimationEffects must be assigned before Initialize,
 * PopulateBank or the Add methods run, because each of them parents new objects to its transform.
 * ClearParticleBank drops that parent along with every pooled entry.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

class StationParticleEffectsManager
{

	/// <summary>
	/// Created anew on every Initialize call, even when the coins already exist.
	/// </summary>
	private AnimatedSprite _cleaningAnimation = null;

	public GameObject _stationAnimationEffects = null;
	/// <summary>
	/// Offsets are keyed by station name with spaces removed, so an entry named "Casket Close" is
	/// stored as "CasketClose".
	/// </summary>
	private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
	private Dictionary<stationType, AnimatedSprite> _animations = new Dictionary<stationType, AnimatedSprite>();
	private Dictionary<stationType, AnimatedSprite> _secondaryAnimations = new Dictionary<stationType, AnimatedSprite>();
	private Dictionary<string, Sprite> _effects = new Dictionary<string, Sprite>();

	/// <summary>
	/// Maps each station type that has an effect to its animation name, which also forms the
	/// resource path Images/Effects/&lt;name&gt;. PopulateBank creates nothing for types missing
	/// here.
	/// </summary>
	public Dictionary<stationType, string> _stationAvailable = new Dictionary<stationType, string>();	

	#region CONSTRUCTOR
	public StationParticleEffectsManager()
	{

		//offsets
		List<XmlNode> nodeXML = XMLParser.ParseXMLByElementName("Images/Effects/particleoffsetStation","Offsets","Name");
		
		foreach(XmlNode node in nodeXML)
		{
			XmlAttributeCollection att = node.Attributes;
			
			string name = att.GetNamedItem("station").Value;
			name = name.Replace(" ", string.Empty);

			float xstart = float.Parse(att.GetNamedItem("offsetX").Value);
			float ystart = float.Parse(att.GetNamedItem("offsetY").Value);
			
			// Add throws if two XML entries end up with the same name once spaces are removed.
			_offsets.Add(name, new Vector2(xstart, ystart));
		}

		_stationAvailable.Clear();
		_stationAvailable.Add(stationType.STATION_BONE      , "anim_hammer");
		_stationAvailable.Add(stationType.STATION_MAKEUP    , "anim_make up");
		// The trailing "2" matters: PopulateBank strips the last character of this name to
		// find the secondary dress animation.
		_stationAvailable.Add(stationType.STATION_DRESS     , "anim_dress2");
		_stationAvailable.Add(stationType.STATION_VOODOO    , "anim_ghost");
		_stationAvailable.Add(stationType.STATION_FEEDING   , "anim_food");
		_stationAvailable.Add(stationType.STATION_PICTURE   , "anim_fx picture");
		_stationAvailable.Add(stationType.STATION_FORMALIN  , "anim_bubbles");
		_stationAvailable.Add(stationType.STATION_CASKET    , "anim_casket cleaning");
		_stationAvailable.Add(stationType.STATION_CASKET_CLOSE,          "anim_casket close");
		_stationAvailable.Add(stationType.STATION_CASKET_CLOSE_MONEY,    "anim_money explosion");

	}//constructor
	#endregion

	#region METHODS


	public void Initialize()
	{
		// The Coin0 check makes a second Initialize skip the coins, since adding Coin0 to Coin5
		// again would throw on the duplicate keys.
		if( Singleton.GetInstance()._useEffects && _effects.ContainsKey("Coin0") == false)
		{
			// Six coins, i from 0 to 5, each moving along a Bezier through (1024,768), (512,384)
			// and (1024,0) over one second, then fading between 70% and 95% of the path.
			for(int i=0;  i <= 5; i++){
				Sprite coin = new Sprite();
				coin.InitSprite("coin","Images/Particles/coin");
				coin.SetPosition( 0,0,false,true );
				coin.SetZPosition( 250f );
				
				
				BezierInterpolation bezier = coin.GetGameObject().AddComponent<BezierInterpolation>();
				bezier._time = 1f;
				List<Vector2> positions = new List<Vector2>();
				positions.Add(new Vector2( 1024.0f, 768.0f ));
				positions.Add(new Vector2( 512.0f, 384.0f ));
				positions.Add(new Vector2( 1024.0f, 0.0f ));
				bezier.Initialize(positions,coin);
				bezier.fadeOutAt = 0.70f;
				bezier.fadeOutAtTill = 0.95f;
				bezier._hideAfterPlaying = true;
				// Alpha falls with the index: coin 0 gets 1, coin 1 gets 1-0.15-0.2 = 0.65, and
				// coin 5 gets 1-0.75-0.2 = 0.05.
				bezier._maxAlpha = 1-(i*0.15f)-((i!=0)? 0.2f : 0);


				// Coins start inactive under the effects parent and are fetched by key through
				// GetMovingSprite.
				coin.GetGameObject().SetActiveRecursively(false);
				coin.GetGameObject().transform.parent = _stationAnimationEffects.transform;
				
				_effects.Add("Coin"+i ,coin);
			}
		}
		
		_cleaningAnimation = new AnimatedSprite("anim_clean","Images/Effects/anim_clean", _stationAnimationEffects);
		_cleaningAnimation.SetZPosition(ConsVariable.EffectsLayer);
		_cleaningAnimation.SetVisible(false);

	}
	

	public Sprite GetMovingSprite(string name)
	{
		Sprite sprite = null;
		
		if(_effects.ContainsKey(name) == true)
		{
			sprite = _effects[name];
		}
		
		return sprite;
	}

	/// <summary>
	/// Only the first animation for a type is kept and reparented. Later ones are ignored and keep
	/// their own parent.
	/// </summary>
	public void AddAnimationToPool(stationType stationType, AnimatedSprite animation)
	{
		if(_animations.ContainsKey(stationType) == false)
		{
			_animations.Add(stationType,animation);
			animation.GetAnimationGroup().transform.parent = _stationAnimationEffects.transform;
		}
	}

	public void AddSecondaryAnimation(stationType stationType, AnimatedSprite animation)
	{
		if(_secondaryAnimations.ContainsKey(stationType) == false)
		{
			_secondaryAnimations.Add(stationType, animation);
			animation.GetAnimationGroup().transform.parent = _stationAnimationEffects.transform;
		}
	}


	public AnimatedSprite GetAnimationInPool(stationType name)
	{
		AnimatedSprite animation = null;
		
		if(_animations.ContainsKey(name) == true)
		{
			animation = _animations[name];
		}
		
		return animation;
	}

	public AnimatedSprite GetSecondAnimation(stationType name)
	{
		AnimatedSprite animation = null;
		
		if(_secondaryAnimations.ContainsKey(name) == true)
		{
			animation = _secondaryAnimations[name];
		}
		
		return animation;
	}

	public AnimatedSprite GetCleaningAnimation()
	{
		return _cleaningAnimation;
	}

	/// <summary>
	/// After this call, _stationAnimationEffects must be set again before Initialize or
	/// PopulateBank. Initialize will then rebuild the coins, since Coin0 is gone.
	/// </summary>
	public void ClearParticleBank()
	{
		_stationAnimationEffects = null;
		_animations.Clear();
		_secondaryAnimations.Clear();
		_effects.Clear();
	}

	
	/// <summary>
	/// Creates the type's main animation only when the pool lacks it, so repeated calls reuse the
	/// pooled one. Types absent from _stationAvailable do nothing.
	/// </summary>
	public void PopulateBank(stationType type)
	{
		if(_stationAvailable.ContainsKey(type))
		{
			AnimatedSprite anim = GetAnimationInPool(type);
			
			if(anim == null)
			{
				anim = new AnimatedSprite(_stationAvailable[type],"Images/Effects/"+_stationAvailable[type], _stationAnimationEffects);
				anim.SetZPosition(ConsVariable.EffectsLayer);
				
				AddAnimationToPool(type,anim);
			}

			if(type == stationType.STATION_DRESS)
			{
				AnimatedSprite anim2 = GetSecondAnimation(type);
				
				if(anim2 == null)
				{
					// Removing the last character turns "anim_dress2" into "anim_dress", the
					// secondary animation, which starts hidden.
					string name = _stationAvailable[type].Remove( _stationAvailable[type].Length - 1);
					Debug.Log("Preparing "+name);

					anim2 = new AnimatedSprite(name,"Images/Effects/"+name, _stationAnimationEffects);
					anim2.SetZPosition(ConsVariable.EffectsLayer);
					anim2.SetVisible(false);

					AddSecondaryAnimation(type, anim2);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns (0,0) when no offset is stored. The two casket-close types use fixed offset names
	/// and skip the station lookup. Every other type fetches the station whose index equals the
	/// enum value and uses its _name as the key, without removing spaces.
	/// </summary>
	public Vector2 GetOffset(stationType type)
	{
		Vector2 offset = new Vector2(0,0);
		
		StationDetails station = null;
		if(type != stationType.STATION_CASKET_CLOSE && type != stationType.STATION_CASKET_CLOSE_MONEY)
		 station = Singleton.GetInstance()._qdsManager.GetStation((int)type);
		 
		
		string name = null;
		
		switch(type)
		{
			case stationType.STATION_CASKET_CLOSE:				
					name = "CasketClose";
					break;
			case stationType.STATION_CASKET_CLOSE_MONEY:		
					name = "CasketCloseMoney";
					break;
			default:											name = station._name; 
					break;
		}

		if(_offsets.ContainsKey(name))
		{
			offset = _offsets[name];
		}
		

		return offset;
	}

	#endregion

}//EOF
