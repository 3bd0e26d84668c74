using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Queues the rewards that the player has earned, to be told one after the other.
/// </summary>
class NoMessWindow
{
	public List<string> _queue = new List<string>();
	public List<int> _rewards = new List<int>();

	public void AddToQueue(string id, string text, int reward)
	{
		_queue.Add(id);
		_rewards.Add(reward);
		Debug.Log("Reward queued: " + text + " " + reward);
	}
}
