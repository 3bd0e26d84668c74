using UnityEngine;

/// <summary>
/// Tells a new player about the relaxed mode before the first level select; leaving it saves the
/// profile, no longer new, and runs the leave callback.
/// </summary>
class RelaxedWindow : MonoBehaviour
{
	private Window _window = new Window();

	public void Init()
	{
		_window.Build("relaxed window", this);
		_window.SetTexts("relaxed_title", "relaxed_text", true, true);
		_window.AddButton("OK", 180, 230, "Leave");
	}

	public void Show()
	{
		_window.Show();
	}

	public void SetCallbackOnLeave(string method, object target, object[] args)
	{
		_window._movement.SetCallbackOnLeave(method, target, args);
	}

	public void Leave()
	{
		ProfileManager.GetInstance().GetActiveProfile().Save();
		_window.Hide();
	}

	public void Destroy()
	{
		_window.Destroy();
		Destroy(gameObject);
	}
}
