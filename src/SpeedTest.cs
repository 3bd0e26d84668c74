/*
 * Benchmarks moving many Sprite objects against many ProceduralTexturedQuad objects that share one
 * texture. Start builds spriteCount sprites or quadCount quads, depending on loadSpriteOnly. In
 * Update, S moves them all to one point and R scatters them, and each logs the real time its loop
 * took. Q and W add five quads or sprites regardless of the flag, but S and R only touch the list
 * that loadSpriteOnly selects.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeedTest : MonoBehaviour {

	public int spriteCount;
	public int quadCount;

	public bool loadSpriteOnly = true;

	string imageSource = "Images/Credits/test";
	
	List<Sprite> _spriteList = new List<Sprite>();
	List<GameObject> _quadList = new List<GameObject>();

	private float startTime;

	private GameObject sprites;
	private GameObject quads;

	private Texture sampleTexture;
		

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 50;
		
		sprites = new GameObject("Sprites");
		quads = new GameObject("Quads");

		// Loaded once and shared by every quad; sprites load the same path themselves through
		// InitSprite.
		sampleTexture = (Texture) Resources.Load(imageSource, typeof(Texture));
		
		if(loadSpriteOnly)
		{
			LoadSprites(spriteCount);
		}
		else
		{
			LoadQuads(quadCount);
		}
		
	}

	void LoadSprites(int amount)
	{
		for (int i = 0 ; i < amount; i++)
		{
			GameObject spriteObject = new GameObject("Sprite_" + i);
			spriteObject.transform.parent = sprites.transform;
			
			Sprite sample = new Sprite();
			sample.InitSprite("Sprite_" + i, imageSource, null);
			sample.SetZPosition(0);
			sample.SetParentTransform(spriteObject);
			
			// Integer Random.Range excludes 900, so sprite positions run from 0 to 899, while
			// quads use world positions between 0 and 1.
			sample.SetPosition(Random.Range(0,900), Random.Range(0,900), false, true);
			sample.SetVisible(true);
			
			_spriteList.Add(sample);
		}
	}

	void LoadQuads(int amount)
	{
		for (int i = 0 ; i < amount; i++)
		{	
			GameObject quadObject = new GameObject("Quad_" + i);
			quadObject.transform.parent = quads.transform;
			
			quadObject.transform.position = new Vector3(Random.Range(0f,1f),Random.Range(0f,1f),0);

			ProceduralTexturedQuad quad = quadObject.AddComponent<ProceduralTexturedQuad>();
			quad.topLeftUv = new Vector2(0,1);
			quad.topRightUv = new Vector2(1,1);
			quad.bottomRightUv = new Vector2(1,0);
			quad.bottomLeftUv = new Vector2(0,0);

			quad.texture = sampleTexture;
			
			quad.GenerateMesh();
			
			_quadList.Add(quadObject);
		}
	}


	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyUp(KeyCode.S))
		{
			// realtimeSinceStartup ignores time scale; the logged span covers only the position
			// loop, not rendering.
			startTime = Time.realtimeSinceStartup;

			if(loadSpriteOnly)
			{
				SortSprites();
			}
			else
			{
				SortQuads();
			}	
			
			Debug.Log(Time.realtimeSinceStartup - startTime);
		}
		else if(Input.GetKeyUp(KeyCode.R))
		{
			startTime = Time.realtimeSinceStartup;

			if(loadSpriteOnly)
			{
				RandomizeSprites();
			}
			else
			{
				RandomizeQuads();
			}

			Debug.Log(Time.realtimeSinceStartup - startTime);
		}
		else if(Input.GetKeyUp(KeyCode.Q))
		{
			LoadQuads(5);
		}
		else if(Input.GetKeyUp(KeyCode.W))
		{
			LoadSprites(5);
		}
	}

	void SortSprites()
	{
		foreach(Sprite sprite in _spriteList)
		{
			sprite.SetPosition(300,300, false, true);
		}
	}
	
	void SortQuads()
	{
		foreach(GameObject quadObject in _quadList)
		{
			quadObject.transform.position = new Vector3(0.5f,0.5f,0);
		}
	}

	
	void RandomizeSprites()
	{
		foreach(Sprite sprite in _spriteList)
		{
			sprite.SetPosition(Random.Range(0,900), Random.Range(0,900), false, true);
		}
	}
	
	void RandomizeQuads()
	{		
		foreach(GameObject quadObject in _quadList)
		{
			quadObject.transform.position = new Vector3(Random.Range(0f,1f),Random.Range(0f,1f),0);
		}
	}

}
