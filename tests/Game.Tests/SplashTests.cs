/*
 * Tests for the Splash scene: its built-in studio and engine splashes, custom splashes read from
 * Splash/splash.xml, a click that skips a splash, and the screen size chosen at start. Alpha
 * returns a shown texture's alpha, or -1 when it is not shown. Each splash fades in, holds and
 * fades out before the next begins, and after the last one the intro loads through Flush.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class SplashTests
{
	private static float Alpha(string name)
	{
		GUITexture t = TestGame.Shown(name);
		return t == null ? -1 : t.color.a;
	}

	[Fact]
	public void TheSplashesFadeInHoldAndOutInTurnThenTheIntroLoads()
	{
		TestGame.Start("Splash");
		TestGame.Frames(15);
		// At 0.02 s a frame, 15 frames are 0.3 s, halfway through the studio fade-in; the engine
		// splash is shown but still clear.
		Assert.InRange(Alpha("studio"), 0.4f, 0.6f);
		Assert.Equal(0f, Alpha("engine"));
		TestGame.Frames(50);
		// Studio is fully shown by frame 65; by frame 155 it is out and the engine splash is
		// fading in; by frame 305 IntroCinematics has loaded.
		Assert.Equal(1f, Alpha("studio"));
		TestGame.Frames(90);
		Assert.Equal(0f, Alpha("studio"));
		Assert.InRange(Alpha("engine"), 0.01f, 1f);
		TestGame.Frames(150);
		Assert.Equal(new[] { "Splash", "Flush", "IntroCinematics" }, TestGame.LoadedScenes());
	}

	[Fact]
	public void AClickFinishesTheCurrentSplash()
	{
		TestGame.Start("Splash");
		TestGame.Frames(30);
		// A click 30 frames in ends the studio splash at once and starts the engine one.
		TestGame.Click(10, 10);
		Assert.Equal(0f, Alpha("studio"));
		Assert.InRange(Alpha("engine"), 0.01f, 1f);
	}

	[Fact]
	public void CustomSplashesFollowTheBuiltInOnes()
	{
		string data = TestGame.DataCopy();
		Directory.CreateDirectory(Path.Combine(data, "Splash"));
		File.WriteAllText(Path.Combine(data, "Splash", "splash.xml"), "<splashes><splash filename='partner.png' time='1' x='0' y='0' w='1024' h='768'/></splashes>");
		File.Copy(Path.Combine(data, "Resources", "Images", "black.png"), Path.Combine(data, "Splash", "partner.png"));

		TestGame.Start("Splash", dataPath: data);
		TestGame.Frames(1);
		// The custom splash is read in the background: wait until it is read.
		SplashScreen splash = Engine.Objects.Select(o => o.GetComponent<SplashScreen>()).Single(s => s != null);
		var reads = (List<WWW>) typeof(SplashScreen).GetField("_customSplashList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(splash);
		Assert.True(SpinWait.SpinUntil(() => reads.All(r => r.isDone), 5000));
		// 259 more frames pass the built-in splashes, then the one-second custom splash shows
		// before the intro loads.
		TestGame.Frames(259);
		Assert.InRange(Alpha("partner.png"), 0.01f, 1f);
		TestGame.Frames(100);
		Assert.Equal("IntroCinematics", TestGame.LoadedScenes().Last());
	}

	[Fact]
	public void TheScreenSizeIsTheLargestFourByThreeThatTheResolutionAllows()
	{
		TestGame.Start("Splash", 1920, 1080);
		TestGame.Frames(1);
		// 1920x1080 gives 1440x1080, 1080 high at 4:3; 1200x1600 gives 1200x900, 1200 wide;
		// 1000x700 gives 800x600.
		Assert.Equal(1440, Singleton.GetInstance()._optionsData._screenWidth);
		Assert.Equal(1080, Singleton.GetInstance()._optionsData._screenHeight);

		TestGame.Start("Splash", 1000, 700);
		TestGame.Frames(1);
		Assert.Equal(800, Singleton.GetInstance()._optionsData._screenWidth);
		Assert.Equal(600, Singleton.GetInstance()._optionsData._screenHeight);

		TestGame.Start("Splash", 1200, 1600);
		TestGame.Frames(1);
		Assert.Equal(1200, Singleton.GetInstance()._optionsData._screenWidth);
		Assert.Equal(900, Singleton.GetInstance()._optionsData._screenHeight);
	}
}
