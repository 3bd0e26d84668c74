using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A stack of input layers, each with the handler that takes the mouse while it is on top. Mouse
/// positions are handed on in layout coordinates (1024x768, y from the bottom). A layer pushed
/// with PROCESS_BELOW_LAYERS lets the layers under it have the event too; one with
/// BLOCK_BELOW_LAYERS keeps it.
/// </summary>
class InputManager
{
	private class Layer
	{
		public eInputLayers _id;
		public InputHandler _handler;
		public LayerControl _control;
	}

	private List<Layer> _layers = new List<Layer>();

	public void PushLayer(eInputLayers layer, InputHandler handler, LayerControl control)
	{
		_layers.Add(new Layer { _id = layer, _handler = handler, _control = control });
	}

	/// <summary>
	/// Removes the topmost layer with this id.
	/// </summary>
	public void RemoveLayer(eInputLayers layer)
	{
		int i = _layers.FindLastIndex(l => l._id == layer);
		if(i >= 0)
		{
			_layers.RemoveAt(i);
		}
	}

	public bool LayerExist(eInputLayers layer)
	{
		return _layers.Exists(l => l._id == layer);
	}

	public eInputLayers GetTopLayer()
	{
		return _layers.Count == 0 ? eInputLayers.NONE : _layers[_layers.Count - 1]._id;
	}

	public int GetLayerCount()
	{
		return _layers.Count;
	}

	public void ClearLayer()
	{
		_layers.Clear();
	}

	private Vector2 MousePosition()
	{
		return new Vector2(Input.mousePosition.x / GameConstants.HUD_SCALE.x, Input.mousePosition.y / GameConstants.HUD_SCALE.y);
	}

	public void MouseMove()
	{
		Vector2 pos = MousePosition();
		foreach(Layer layer in TopDown())
		{
			layer._handler.MouseMove(pos.x, pos.y);
			if(layer._control != LayerControl.PROCESS_BELOW_LAYERS)
			{
				break;
			}
		}
	}

	public void MouseDown()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Vector2 pos = MousePosition();
			Dispatch(layer => layer._handler.MouseDown(pos.x, pos.y));
		}
	}

	public void MouseUp()
	{
		if(Input.GetMouseButtonUp(0))
		{
			Vector2 pos = MousePosition();
			Dispatch(layer => layer._handler.MouseUp(pos.x, pos.y));
		}
	}

	/// <summary>
	/// From the top layer down until a handler takes the event or a layer blocks the ones below.
	/// </summary>
	private void Dispatch(System.Func<Layer, bool> send)
	{
		foreach(Layer layer in TopDown())
		{
			if(send(layer) || layer._control != LayerControl.PROCESS_BELOW_LAYERS)
			{
				break;
			}
		}
	}

	private List<Layer> TopDown()
	{
		List<Layer> layers = new List<Layer>(_layers);
		layers.Reverse();
		return layers;
	}
}

interface InputHandler
{
	bool MouseDown(float x, float y);
	void MouseMove(float x, float y);
	bool MouseUp(float x, float y);
}

enum eInputLayers
{
	NONE,
	MAINGAME,
	LOADING,
	WINDOW
}

enum LayerControl
{
	PROCESS_BELOW_LAYERS,
	BLOCK_BELOW_LAYERS
}
