using UnityEngine;

/// <summary>
/// Holds the LOADING input layer, taking every click, while a screen builds itself one load step a
/// frame; then removes the layer and itself.
/// </summary>
class BlankLoadLayer : MonoBehaviour, InputHandler
{
	// The screens' last load step is step 9, run on their tenth frame.
	private const int LOAD_FRAMES = 10;
	private int _frames;

	void Awake()
	{
		Singleton.GetInstance()._inputManager.PushLayer(eInputLayers.LOADING, this, LayerControl.BLOCK_BELOW_LAYERS);
	}

	void Update()
	{
		_frames++;
		if(_frames >= LOAD_FRAMES)
		{
			Singleton.GetInstance()._inputManager.RemoveLayer(eInputLayers.LOADING);
			Destroy(this);
		}
	}

	public bool MouseDown(float x, float y)
	{
		return true;
	}

	public void MouseMove(float x, float y)
	{
	}

	public bool MouseUp(float x, float y)
	{
		return true;
	}
}
