using UnityEngine;

/// <summary>
/// Lowers the music and the effects from the given volumes to silence over the seconds.
/// </summary>
class SoundFader : MonoBehaviour
{
	private float _seconds;
	private float _bgmVolume;
	private float _sfxVolume;
	private float _timer;

	public void Initialize(float seconds, float bgmVolume, float sfxVolume)
	{
		_seconds = seconds;
		_bgmVolume = bgmVolume;
		_sfxVolume = sfxVolume;
		_timer = 0;
	}

	void Update()
	{
		_timer += Time.deltaTime;
		float left = 1f - System.Math.Min(_timer / _seconds, 1f);
		Singleton.GetInstance()._soundManagerGameobject.SetVolumeBGM(_bgmVolume * left);
		Singleton.GetInstance()._soundManagerGameobject.SetVolumeSFX(_sfxVolume * left);
	}
}
