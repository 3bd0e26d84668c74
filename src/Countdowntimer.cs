/*
 * Counts _seconds down by each frame's delta once StartTimer runs. When the count reaches zero, it
 * calls the named public method on the target through reflection, once, and destroys the owner
 * object.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// Calls target.method(args) once the seconds have passed, then destroys its owner object.
/// </summary>
class Countdowntimer : MonoBehaviour
{
	private float _seconds;
	private string _method;
	private GameObject _owner;
	private object _target;
	private object[] _args;
	private bool _running;

	public void Initialize(float seconds, string method, GameObject owner, object target, object[] args)
	{
		_seconds = seconds;
		_method = method;
		_owner = owner;
		_target = target;
		_args = args;
	}

	public void StartTimer()
	{
		_running = true;
	}

	public void DestroyThis()
	{
		Destroy(this);
	}

	void Update()
	{
		if(!_running)
		{
			return;
		}
		_seconds -= Time.deltaTime;
		if(_seconds > 0)
		{
			return;
		}
		// The flag is cleared first, so the call happens only once, even before the owner is gone.
		_running = false;
		MethodInfo mi = _target.GetType().GetMethod(_method);
		mi.Invoke(_target, _args);
		Destroy(_owner);
	}
}
