/*
 * Tests for the main menu, driven through clicks, typed text and frames on the 1024x768 layout,
 * checking the shown texts, overlays, saved profiles, options and loaded scenes. Menu loads the
 * mainmenu scene and steps 12 frames before any click. MakeProfile types a name and presses the
 * create window's middle button. Restarting with keepSave reloads what the earlier run wrote, and
 * that is how the tests check that profiles and options are kept and that the mode window shows
 * only once.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Button centres on the 1024x768 screen: the menu's column at x 512, a window's buttons at y 284
/// (left 412, middle 512, right 612), its first listed player at 512, 454.
/// </summary>
public class MainMenuTests
{
	/// <summary>
	/// Centre y of each menu button; rows are 62 apart, with one empty row between INSTRUCTIONS and
	/// ACHIEVEMENTS (327 - 203 = 124).
	/// </summary>
	private const float PLAY = 513, OPTIONS = 451, CHANGE = 389, INSTRUCTIONS = 327, ACHIEVEMENTS = 203, CREDITS = 141, QUIT = 79;

	private static void Menu()
	{
		Engine.LoadScene("mainmenu");
		// Twelve frames let the menu and its windows come up before the tests click.
		TestGame.Frames(12);
	}

	private static void MakeProfile(string name)
	{
		Engine.Type(name);
		// One frame takes the typed text into the name field before the middle button is pressed.
		TestGame.Frames(1);
		TestGame.Click(512, 284);
	}

	private static void MenuWithProfile(string name = "Bob")
	{
		TestGame.Start();
		Menu();
		MakeProfile(name);
	}

	[Fact]
	public void ANewPlayerMakesAProfileThatIsKept()
	{
		TestGame.Start();
		Menu();
		Assert.Contains("Type your name", TestGame.Texts());
		Assert.NotNull(TestGame.Shown("black overlay"));

		MakeProfile("Bob");
		Assert.DoesNotContain("Type your name", TestGame.Texts());
		Assert.Null(TestGame.Shown("black overlay"));
		Assert.Contains("Bob", TestGame.Texts());

		// After a restart the saved profile is active again and still marked new, and no name is
		// asked for.
		TestGame.Start(keepSave: true);
		Menu();
		Assert.Equal("Bob", ProfileManager.GetInstance().GetActiveProfile()._playername);
		Assert.True(ProfileManager.GetInstance().GetActiveProfile()._newProfile);
		Assert.DoesNotContain("Type your name", TestGame.Texts());
	}

	[Fact]
	public void AWindowShownOverAnotherDrawsAboveIt()
	{
		TestGame.Start();
		Menu();
		ILookup<string, float> depths = TestGame.Depths();
		Assert.True(TestGame.OnTop("create window"));
		// All depths of non-window objects lie below every depth of the profiles window; the
		// create window, shown on top, stays under 600.
		Assert.True(depths.Where(d => !d.Key.EndsWith("window")).SelectMany(d => d).Max() < depths["profiles window"].Min());
		Assert.True(depths["create window"].Max() < 600);
	}

	[Fact]
	public void AnEmptyNameIsRefused()
	{
		TestGame.Start();
		Menu();
		// A blank name leaves the create window up.
		MakeProfile("  ");
		Assert.Contains("Type your name", TestGame.Texts());
		Assert.True(ProfileManager.GetInstance()._tempProfileAdded);
	}

	[Fact]
	public void OnlyTheDefaultProfileAsksForANewOne()
	{
		TestGame.Start();
		// A saved profile with the default name counts as no profile: the name is asked for again,
		// and no temporary profile is added.
		ProfileManager.GetInstance().AddProfile(ConsVariable.DefaultProfile);
		TestGame.Start(keepSave: true);
		Menu();
		Assert.False(ProfileManager.GetInstance()._tempProfileAdded);
		Assert.Contains("Type your name", TestGame.Texts());
	}

	[Fact]
	public void ChangePlayerListsThePlayersAndSelectsOne()
	{
		MenuWithProfile("Bob");
		TestGame.Click(512, CHANGE);
		// After Change Player, the left window button leads to the create window, so Ann becomes a
		// second player.
		TestGame.Click(412, 284);
		MakeProfile("Ann");
		Assert.Equal("Ann", ProfileManager.GetInstance().GetActiveProfile()._playername);

		TestGame.Click(512, CHANGE);
		Assert.Contains("Choose a player", TestGame.Texts());
		Assert.NotNull(TestGame.Shown("black overlay"));
		// The first listed player, Bob, is at 512, 454; choosing it closes the window and its
		// overlay.
		TestGame.Click(512, 454);
		Assert.Equal("Bob", ProfileManager.GetInstance().GetActiveProfile()._playername);
		Assert.Null(TestGame.Shown("black overlay"));
		Assert.Contains("Bob", TestGame.Texts());
	}

	[Fact]
	public void EachOfSixPlayersCanBeChosen()
	{
		string[] names = { "A", "B", "C", "D", "E", "F" };
		TestGame.Start();
		foreach(string name in names)
		{
			ProfileManager.GetInstance().AddProfile(name);
		}
		TestGame.Start(keepSave: true);
		Menu();
		// Two columns of four rows on the panel.
		float[] x = { 432, 432, 432, 432, 592, 592 };
		// Rows are 40 apart from y 454 down; the fifth and sixth players start the second column
		// at x 592.
		float[] y = { 454, 414, 374, 334, 454, 414 };
		for(int i = 0; i < names.Length; i++)
		{
			TestGame.Click(512, CHANGE);
			TestGame.Click(x[i], y[i]);
			Assert.Equal(names[i], ProfileManager.GetInstance().GetActiveProfile()._playername);
		}
	}

	[Fact]
	public void AWindowOfAnEndedSceneIsNotReused()
	{
		TestGame.Start();
		ProfileManager.GetInstance().AddProfile("Bob");
		TestGame.Start("howtobury", keepSave: true);
		TestGame.Frames(12);
		// Quitting in howtobury asks first; the right button says no, then 120, 53 leads back to
		// the main menu, which the 50 frames let load.
		Engine.Quit();
		TestGame.Click(612, 284);
		TestGame.Click(120, 53);
		TestGame.Frames(50);
		// The quit and players windows must work in the new menu scene and not point to the ended
		// scene's windows.
		TestGame.Click(512, QUIT);
		Assert.Contains("Are you sure you want to quit?", TestGame.Texts());
		TestGame.Click(612, 284);
		TestGame.Click(512, CHANGE);
		Assert.Contains("Choose a player", TestGame.Texts());
	}

	[Fact]
	public void AMainFileThatDoesNotReadBackIsReported()
	{
		TestGame.Start();
		Directory.CreateDirectory(Application.persistentDataPath);
		// An unterminated XML root keeps the main file from reading back; the message is shown and
		// the corrupted flag is cleared once reported.
		File.WriteAllText(Application.persistentDataPath + "/profiles.xml", "<Profiles");
		Menu();
		Assert.Contains("The game data could not be read and was reset.", TestGame.Texts());
		Assert.False(Singleton.GetInstance()._mainFileCorrupted);
	}

	[Fact]
	public void APlayerFileThatDoesNotReadBackIsReported()
	{
		MenuWithProfile("Bob");
		// The active player's file is broken the same way before a restart, so that player is left
		// out and _tempProfileAdded is set.
		File.WriteAllText(ProfileManager.GetInstance().GetActiveProfile().FilePath(), "<Player");
		TestGame.Start(keepSave: true);
		Menu();
		Assert.Contains("A player file could not be read and was left out.", TestGame.Texts());
		Assert.True(ProfileManager.GetInstance()._tempProfileAdded);
	}

	[Fact]
	public void PlayShowsTheModeWindowOnceThenGoesToTheLevelSelect()
	{
		MenuWithProfile();
		TestGame.Click(512, PLAY);
		Assert.Contains("Relaxed mode", TestGame.Texts());
		// The mode window's middle button goes on; 40 frames cover the transition to LevelSelect.
		TestGame.Click(512, 284);
		TestGame.Frames(40);
		Assert.Equal("LevelSelect", TestGame.LoadedScenes().Last());

		TestGame.Start(keepSave: true);
		Menu();
		// The second time, even after a restart, Play goes straight to LevelSelect.
		TestGame.Click(512, PLAY);
		Assert.DoesNotContain("Relaxed mode", TestGame.Texts());
		TestGame.Frames(40);
		Assert.Equal("LevelSelect", TestGame.LoadedScenes().Last());
	}

	[Fact]
	public void PlayGoesToAQueuedCutsceneAndEmptiesTheQueue()
	{
		MenuWithProfile();
		PlayerProfile profile = ProfileManager.GetInstance().GetActiveProfile();
		profile._newProfile = false;
		profile.SaveCutsceneQueue("IntroCinematics");
		// With _newProfile cleared and a cutscene queued, Play loads that cutscene, and the queue
		// reads back empty.
		TestGame.Click(512, PLAY);
		TestGame.Frames(40);
		Assert.Equal("IntroCinematics", TestGame.LoadedScenes().Last());
		Assert.Equal(string.Empty, profile.LoadCutsceneQueue());
	}

	[Fact]
	public void OptionsShowTheValuesAndToggleFullscreen()
	{
		MenuWithProfile();
		TestGame.Click(512, OPTIONS);
		Assert.Contains("Music 100%  Effects 100%  Fullscreen off", TestGame.Texts());
		Assert.NotNull(TestGame.Shown("black overlay"));
		// The left window button toggles fullscreen and the right one closes the options; LoadData
		// then reads fullscreen back as saved.
		TestGame.Click(412, 284);
		Assert.True(Screen.fullScreen);
		Assert.Contains("Music 100%  Effects 100%  Fullscreen on", TestGame.Texts());
		TestGame.Click(612, 284);
		Assert.Null(TestGame.Shown("black overlay"));
		Singleton.GetInstance()._optionsData._fullscreen = false;
		Singleton.GetInstance()._optionsData.LoadData();
		Assert.True(Singleton.GetInstance()._optionsData._fullscreen);
	}

	[Fact]
	public void OptionsStepTheVolumesAndKeepThem()
	{
		MenuWithProfile("Bob");
		TestGame.Click(512, OPTIONS);
		// The left button at y 344 steps music down by 25 points; music plays at 40% of its
		// setting, so 75% gives 0.3.
		TestGame.Click(412, 344);
		Assert.Contains("Music 75%  Effects 100%  Fullscreen off", TestGame.Texts());
		Assert.Equal(0.75f * 0.4f, Engine.Objects.Single(o => o.name == "BGM").GetComponent<AudioSource>().volume, 3);
		// Four steps of 25 take effects from 100 to 0; the single click after reopening shows one
		// more step wraps it to 100.
		for(int i = 0; i < 4; i++)
		{
			TestGame.Click(612, 344);
		}
		Assert.Contains("Music 75%  Effects 0%  Fullscreen off", TestGame.Texts());
		TestGame.Click(612, 284);
		// Closing with effects at 0 leaves the newest one-shot source muted.
		Assert.True(Engine.Objects.Single(o => o.name == "SFX_OneShots").GetComponents<AudioSource>().Last().mute);
		TestGame.Click(512, OPTIONS);
		TestGame.Click(612, 344);
		Assert.Contains("Music 75%  Effects 100%  Fullscreen off", TestGame.Texts());

		TestGame.Start(keepSave: true);
		Menu();
		TestGame.Click(512, 284);
		TestGame.Click(512, OPTIONS);
		// After a restart the options window shows the saved 75% and 100%.
		Assert.Contains("Music 75%  Effects 100%  Fullscreen off", TestGame.Texts());
	}

	[Fact]
	public void QuitAsksAndYesEndsTheGame()
	{
		MenuWithProfile();
		TestGame.Click(512, QUIT);
		Assert.Contains("Are you sure you want to quit?", TestGame.Texts());
		// Right is no and only closes the question; left is yes and ends the game.
		TestGame.Click(612, 284);
		Assert.DoesNotContain("Are you sure you want to quit?", TestGame.Texts());
		Assert.False(Engine.HasQuit);
		TestGame.Click(512, QUIT);
		TestGame.Click(412, 284);
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void ASmallScreenIsRefusedAndOkEndsTheGame()
	{
		TestGame.Start(width: 640, height: 480);
		Menu();
		// At 640x480 the refusal shows; its middle button is at 512 x 0.625 = 320 and 284 x 0.625
		// = 177.5, clicked as 178.
		Assert.Contains("This screen is too small: the game needs 800x600 or more.", TestGame.Texts());
		// The screen is 0.625 of the layout.
		TestGame.Click(320, 178);
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void CreditsInstructionsAndAchievementsGoToTheirScenes()
	{
		MenuWithProfile();
		TestGame.Click(512, CREDITS);
		TestGame.Frames(40);
		Assert.Equal("CreditsAnimations", TestGame.LoadedScenes().Last());

		// Each MenuWithProfile restarts the game, so the loaded-scene list holds only that run's
		// scenes.
		MenuWithProfile();
		TestGame.Click(512, ACHIEVEMENTS);
		TestGame.Frames(40);
		Assert.Equal("achievements", TestGame.LoadedScenes().Last());

		MenuWithProfile();
		TestGame.Click(512, INSTRUCTIONS);
		TestGame.Frames(50);
		// Instructions go through Flush to howtobury, whose story text shows after 50 frames.
		Assert.Equal(new[] { "mainmenu", "Flush", "howtobury" }, TestGame.LoadedScenes());
		Assert.Contains("The story", TestGame.Texts());
	}
}
