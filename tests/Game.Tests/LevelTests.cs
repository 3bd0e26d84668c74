/*
 * Tests for level data, side-quest repairs, reward messages, health meters, station effects, halo
 * movement and the minigame script, each run against a fresh TestGame. Each frame advances the
 * game clock by 0.02 s, as the repair timers show after one frame, so 750 frames are fifteen
 * seconds and 1500 are thirty. A level test starts a named scene and steps one frame so the repair
 * is set up. It then steps more frames and checks the shown textures, the texts and the singleton
 * managers. The health meter is found by its shown texture and is 80 pixels wide when full.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Returns the shown health meter texture, or null once it has hidden; several tests use that
	/// null to time the meter's hide delay.
	/// </summary>
	private static GUITexture Meter()
	{
		return TestGame.Shown("health_meter");
	}

	[Fact]
	public void QLSManagerCountsTownsLevelsAndTheirMusic()
	{
		TestGame.Start();
		QLSManager levels = new QLSManager();
		// Four levels in all, two of them in town1; an unknown town counts zero rather than
		// failing.
		Assert.Equal(4, levels.GetLevelCount());
		Assert.Equal(2, levels.GetLevelCountInTown("town1"));
		Assert.Equal(0, levels.GetLevelCountInTown("town9"));
		// A level's customers come back in their listed order; an unknown level name gives null.
		Assert.Equal(new List<string> { "zombie", "vampire" }, levels.GetLevelDetails("town1_1")._customers);
		Assert.Null(levels.GetLevelDetails("town9_1"));
		Assert.Equal("town2_1", levels.GetLevelDetailsViaIdx(3).GetLevelName());
		// A town index or name with no music of its own falls back to loca_ingame, as index 2 and
		// town9 show.
		Assert.Equal("audio/music/town2", levels.GetBGM(1));
		Assert.Equal("loca_ingame", levels.GetBGM(2));
		Assert.Equal("loca_ingame", levels.GetBGM("town9"));
		// Arrange levels have their own lookup; grave2 is listed with visibility false.
		LevelDetails arrange = levels.GetArrangeLevelDetails("town1_arrange");
		Assert.Equal(2, arrange._arrangeCustomers.Count);
		Assert.False(arrange._graveVisible["grave2"]);
	}

	private static string Music()
	{
		return Engine.Objects.Single(o => o.name == "BGM").GetComponent<AudioSource>().clip.name;
	}

	[Fact]
	public void ATonicRepairIsToldAndFreesTheStationAfterThirtySeconds()
	{
		TestGame.Start("town1_1");
		TestGame.Frames(1);
		Station tonic = Singleton.GetInstance()._stationManager.GetStation(stationType.STATION_TONIC);
		// The tonic repair level starts with the tonic station unusable and drawn at half alpha,
		// and with the meter near empty, at 0 to 1 of its 80 pixels.
		Assert.True(tonic._unusable);
		Assert.Equal(0.5f, tonic.GetStationSprite().GetGameObject().GetComponent<GUITexture>().color.a);
		Assert.InRange(Meter().pixelInset.width, 0f, 1f);
		Assert.Contains(Engine.Objects, o => o.activeInHierarchy && o.name.StartsWith("Images/Effects/anim_repair"));
		Assert.DoesNotContain(Engine.Objects, o => o.activeInHierarchy && o.name.StartsWith("Images/Effects/anim_dress"));
		Assert.Equal(new[] { "Repair", "Fix the tonic station", "Station level 1" }, TestGame.Texts());
		// While the repair runs, every customer has patience level 2.
		Assert.All(Singleton.GetInstance()._customerManager.GetAllCustomers(), c => Assert.Equal(2, c._patienceLevel));
		Assert.Equal("town1", Music());

		// 750 frames of 0.02 s are half of the thirty seconds, so the meter is at 40 of 80 pixels.
		TestGame.Frames(750);
		Assert.Equal(40, Meter().pixelInset.width, 0);
		// At 1501 frames the repair is done: the station is freed, the reward is told and the
		// meter is full.
		TestGame.Frames(750);
		Assert.False(tonic._unusable);
		Assert.Contains("Repair +100", TestGame.Texts());
		Assert.Equal(80, Meter().pixelInset.width);
		Assert.DoesNotContain(Engine.Objects, o => o.activeInHierarchy && o.name.StartsWith("Images/Effects/anim_repair"));
		// The meter hides 76 frames after its last change; the reward text goes 151 frames after
		// it appears, the same time each queued reward gets in RewardsShowOneAtATime.
		TestGame.Frames(76);
		Assert.Null(Meter());
		TestGame.Frames(75);
		Assert.DoesNotContain("Repair +100", TestGame.Texts());
	}

	[Fact]
	public void AnActivityRepairTakesARandomActivityStationForFifteenSeconds()
	{
		TestGame.Start("town1_2");
		TestGame.Frames(1);
		StationManager stations = Singleton.GetInstance()._stationManager;
		// Exactly one of the bone and makeup stations is taken, and which one is random; after one
		// frame of 0.02 s its timer reads 14.98 of 15 s.
		Station station = Assert.Single(new[] { stations.GetStation(stationType.STATION_BONE), stations.GetStation(stationType.STATION_MAKEUP) }, s => s._unusable);
		Assert.Equal(15f - 0.02f, station._repairTime, 3);
		TestGame.Frames(750);
		Assert.False(station._unusable);
	}

	[Fact]
	public void AnItemRepairFixesTheItemTableInFifteenSeconds()
	{
		TestGame.Start("town2_1");
		TestGame.Frames(1);
		// The item repair timer is kept on the powerup manager rather than on a station, and its
		// meter sits at x 875.
		Assert.Equal(15f - 0.02f, Singleton.GetInstance()._powerupManager._repairTime, 3);
		Assert.Equal(875, Meter().pixelInset.x);
		Assert.Equal(new[] { "Repair", "Fix the item table" }, TestGame.Texts());
		Assert.Equal("town2", Music());
		TestGame.Frames(750);
		// An item repair pays 200, twice the tonic repair's reward.
		Assert.Contains("Repair +200", TestGame.Texts());
	}

	[Fact]
	public void ALevelWithNoRepairTellsNoSideQuest()
	{
		TestGame.Start("town1_0");
		// 1600 frames run past a thirty-second repair, yet no Repairs object and no text ever
		// appears.
		TestGame.Frames(1600);
		Assert.DoesNotContain(Engine.Objects, o => o.name == "Repairs");
		Assert.Empty(TestGame.Texts());
	}

	[Fact]
	public void RewardsShowOneAtATimeInTheOrderQueued()
	{
		TestGame.Start();
		NoMessWindow rewards = new NoMessWindow();
		rewards.AddToQueue("first", "First", 1);
		rewards.AddToQueue("second", "Second", 2);
		rewards.AddToQueue("third", "Third", 3);
		// Only the head of the queue is shown; each reward stays 151 frames before the next one
		// replaces it.
		Assert.Equal(new[] { "First +1" }, TestGame.Texts());
		TestGame.Frames(151);
		Assert.Equal(new[] { "Second +2" }, TestGame.Texts());
		TestGame.Frames(151);
		Assert.Equal(new[] { "Third +3" }, TestGame.Texts());
		TestGame.Frames(151);
		Assert.Empty(TestGame.Texts());
	}

	[Fact]
	public void AHealthBarShowsTheRatioThenHides()
	{
		TestGame.Start();
		HealthBar bar = new HealthBar();
		bar.Initialize(new GameObject("customer"));
		Assert.Null(Meter());
		// The meter is hidden until the first set; a ratio of 0.5 gives 40 of the 80-pixel width.
		bar.SetHealthBar(0.5f);
		Assert.Equal(40, Meter().pixelInset.width);
		TestGame.Frames(70);
		// Setting again 70 frames in restarts the 76-frame hide delay; a negative ratio still
		// leaves 0.8 pixels, a hundredth of the full width.
		bar.SetHealthBar(-3f);
		Assert.Equal(0.8f, Meter().pixelInset.width, 3);
		TestGame.Frames(76);
		Assert.Null(Meter());
		// Show brings the meter back without a new ratio.
		bar.Show();
		Assert.NotNull(Meter());
	}

	[Fact]
	public void StationEffectsPoolAnimationsCoinsAndOffsets()
	{
		TestGame.Start();
		StationParticleEffectsManager effects = new StationParticleEffectsManager();
		effects._stationAnimationEffects = new GameObject("effects");
		effects.Initialize();
		effects.Initialize();
		// Coin6 has no pooled sprite and gives null; Coin1 comes back hidden, with a peak alpha of
		// 0.65.
		Assert.Null(effects.GetMovingSprite("Coin6"));
		Sprite coin = effects.GetMovingSprite("Coin1");
		Assert.False(coin.GetGameObject().activeInHierarchy);
		Assert.Equal(0.65f, coin.GetGameObject().GetComponent<BezierInterpolation>()._maxAlpha, 3);
		coin.SetVisible(true);
		// After 25 frames the visible coin is at 768, 384, and by frame 51 it has hidden itself.
		TestGame.Frames(25);
		Assert.Equal(768, coin.GetPixelInset().x, 2);
		Assert.Equal(384, coin.GetPixelInset().y, 2);
		TestGame.Frames(26);
		Assert.False(coin.GetGameObject().activeInHierarchy);

		// Dress gets two animations, anim_dress2 in the pool and anim_dress as the second; tonic
		// gets none in the pool.
		effects.PopulateBank(stationType.STATION_DRESS);
		effects.PopulateBank(stationType.STATION_TONIC);
		Assert.Equal("anim_dress2", effects.GetAnimationInPool(stationType.STATION_DRESS)._animatedSprite3D._name);
		Assert.Equal("anim_dress", effects.GetSecondAnimation(stationType.STATION_DRESS)._animatedSprite3D._name);
		Assert.Null(effects.GetAnimationInPool(stationType.STATION_TONIC));

		// GetOffset reads _qdsManager, so one must be set first; makeup and casket-close stations
		// have offsets and feeding has none.
		Singleton.GetInstance()._qdsManager = new QDSManager();
		Assert.Equal(new Vector2(5, -15), effects.GetOffset(stationType.STATION_MAKEUP));
		Assert.Equal(new Vector2(0, -60), effects.GetOffset(stationType.STATION_CASKET_CLOSE_MONEY));
		Assert.Equal(new Vector2(0, 0), effects.GetOffset(stationType.STATION_FEEDING));
	}

	[Fact]
	public void HaloInterpolationMovesAlongItsSegmentsAndWraps()
	{
		TestGame.Start();
		Sprite halo = new Sprite();
		halo.InitSprite("halo", "Images/black");
		HaloInterpolation move = halo.GetGameObject().AddComponent<HaloInterpolation>();
		// Six points in two runs of three: along y 0 from x 0 to 100, then along x 0 from y 200 to
		// 300.
		move.Initialize(new List<Vector2> { new Vector2(0, 0), new Vector2(50, 0), new Vector2(100, 0),
			new Vector2(0, 200), new Vector2(0, 250), new Vector2(0, 300) }, halo);
		TestGame.Frames(8);
		// Rect y is 764 minus the point's y, so y 0 shows as 764 and y 200 to 300 as 564 down to
		// 464.
		Rect r = halo.GetTextureRect();
		Assert.InRange(r.x, 30f, 60f);
		// By frame 17 the halo is on the second run; by frame 37 it has wrapped back to the first,
		// at y 764.
		TestGame.Frames(9);
		Assert.Equal(0, halo.GetTextureRect().x, 3);
		Assert.InRange(halo.GetTextureRect().y, 764 - 300f, 764 - 200f);
		TestGame.Frames(20);
		Assert.InRange(halo.GetTextureRect().x, 1f, 100f);
		Assert.Equal(764, halo.GetTextureRect().y, 3);
	}

	/// <summary>
	/// An empty behaviour given as the minigame type, so the test can see that MinigameScript adds
	/// it.
	/// </summary>
	public class Game : MonoBehaviour
	{
	}

	[Fact]
	public void MinigameScriptAddsTheMinigameAndResetsTheLevelWhenDisabled()
	{
		TestGame.Start();
		Singleton.GetInstance()._minigame = typeof(Game);
		Singleton.GetInstance()._currentLevel = new QLSManager().GetLevelDetails("town1_1");
		// A non-zero next-customer index lets the reset on disable be seen.
		Singleton.GetInstance()._currentLevel._nextCustomer = 2;
		GameObject scene = new GameObject("minigame");
		scene.AddComponent<MinigameScript>();
		TestGame.Frames(1);
		Assert.NotNull(scene.GetComponent<Game>());
		// Destroying the scene object disables the script, which sets the level's next customer
		// back to 0.
		Object.Destroy(scene);
		TestGame.Frames(1);
		Assert.Equal(0, Singleton.GetInstance()._currentLevel._nextCustomer);
	}
}
