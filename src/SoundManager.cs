/*
 * Owns the game's audio sources on one object that survives scene loads, and also handles quit
 * requests and fullscreen changes. Awake creates child objects for the listener and for music.
 * Music plays on a single BGM source and looping effects share one SFX source. One-shot effects
 * each get their own AudioSource on a shared child, removed when the clip ends. Starting a sound
 * reads the Singleton's _BGMvolume or _SFXvolume, and the SetVolume methods adjust sources that
 * are already playing.
 */
using System.Collections.Generic;
using UnityEngine;

internal class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Loaded in the field initializer; the play methods fall back to the prefab manager when this
    /// is null.
    /// </summary>
    private GameObject _soundPrefab = (GameObject)Resources.Load("Prefab/SoundPrefab");

    private GameObject _iListner;

    private GameObject _bgmInstance;

    private GameObject _sfxInstance;

    private GameObject _oneShotSFXInstance;

    private bool _processing_alt_enter;

    private Dictionary<string, float> _bgmtimestamps = new Dictionary<string, float>();

    /// <summary>
    /// Clip cache by effect name, so each name is loaded from Resources once.
    /// </summary>
    private Dictionary<string, AudioClip> _SFXlist = new Dictionary<string, AudioClip>();

    private void Awake()
    {
        name = "SoundManager";
        // Because the manager survives scene loads, its child sources and cached clips do too.
        Object.DontDestroyOnLoad(this);
        if (_iListner == null)
        {
            GameObject original = (GameObject)Resources.Load("Prefab/SoundListner");
            _iListner = (GameObject)Object.Instantiate(original);
            _iListner.name = "listner";
            _iListner.transform.parent = transform;
        }

        if (_bgmInstance == null)
        {
            _bgmInstance = (GameObject)Object.Instantiate(_soundPrefab);
            _bgmInstance.name = "BGM";
            _bgmInstance.transform.parent = transform;
        }
    }

    public void PlayBGM(string bgm, bool loop)
    {
        if (_soundPrefab == null)
        {
            _soundPrefab = Singleton.GetInstance()._prefabManager.GetPrefab("Prefab/SoundPrefab");
        }

        // StopAllBGM destroys the BGM object, so it is rebuilt here on the next play.
        if (_bgmInstance == null)
        {
            _bgmInstance = (GameObject)Object.Instantiate(_soundPrefab);
            _bgmInstance.name = "BGM";
            _bgmInstance.transform.parent = transform;
        }

        if (!_bgmtimestamps.ContainsKey(bgm))
        {
            _bgmtimestamps.Add(bgm, 0f);
        }

        if (_soundPrefab == null)
        {
            Debug.LogError("Cannot play " + bgm);
            return;
        }

        AudioSource audioSource = _bgmInstance.GetComponent<AudioSource>();
        // The name is used as the full Resources path, unlike PlaySFX, which adds the "audio/sfx/"
        // prefix.
        AudioClip audioClip = (AudioClip)Resources.Load(bgm, typeof(AudioClip));
        Assertion.AssertNotNull(audioClip, "BGM CLIP");
        audioSource.clip = audioClip;
        audioSource.loop = loop;
        // Music plays at 40% of the stored setting, the same scale SetVolumeBGM uses; a setting of
        // 0 or less mutes the source.
        audioSource.volume = Singleton.GetInstance()._BGMvolume * 0.4f;
        audioSource.mute = Singleton.GetInstance()._BGMvolume <= 0f;
        audioSource.panLevel = 1f;
        audioSource.priority = 128;
        audioSource.dopplerLevel = 1f;
        audioSource.Play();
    }

    public void PlaySFX(string sfx, bool loop = false)
    {
        if (_soundPrefab == null)
        {
            _soundPrefab = Singleton.GetInstance()._prefabManager.GetPrefab("Prefab/SoundPrefab");
        }

        if (_soundPrefab == null)
        {
            return;
        }

        AudioClip audioClip = null;
        if (_SFXlist.ContainsKey(sfx))
        {
            audioClip = _SFXlist[sfx];
        }
        else
        {
            audioClip = (AudioClip)Resources.Load("audio/sfx/" + sfx, typeof(AudioClip));
            _SFXlist.Add(sfx, audioClip);
        }

        // Each one-shot gets a fresh AudioSource, so overlapping calls play at the same time.
        if (!loop)
        {
            if (_oneShotSFXInstance == null)
            {
                _oneShotSFXInstance = new GameObject();
                _oneShotSFXInstance.name = "SFX_OneShots";
                _oneShotSFXInstance.transform.parent = transform;
            }

            AudioSource audioSource = _oneShotSFXInstance.AddComponent<AudioSource>();
            audioSource.clip = audioClip;
            audioSource.volume = Singleton.GetInstance()._SFXvolume;
            audioSource.mute = Singleton.GetInstance()._SFXvolume <= 0f;
            audioSource.Play();
            if (audioClip != null)
            {
                // Removes only this component once the clip length has passed; the shared object
                // stays for the next one-shot.
                Object.Destroy(audioSource, audioClip.length);
            }

            return;
        }

        // All looping effects share this one source, so starting a new loop replaces the one
        // already playing.
        if (_sfxInstance == null)
        {
            _sfxInstance = (GameObject)Object.Instantiate(_soundPrefab);
            _sfxInstance.name = "SFX";
            _sfxInstance.transform.parent = transform;
        }

        AudioSource audioSource2 = _sfxInstance.GetComponent<AudioSource>();
        Assertion.AssertNotNull(audioClip, "SFX CLIP");
        audioSource2.clip = audioClip;
        audioSource2.loop = loop;
        audioSource2.volume = Singleton.GetInstance()._SFXvolume;
        audioSource2.mute = Singleton.GetInstance()._SFXvolume <= 0f;
        audioSource2.Play();
    }

    /// <summary>
    /// Stops and clears whatever clip is on the looping source, whatever sfx names; one-shots keep
    /// playing.
    /// </summary>
    public void StopSFX(string sfx)
    {
        if (_sfxInstance == null)
        {
            return;
        }

        AudioSource component = _sfxInstance.GetComponent<AudioSource>();
        if (component != null)
        {
            component.Stop();
            component.clip = null;
        }
    }

    public void StopAllSFX()
    {
        if (_sfxInstance != null)
        {
            AudioSource[] components = _sfxInstance.GetComponents<AudioSource>();
            foreach (AudioSource audioSource in components)
            {
                audioSource.Stop();
            }
        }

        if (_oneShotSFXInstance != null)
        {
            AudioSource[] components = _oneShotSFXInstance.GetComponents<AudioSource>();
            foreach (AudioSource audioSource2 in components)
            {
                audioSource2.Stop();
            }
        }
    }

    public void StopAllSounds()
    {
        StopAllSFX();
        StopAllBGM();
    }

    public void StopAllBGM()
    {
        if (_bgmInstance == null)
        {
            return;
        }

        AudioSource[] components = _bgmInstance.GetComponents<AudioSource>();
        foreach (AudioSource audioSource in components)
        {
            audioSource.Stop();
        }

        // The object is destroyed, not just stopped, so the next PlayBGM has to create it again.
        Object.Destroy(_bgmInstance);
        _bgmInstance = null;
    }

    /// <summary>
    /// Caps the value at 0.9999 and treats anything under 0.05 as silence: 0.03 becomes 0 and
    /// mutes. It changes only the current BGM object, not the Singleton setting that PlayBGM reads.
    /// </summary>
    public void SetVolumeBGM(float volume)
    {
        if (volume > 0.9999f)
        {
            volume = 0.9999f;
        }

        if (volume < 0.05f)
        {
            volume = 0f;
        }

        // Music is scaled to 40% of the setting: 0.5 becomes 0.2, as PlayBGM does.
        volume *= 0.4f;
        if (_bgmInstance == null)
        {
            return;
        }

        AudioSource[] components = _bgmInstance.GetComponents<AudioSource>();
        foreach (AudioSource obj in components)
        {
            obj.mute = volume <= 0f;
            obj.volume = volume;
        }
    }

    /// <summary>
    /// Same clamping as SetVolumeBGM without the 40% scale. It applies to the looping source and to
    /// any one-shots still alive; one-shots started later read the Singleton's _SFXvolume instead.
    /// </summary>
    public void SetVolumeSFX(float volume)
    {
        if (volume > 0.9999f)
        {
            volume = 0.9999f;
        }

        if (volume < 0.05f)
        {
            volume = 0f;
        }

        if (_sfxInstance != null)
        {
            AudioSource[] components = _sfxInstance.GetComponents<AudioSource>();
            foreach (AudioSource audioSource in components)
            {
                audioSource.mute = volume <= 0f;
                audioSource.volume = volume;
            }
        }

        if (_oneShotSFXInstance != null)
        {
            AudioSource[] components = _oneShotSFXInstance.GetComponents<AudioSource>();
            foreach (AudioSource audioSource2 in components)
            {
                audioSource2.mute = volume <= 0f;
                audioSource2.volume = volume;
            }
        }
    }

    /// <summary>
    /// Unity calls this when the application is about to quit. If the game is initialized, quit
    /// handling is on and at least one input layer exists, the quit is cancelled and the exit
    /// confirmation is shown. Otherwise EndSurvey runs and the quit goes ahead.
    /// </summary>
    public void OnApplicationQuit()
    {
        if (Singleton.IsInitialized() && Singleton.GetInstance()._handleAppQuit && Singleton.GetInstance()._inputManager != null && Singleton.GetInstance()._inputManager.GetLayerCount() > 0)
        {
            bool windowShownAtRest = false;
            if (Singleton.GetInstance()._confirmationWindow == null)
            {
                ConfirmationWindow confirmationWindow = new ConfirmationWindow();
                confirmationWindow.Initialize();
                Singleton.GetInstance()._confirmationWindow = confirmationWindow;
            }
            else
            {
                // The window counts as already shown when it is visible and its movement state is
                // CLOSED or NORMAL; its current content is then left alone rather than reset to
                // the exit prompt.
                windowShownAtRest = (Singleton.GetInstance()._confirmationWindow._movement._state == windowState.CLOSED || Singleton.GetInstance()._confirmationWindow._movement._state == windowState.NORMAL) && Singleton.GetInstance()._confirmationWindow.IsVisible();
            }

            if (!windowShownAtRest)
            {
                Singleton.GetInstance()._confirmationWindow.SetString("confirmexit", "exitgame", true, true);
                Singleton.GetInstance()._confirmationWindow.SetConfirmationAction("ExitGame");
            }

            // Application.CancelQuit keeps the application running so the player can confirm
            // through the window's ExitGame action.
            Application.CancelQuit();
        }
        else
        {
            Singleton.GetInstance().EndSurvey();
        }
    }

    /// <summary>
    /// Needs an existing confirmation window; also registers Hide as the callback for when the
    /// window leaves.
    /// </summary>
    public void ShowExit()
    {
        Singleton.GetInstance()._confirmationWindow._movement.SetCallbackOnLeave("Hide", Singleton.GetInstance()._confirmationWindow, null);
        Singleton.GetInstance()._confirmationWindow.SetString("confirmexit", "exitgame", true, true);
        Singleton.GetInstance()._confirmationWindow.SetConfirmationAction("ExitGame");
    }

    /// <summary>
    /// Each frame compares the stored fullscreen flag with Screen.fullScreen to catch changes.
    /// </summary>
    public void Update()
    {
        if (!Singleton.IsInitialized())
        {
            return;
        }

        if (!_processing_alt_enter && Singleton.GetInstance()._fullscreen != Screen.fullScreen)
        {
            _processing_alt_enter = true;
            Debug.Log("-- FULL SCREEN toggled -- ");
            // When _optionsToggledFullscreen is set, the options data and window are left as they
            // are; in either case the flag is cleared afterwards.
            if (!Singleton.GetInstance()._optionsToggledFullscreen)
            {
                Singleton.GetInstance()._optionsData.UpdateFullscreen();
                if (Singleton.GetInstance()._optionsWindow != null && Singleton.GetInstance()._optionsWindow.IsVisible())
                {
                    Singleton.GetInstance()._optionsWindow.UpdateFullScreen();
                }
            }

            Singleton.GetInstance()._optionsToggledFullscreen = false;
            _processing_alt_enter = false;
        }
    }
}
