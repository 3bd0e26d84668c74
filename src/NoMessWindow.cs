using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the rewards that the player has earned one after the other, each for a few seconds.
/// </summary>
class NoMessWindow
{
	private const float SHOW_SECONDS = 3f;
	private List<string> _queue = new List<string>();
	private GameObject _shown;

	public void AddToQueue(string id, string text, int reward)
	{
		_queue.Add(text + " +" + reward);
		if(_shown == null)
		{
			ShowNext();
		}
	}

	/// <summary>
	/// Shows the first reward still queued, if any, and calls itself again once its time is up.
	/// </summary>
	public void ShowNext()
	{
		_shown = null;
		if(_queue.Count == 0)
		{
			return;
		}
		_shown = new GameObject("reward");
		Text text = new Text();
		text.NormalText(_queue[0], _shown, "FontChizz34", TextWrapMode.NONE, 400);
		text.SetPosition(512, ConsVariable.SCREEN_HEIGHT / 2, ConsVariable.QueueNumbers);
		text.SetColor(ConsVariable.darkyellow);
		_queue.RemoveAt(0);
		Countdowntimer timer = _shown.AddComponent<Countdowntimer>();
		timer.Initialize(SHOW_SECONDS, "ShowNext", _shown, this, null);
		timer.StartTimer();
	}
}
