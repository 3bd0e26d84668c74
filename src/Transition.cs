/*
 * Covers the screen with a fading black sprite and, when the fade ends, either loads a scene or
 * removes itself. Initialize must run once after the component is added. Singleton._transitioning
 * stays true from then until loadLevel or DestroyMe runs as the fade callback.
 */
using UnityEngine;

class Transition : MonoBehaviour {

	private Sprite2D _black;
	private string ApplicationToLoad;

	void Start () {
		
	}

	public void Initialize(bool fading, string toload=null)
	{
		_black = new Sprite2D();	
		_black.InitSprite("Transition black","Images/black");
		_black.SetPosition (0,0,GameConstants.SCREEN_WIDTH,GameConstants.SCREEN_HEIGHT,false);
		_black.SetZPosition(600);
		Fadeout fade = _black.GetGameObject ().AddComponent<Fadeout> ();
		fade.fading = fading;
		fade.Initialize(_black, 0.0f);
		fade.ForceUpdate();
		
		Singleton.GetInstance()._transitioning = true;
		
		if(toload != null)
		{
			ApplicationToLoad = toload;
			// The callback is given by method name, so loadLevel and DestroyMe must keep their
			// names.
			fade.SetCallback(this ,"loadLevel", null);
			Singleton.GetInstance()._inputManager.ClearLayer();
			Singleton.GetInstance()._applicationToLoad = toload;

			if(!ApplicationToLoad.Contains("Town3End")){
				SoundFader sf = _black.GetGameObject().AddComponent<SoundFader>();
				// Sound fades over 80% of the fade time, except for targets whose name contains
				// Town3End.
				sf.Initialize(fade._maxtimer*0.8f, Singleton.GetInstance()._BGMvolume, Singleton.GetInstance()._SFXvolume);
			}
		}
		else
		{
			fade.SetCallback(this,"DestroyMe", null);

		}
	}
	
	public void DestroyMe()
	{
		Singleton.GetInstance ()._transitioning = false;
		Destroy (_black.GetGameObject ());
		Destroy (this);
	}
	
	public void loadLevel(){
		Singleton.GetInstance ()._transitioning = false;
		

		if(ConsVariable.AsyncLoading)
		{
			Debug.Log("LoadLevelAsync: "+ApplicationToLoad);
			Application.LoadLevelAsync(ApplicationToLoad);
		}
		else
		{
			
			// Synchronous loads of a scene whose name lacks all of these case-sensitive substrings
			// go through the Flush scene first. The target waits in Singleton._applicationToLoad,
			// set in Initialize.
			if(!ApplicationToLoad.Contains("Transition") && 
				!ApplicationToLoad.Contains("cinematic") && !ApplicationToLoad.Contains("credits") &&
				!ApplicationToLoad.Contains("town") 
				)
			{
				Application.LoadLevel ("Flush");
			}	
			else{
	
				Application.LoadLevel (ApplicationToLoad);
			}
		}

	}
	
}
