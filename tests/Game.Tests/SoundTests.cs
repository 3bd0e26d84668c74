/*
 * Tests for the sound manager reached through the singleton, checking the AudioSources on the BGM,
 * SFX and SFX_OneShots objects. Music keeps one source across scene loads, each one-shot gets its
 * own source that goes when its clip ends, and looping effects use the SFX source. Volumes are
 * clamped and music plays at 40% of its setting. On quit the game either asks through the
 * confirmation window or quits at once and writes the options file.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SoundTests
{
	private static SoundManager Sound()
	{
		return Singleton.GetInstance()._soundManagerGameobject;
	}

	private static List<AudioSource> Sources(string objectName)
	{
		return Engine.Objects.Where(o => o.name == objectName).SelectMany(o => o.GetComponents<AudioSource>()).ToList();
	}

	[Fact]
	public void MusicHasOneSourceThatOutlivesScenesUntilStopped()
	{
		TestGame.Start();
		Sound().PlayBGM("audio/music/mainmenu", true);
		// A second PlayBGM replaces the clip on the same source and takes its loop flag, and the
		// source survives loading another scene.
		Sound().PlayBGM("audio/sfx/zombielaugh", false);
		Engine.LoadScene("another");
		AudioSource music = Assert.Single(Sources("BGM"));
		Assert.Equal("zombielaugh", music.clip.name);
		Assert.False(music.loop);
		Assert.True(music.isPlaying);

		// The BGM object is gone one frame after StopAllBGM.
		Sound().StopAllBGM();
		TestGame.Frames(1);
		Assert.Empty(Sources("BGM"));
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void OneShotsGoAfterTheirClipAndLoopsUseTheLoopSource()
	{
		TestGame.Start();
		Sound().PlaySFX("buttonclick");
		Sound().PlaySFX("buttonclick");
		Assert.Equal(2, Sources("SFX_OneShots").Count(s => s.isPlaying));
		// Two plays make two playing sources; 11 frames outlast the click clip, and both sources
		// are removed.
		TestGame.Frames(11);
		Assert.Empty(Sources("SFX_OneShots"));

		Sound().PlaySFX("zombielaugh", true);
		AudioSource loop = Assert.Single(Sources("SFX"));
		Assert.True(loop.loop && loop.isPlaying);
		// Stopping with a name other than the looping clip's still stops the loop source and
		// clears its clip.
		Sound().StopSFX("another");
		Assert.False(loop.isPlaying);
		Assert.Null(loop.clip);

		Sound().PlaySFX("cancelbutton");
		Sound().StopAllSounds();
		Assert.DoesNotContain(Sources("SFX_OneShots"), s => s.isPlaying);
	}

	[Fact]
	public void VolumesAreClampedAndMusicPlaysAtFortyPercent()
	{
		TestGame.Start();
		Sound().PlayBGM("audio/music/mainmenu", true);
		Sound().PlaySFX("zombielaugh", true);
		Sound().PlaySFX("buttonclick");
		// 2 is clamped to 0.9999 before the 40% scale; 0.04 mutes the music and sets its volume to
		// 0.
		Sound().SetVolumeBGM(2f);
		Assert.Equal(0.9999f * 0.4f, Sources("BGM")[0].volume, 5);
		Sound().SetVolumeBGM(0.04f);
		Assert.True(Sources("BGM")[0].mute);
		Assert.Equal(0f, Sources("BGM")[0].volume);
		Sound().SetVolumeSFX(0.5f);
		Assert.All(Sources("SFX").Concat(Sources("SFX_OneShots")), s => Assert.Equal(0.5f, s.volume));
		// 0.5 reaches the loop and the one-shot sources alike; 0.01 mutes them.
		Sound().SetVolumeSFX(0.01f);
		Assert.All(Sources("SFX").Concat(Sources("SFX_OneShots")), s => Assert.True(s.mute));

		// PlayBGM takes the stored _BGMvolume: 0.5 x 0.4 = 0.2.
		Singleton.GetInstance()._BGMvolume = 0.5f;
		Sound().PlayBGM("audio/music/mainmenu", true);
		Assert.Equal(0.2f, Sources("BGM")[0].volume, 5);
	}

	[Fact]
	public void AMissingEffectIsLookedUpOnce()
	{
		TestGame.Start();
		Sound().PlaySFX("missing");
		// A missing clip is cached as null under its name, so the second play does not look it up
		// again; each play still makes a one-shot source with no clip.
		var cache = (Dictionary<string, AudioClip>) typeof(SoundManager).GetField("_SFXlist", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Sound());
		Assert.True(cache.ContainsKey("missing") && cache["missing"] == null);
		Sound().PlaySFX("missing");
		Assert.Equal(2, Sources("SFX_OneShots").Count(s => s.clip == null));
	}

	[Fact]
	public void QuittingWithInputLayersAsksFirst()
	{
		TestGame.Start("howtobury");
		TestGame.Frames(12);
		// howtobury has input layers, so quitting opens the confirmation window on top instead of
		// quitting.
		Engine.Quit();
		Assert.False(Engine.HasQuit);
		Assert.Contains("Are you sure you want to quit?", TestGame.Texts());
		Assert.True(TestGame.OnTop("confirmation window"));
		// A window that is already open keeps what it asks.
		Singleton.GetInstance()._confirmationWindow.SetString("confirmexit", "TEST", true, true);
		Engine.Quit();
		Assert.Contains("Test", TestGame.Texts());
		// The left button is yes.
		TestGame.Click(412, 284);
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void QuittingWithNoInputLayersQuitsAndSavesTheOptions()
	{
		TestGame.Start();
		Sound();
		Engine.Quit();
		Assert.True(Engine.HasQuit);
		// With no input layers the game quits at once and options.xml is written.
		Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/options.xml"));
	}

	[Fact]
	public void AFullscreenChangeFromOutsideReachesTheOptions()
	{
		TestGame.Start();
		OptionsWindow window = new GameObject("options").AddComponent<OptionsWindow>();
		window.Init();
		Singleton.GetInstance()._optionsWindow = window;
		window.Show(false);
		Screen.fullScreen = true;
		TestGame.Frames(1);
		Assert.True(Singleton.GetInstance()._optionsData._fullscreen);
		Assert.True(Singleton.GetInstance()._fullscreen);
		Assert.Contains("Music 100%  Effects 100%  Fullscreen on", TestGame.Texts());

		// The window's own change: its frame only clears the window's mark, and the options take the
		// screen's state the frame after, as a change from outside.
		window.ToggleFullScreen();
		TestGame.Frames(1);
		Assert.False(Singleton.GetInstance()._optionsToggledFullscreen);
		Assert.True(Singleton.GetInstance()._fullscreen);
		TestGame.Frames(1);
		Assert.False(Singleton.GetInstance()._fullscreen);
	}
}
