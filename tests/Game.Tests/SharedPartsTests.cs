/*
 * Tests for pieces shared across scenes: the string table, the texture pool, the filmstrip
 * loaders, scene transitions, interpolated button scaling, the SpeedTest scene and HoUtils'
 * coordinate helpers. Several tests copy the data folder, write or copy files into the copy and
 * start the game on it, so each reads its own resources. Textures reach the pool by loading,
 * through AddTextureToPool or by cutting a filmstrip. They leave it through AddToDestroy followed
 * by DestroyListedTextures, and a transition also drops a loaded texture.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class SharedPartsTests
{
	[Fact]
	public void StringManagerFindsRowsByTheirFirstCell()
	{
		string data = TestGame.DataCopy();
		// The table has a row with an empty first cell between two good rows, and the row after it
		// must still be found; a row may also carry an extra empty cell.
		File.WriteAllText(Path.Combine(data, "Resources", "Text", "empty.xml"), "<Table><Row><Cell><Data>a</Data></Cell><Cell><Data>A</Data></Cell><Cell/></Row>"
			+ "<Row><Cell><Data/></Cell><Cell><Data>B</Data></Cell></Row><Row><Cell><Data>c</Data></Cell><Cell><Data>C</Data></Cell></Row></Table>");
		TestGame.Start(dataPath: data);
		StringManager strings = Singleton.GetInstance()._stringManager;
		Assert.Equal("Type your name", strings.GetStringFromTable("typename"));
		// An unknown key gives null.
		Assert.Null(strings.GetStringFromTable("no such key"));
		strings = new StringManager("Text/empty");
		Assert.Equal("A", strings.GetStringFromTable("a"));
		Assert.Equal("C", strings.GetStringFromTable("c"));
	}

	[Fact]
	public void TextureManagerPoolsTexturesAndTakesSizesFromPngXml()
	{
		TestGame.Start();
		Texture2DManager textures = new Texture2DManager();
		Texture2D black = textures.GetTexture("Images/black");
		Assert.Same(black, textures.GetTexture("Images/black"));
		Assert.Equal(new Vector2(64, 48), textures.GetImageSizeUnPowerOf2("Images/Credits/test"));
		// The credits test image gives 64x48 from its size XML; Images/black has none and gives 0,
		// 0.
		Assert.Equal(new Vector2(0, 0), textures.GetImageSizeUnPowerOf2("Images/black"));

		textures.AddToDestroy("Images/black");
		// Destroying drops the pooled texture, so the next GetTexture loads a new instance.
		textures.DestroyListedTextures();
		Assert.Null(textures.GetTextureIfExitst("Images/black"));
		Assert.NotSame(black, textures.GetTexture("Images/black"));
	}

	[Fact]
	public void TextureManagerDecodesATextureFromBytes()
	{
		string data = TestGame.DataCopy();
		// A PNG copied in as a .bytes resource is still decoded, to the 96x32 source image.
		File.Copy(Path.Combine(TestGame.Assets, "Resources", "Images", "mainmenu", "bats.png"), Path.Combine(data, "Resources", "sheet.bytes"));
		TestGame.Start(dataPath: data);
		Texture2DManager textures = new Texture2DManager();
		Texture2D sheet = textures.GetTexture("sheet");
		Assert.Equal(96, sheet.width);
		Assert.Equal(32, sheet.height);

		Texture2D other = new Texture2D(2, 2);
		textures.AddTextureToPool("other", other);
		textures.AddToDestroy("sheet");
		textures.DestroyListedTextures();
		// After three frames both textures compare equal to null: the pooled one added by hand as
		// well as the listed one.
		TestGame.Frames(3);
		Assert.True(sheet == null && other == null);
	}

	private static List<XmlNode> Nodes(string xml)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		return doc.DocumentElement.ChildNodes.Cast<XmlNode>().ToList();
	}

	[Fact]
	public void FilmstripCutsEachFrameUprightIntoItsOwnTexture()
	{
		TestGame.Start();
		Texture2D sheet = new Texture2D(8, 4);
		// Each sheet pixel's colour holds its own x and y, so a frame pixel shows where it was cut
		// from.
		for(int y = 0; y < 4; y++)
		{
			for(int x = 0; x < 8; x++)
			{
				sheet.SetPixels(x, y, 1, 1, new[] { new Color(x, y, 0) });
			}
		}
		Singleton.GetInstance()._textureManager.AddTextureToPool("sheet", sheet, true);

		// The frame is 3x2 at x 4, y 1 counted from the sheet's top; the sheet is pooled before
		// the strip is built, and each frame is pooled as the sheet name plus its index.
		Filmstrip strip = new Filmstrip(
			Nodes("<f><frame x='4' y='1' w='3' h='2' regx='1' regy='2' xform='1 0 0 1 1 1'/></f>"),
			Nodes("<s><timeline name='main'><keyframe frame='1'/><keyframe frame='1'/></timeline></s>"), "sheet");

		Texture2D frame = Singleton.GetInstance()._textureManager.GetTexture("sheet0");
		Assert.Equal(4, frame.width);
		// Row 0 of the frame is the sheet's row y + h - 1 from the top, which is row 1 from the bottom.
		Assert.Equal(new Color(4, 1, 0), frame.GetPixels(0, 0, 1, 1)[0]);
		// Column 2 comes from sheet x 4 + 2 = 6, and frame row 1 from sheet row 2 counted from the
		// bottom.
		Assert.Equal(new Color(6, 2, 0), frame.GetPixels(2, 1, 1, 1)[0]);
		// The frame texture is 4 wide, wider than the 3-pixel frame, and its pixels beyond the
		// frame are transparent.
		Assert.Equal(0f, frame.GetPixels(3, 3, 1, 1)[0].a);
		Assert.Equal(new Vector2(0, 1), strip.GetSprites()[0]._anchor);
		// Keyframe numbers start at 1, so both keyframes with frame 1 become index 0; Filmstrip2
		// maps 2 to 1 the same way.
		Assert.Equal(new List<int> { 0, 0 }, strip._maptimelines["main"]._frames);
	}

	[Fact]
	public void Filmstrip2LoadsOneImageAFrameNamedInItsXml()
	{
		string data = TestGame.DataCopy();
		Directory.CreateDirectory(Path.Combine(data, "Resources", "walk"));
		File.WriteAllText(Path.Combine(data, "Resources", "walk.xml"), "<filmstrip><framelist>"
			+ "<frame name='a01.png' w='4' h='4' regx='2' regy='2'/><frame name='a02.png' w='4' h='4' regx='1' regy='1'/>"
			+ "</framelist><sequence><timeline name='main'><keyframe frame='2'/></timeline></sequence></filmstrip>");
		foreach(string image in new[] { "a01", "a02" })
		{
			File.Copy(Path.Combine(TestGame.Assets, "Resources", "Images", "black.png"), Path.Combine(data, "Resources", "walk", image + ".png"));
		}
		TestGame.Start(dataPath: data);

		// Each frame's name, minus .png, is loaded from the given folder and names its sprite's
		// object; the centres take each frame's regx and regy.
		Filmstrip2 strip = new Filmstrip2("walk", "walk/");
		Assert.Equal(new[] { "a01", "a02" }, strip.GetSprites().Select(s => s.GetGameObject().name));
		Assert.Equal(new Vector2(1, 1), strip._centers[1]);
		Assert.Equal(new List<int> { 1 }, strip._maptimelines["main"]._frames);
	}

	[Fact]
	public void TransitionFadesTheScreenAndSoundThenGoesThroughFlushToItsTarget()
	{
		TestGame.Start();
		Texture2DManager textures = Singleton.GetInstance()._textureManager;
		textures.GetTexture("Images/Credits/test");
		Singleton.GetInstance()._soundManagerGameobject.PlayBGM("audio/music/mainmenu", true);
		AudioSource music = Engine.Objects.Single(o => o.name == "BGM").GetComponent<AudioSource>();
		Transition transition = new GameObject("scene").AddComponent<Transition>();
		// With the first flag false, the screen fades from clear to black and the music fades down
		// from its 0.4 level.
		transition.Initialize(false, "somewhere");
		Assert.True(Singleton.GetInstance()._transitioning);
		Assert.Equal(0f, TestGame.Shown("Transition black").color.a);

		TestGame.Frames(10);
		// Ten frames in, the overlay alpha and music volume are between their ends; by frame 22
		// the music is muted, and by frame 30 Flush and then the target have loaded, the pool has
		// dropped the loaded texture and transitioning is clear.
		Assert.InRange(TestGame.Shown("Transition black").color.a, 0.01f, 0.99f);
		Assert.InRange(music.volume, 0.01f, 0.39f);
		TestGame.Frames(12);
		Assert.True(music.mute);
		TestGame.Frames(8);
		Assert.Equal(new[] { "Flush", "somewhere" }, TestGame.LoadedScenes());
		Assert.Null(textures.GetTextureIfExitst("Images/Credits/test"));
		Assert.False(Singleton.GetInstance()._transitioning);
	}

	[Fact]
	public void TransitionWithoutTargetFadesOutAndRemovesItself()
	{
		TestGame.Start();
		Transition transition = new GameObject("scene").AddComponent<Transition>();
		// With the first flag true and no target, the black starts opaque and fades away; after 30
		// frames the overlay and the component are gone and no scene loads.
		transition.Initialize(true, null);
		Assert.Equal(1f, TestGame.Shown("Transition black").color.a);
		TestGame.Frames(30);
		Assert.Null(TestGame.Shown("Transition black"));
		Assert.True(transition == null);
		Assert.Empty(TestGame.LoadedScenes());
	}

	private static Button MakeButton(string name)
	{
		List<Sprite> images = new List<Sprite>();
		foreach(string state in new[] { "", "_hover", "_pressed" })
		{
			Sprite image = new Sprite();
			image.InitSprite(name + state, "Images/black");
			// Each state image is a 200x50 box at 100, 100, counted from the top of the layout.
			image.SetPosition(100, 100, 200, 50);
			image.AddBoundingBoxBasedTexture();
			images.Add(image);
		}
		return new Button(images, 100);
	}

	[Fact]
	public void InterpolatedScaleGrowsAButtonOnHoverAndShrinksItAfter()
	{
		TestGame.Start();
		Button button = MakeButton("b");
		button.AddInterPolatedScale(new GameObject("group"), new Vector2(1, 1), new Vector2(1.1f, 1.2f));
		button.SetState(eButtonState.NORMAL);
		// Mouse y counts from the bottom: 768 - 640 = 128 lies inside the box's rows 100 to 150,
		// so the button turns to hover.
		button.MouseMove(150, 640);
		TestGame.Frames(10);
		Rect hover = TestGame.Shown("b_hover").pixelInset;
		// Scale 1.1 by 1.2 gives 220x60, and x moves back by half of the 20 extra pixels, to 90,
		// keeping the centre.
		Assert.Equal(220, hover.width, 3);
		Assert.Equal(60, hover.height, 3);
		Assert.Equal(90, hover.x, 3);

		// Leaving the box puts the normal image back at 200 wide at once.
		button.MouseMove(0, 0);
		Assert.Equal(200, TestGame.Shown("b").pixelInset.width, 3);
	}

	[Fact]
	public void SpeedTestGathersScattersAndAddsSpritesAndTexturedQuads()
	{
		TestGame.Start("SpeedTest");
		TestGame.Frames(1);
		List<GUITexture> sprites() => Engine.Objects.Where(o => o.name.StartsWith("Sprite_")).Select(o => o.GetComponent<GUITexture>()).Where(t => t != null).ToList();
		Assert.Equal(10, sprites().Count);
		// S gathers all ten sprites at layout 300, 300, whose 64x48 inset has y 768 - 300 - 48 =
		// 420; the logged time must fit within the frame's measured time.
		Engine.Key(KeyCode.S);
		float before = Time.realtimeSinceStartup;
		TestGame.Frames(1);
		float taken = Time.realtimeSinceStartup - before;
		Assert.All(sprites(), s => Assert.Equal(new Rect(300, 768 - 300 - 48, 64, 48), s.pixelInset));
		Assert.InRange(float.Parse(Engine.Log.Last()), 0f, taken);
		// R scatters the sprites, W adds five more and Q adds five quads textured with the test
		// image.
		Engine.Key(KeyCode.R);
		TestGame.Frames(1);
		Assert.True(sprites().Select(s => s.pixelInset.x).Distinct().Count() > 1);
		Engine.Key(KeyCode.W);
		TestGame.Frames(1);
		Assert.Equal(15, sprites().Count);
		Engine.Key(KeyCode.Q);
		TestGame.Frames(1);
		Assert.Equal(5, Engine.Objects.Count(o => o.name.StartsWith("Quad_") && o.GetComponent<MeshRenderer>().material.mainTexture.name == "test"));
	}

	[Fact]
	public void HoUtilsPlacesLayoutPointsInTheWorldAndComparesBoxesIn2D()
	{
		// One world unit is 768 layout pixels, measured from the screen centre: x 768 is 256 right
		// of 512, giving 1/3, and y 384 is the centre, giving 0.
		Assert.Equal(new Vector3(1 / 3f, 0, 0), HoUtils.ScreenToWorld(768, 384));
		Assert.Equal(0.5f, HoUtils.PixelsToWorld(384));
		Bounds a = new Bounds(new Vector3(0, 0, 0), new Vector3(1, 1, 0));
		// These boxes overlap in x and y though their z ranges do not, and the result is still
		// true.
		Assert.True(HoUtils.IsOverlapping2D(a, new Bounds(new Vector3(1, 1, 5), new Vector3(2, 2, 6))));
		Assert.False(HoUtils.IsOverlapping2D(a, new Bounds(new Vector3(1.1f, 0, 0), new Vector3(2, 1, 0))));
	}
}
