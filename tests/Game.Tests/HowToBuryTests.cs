/*
 * Drives the howtobury scene through TestGame and checks what it shows: section tabs, page texts,
 * page arrows, a link button and the way back to the main menu. Each test starts the scene and
 * runs 12 frames before clicking at the centres listed on the class, and reads each tab's or
 * arrow's state from the name and left edge of a shown texture.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Centres on the screen: tabs at y 723 (story 115, tools 275), arrows at y 376 (left 72, right
/// 952), back at 120, 53, the link on the story menu page at 500, 448.
/// </summary>
public class HowToBuryTests
{
	private static void Tutorial()
	{
		TestGame.Start("howtobury");
		TestGame.Frames(12);
	}

	/// <summary>
	/// True only when a texture of that name is shown with its left edge at x, which tells the slot
	/// it fills.
	/// </summary>
	private static bool Shown(string name, float x)
	{
		GUITexture t = TestGame.Shown(name);
		return t != null && t.pixelInset.x == x;
	}

	[Fact]
	public void TheFirstSectionsFirstPageShowsAtStart()
	{
		Tutorial();
		Assert.Contains("The story", TestGame.Texts());
		Assert.Contains("Bury the dead with care.", TestGame.Texts());
		// The first tab, at x 40, is drawn highlighted, the second plain and the third locked.
		Assert.True(Shown("tutorial_button_hoveron", 40));
		Assert.Contains("Story", TestGame.Texts());
		Assert.True(Shown("tutorial_button", 200));
		Assert.True(Shown("tutorial_button_locked", 360));
		Assert.True(Shown("arrowleft_locked", 40));
		Assert.True(Shown("arrowright", 920));
		Assert.Contains(Engine.Objects, o => o.name == "BGM" && o.GetComponent<AudioSource>().clip.name == "mainmenu");
	}

	[Fact]
	public void ATabLoadsItsSectionsFirstPage()
	{
		Tutorial();
		TestGame.Click(275, 723);
		Assert.Contains("Use the tonic station to revive.", TestGame.Texts());
		Assert.DoesNotContain("The story", TestGame.Texts());
		Assert.True(Shown("tutorial_button_hoveron", 200));
		Assert.True(Shown("tutorial_button", 40));
		Assert.Null(TestGame.Shown("arrowleft_locked"));
		Assert.Null(TestGame.Shown("arrowright"));
		Assert.Null(TestGame.Shown("arrowright_locked"));
	}

	[Fact]
	public void TheArrowsStepThePagesAndShowDisabledAtTheEnds()
	{
		Tutorial();
		// Two clicks right reach the story section's last page, where the right arrow turns
		// locked; two clicks left go back to the first page.
		TestGame.Click(952, 376);
		Assert.Contains("Each customer waits at a station.", TestGame.Texts());
		Assert.True(Shown("arrowleft", 40));
		TestGame.Click(952, 376);
		Assert.Contains("Stations can break.", TestGame.Texts());
		Assert.True(Shown("arrowright_locked", 920));
		Assert.Null(TestGame.Shown("arrowright"));
		TestGame.Click(72, 376);
		TestGame.Click(72, 376);
		Assert.Contains("Bury the dead with care.", TestGame.Texts());
		Assert.True(Shown("arrowleft_locked", 40));
	}

	[Fact]
	public void ALongPageBodyIsBrokenIntoLinesAtItsFontSize()
	{
		string data = TestGame.DataCopy();
		string table = Path.Combine(data, "Resources", "Text", "stringtable.xml");
		// The page becomes six copies of a 20-character sentence, 125 characters with the spaces
		// between them.
		File.WriteAllText(table, File.ReadAllText(table).Replace("Each customer waits at a station.", string.Join(" ", Enumerable.Repeat("Each customer waits.", 6))));
		TestGame.Start("howtobury", dataPath: data);
		TestGame.Frames(12);
		TestGame.Click(952, 376);
		GUIText body = Engine.Objects.Select(o => o.GetComponent<GUIText>()).Single(t => t != null && t.text.StartsWith("Each customer"));
		Assert.Equal(18, body.fontSize);
		// The body's box is 400 wide, and a character half the font size.
		Assert.All(body.text.Split('\n'), line => Assert.InRange(line.Length * 9, 1, 400));
		// At 9 pixels a character, 44 fit in 400, so the breaks fall after every second sentence:
		// three lines of 41 characters.
		Assert.Equal(3, body.text.Split('\n').Length);
	}

	[Fact]
	public void ALinkButtonLoadsThePageItNames()
	{
		Tutorial();
		TestGame.Click(500, 448);
		Assert.Contains("Each customer waits at a station.", TestGame.Texts());
		Assert.Null(TestGame.Shown("btn_customers"));
	}

	[Fact]
	public void BackGoesToTheMainMenu()
	{
		Tutorial();
		TestGame.Click(120, 53);
		// The 50 frames let the change pass through the Flush scene to the main menu.
		TestGame.Frames(50);
		Assert.Equal(new[] { "howtobury", "Flush", "mainmenu" }, TestGame.LoadedScenes());
		Assert.Contains("Welcome", TestGame.Texts());
		Assert.Contains(Engine.Objects, o => o.name == "BGM" && o.GetComponent<AudioSource>().clip.name == "mainmenu");
	}
}
