/*
 * Cuts a sprite-sheet texture into per-frame sprites described by XML frame nodes and collects
 * named timelines of zero-based frame indices. For each frame, Filmstrip either reuses a texture
 * already pooled under texturepath plus the frame index, or copies the frame's pixels into a new
 * square texture, pools it and wraps it in a Sprite2D. Filmstrip2 skips the slicing and loads one
 * texture per frame by the frame's name. In both classes _centers grows in frame order, so entry i
 * matches sprite i.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

class Filmstrip
{
	private List<Sprite2D> _filmstripSprite2Ds;
	public Dictionary<string, Filmstriptimelines> _maptimelines;
	/// <summary>
	/// Holds one registration point per frame, in the same order as the sprite list, after any
	/// xform offset is subtracted.
	/// </summary>
	public List<Vector2> _centers; 

	/// <summary>
	/// Takes frame and timeline nodes that were already extracted. Every frame needs integer x, y,
	/// w, h and float regx, regy attributes, because int.Parse and float.Parse throw on a missing
	/// or malformed value.
	/// </summary>
	public Filmstrip (List<XmlNode> frameListNodes, List<XmlNode> timeFrameNodes, string texturepath, bool allowCompress = true,bool addBoundingBox = false)
	{
		_filmstripSprite2Ds = new List<Sprite2D>();
		_centers = new List<Vector2>();

		_maptimelines = new Dictionary<string, Filmstriptimelines>();

		// The whole sheet is fetched even when every frame turns out to be cached already.
		Texture2D original = Singleton.GetInstance()._textureManager.GetTexture(texturepath);
		for(int i = 0; i < frameListNodes.Count; i++)
		{			
			XmlNode frameNode = frameListNodes[i];
			XmlAttributeCollection frameAtt = frameNode.Attributes;
			
			int x = int.Parse(frameAtt.GetNamedItem("x").Value);
			int y = int.Parse(frameAtt.GetNamedItem("y").Value);
			int w = int.Parse(frameAtt.GetNamedItem("w").Value);
			int h = int.Parse(frameAtt.GetNamedItem("h").Value);
			float regx = float.Parse(frameAtt.GetNamedItem("regx").Value);
			float regy = float.Parse(frameAtt.GetNamedItem("regy").Value);
			
			// Only the fifth and sixth space-separated values of xform are used, and only when
			// there are at least six. They are subtracted from the registration point, so regx 40
			// with xform "1 0 0 1 10 5" gives 30.
			if(frameAtt.GetNamedItem("xform") != null)
			{				
				string[] vecs = frameAtt.GetNamedItem("xform").Value.Split(' ');
				if(vecs.Length >= 6)
				{
					regx = regx - float.Parse(vecs[4]);	
					regy = regy - float.Parse(vecs[5]);	
				}
			}
			
			Vector2 center = new Vector2(regx, regy); 

			// A frame cut earlier is found again by the key texturepath + i, so a sheet loaded a
			// second time reuses its textures and does not copy pixels again.
			Texture2D newtex = Singleton.GetInstance()._textureManager.GetTextureIfExitst (texturepath + i);
			if(newtex != null)
			{
				addTexturePool (texturepath + i, newtex, w, h, addBoundingBox, center);
				_centers.Add(center);
				continue;
			}

			// The new texture is square, with its side taken from the larger of w and h and passed
			// through Utils.roundUpToNextPowerOfTwo.
			int dim = w;
			if(w < h)
			{
				dim = h;
			}
			
			int newdim = Utils.roundUpToNextPowerOfTwo(dim);
			newtex = new Texture2D(newdim, newdim);

			_centers.Add(center);

			// The texture is cleared first, so any area that the frame does not cover stays
			// transparent.
			Utils.ResetPixels (newtex, Utils.TransparentClear);

			// The XML y counts from the top of the sheet while GetPixels and SetPixels count from
			// the bottom, so each row is flipped. On a sheet 512 high with y=10, row j=0 reads
			// sheet row 501 and writes row h-1, which keeps the frame in the bottom-left corner of
			// the new texture.
			for(int j = 0; j < h; ++j)
			{
				Color[] colors = original.GetPixels(x,original.height - y - j - 1, w , 1);
				newtex.SetPixels(0,h - j - 1, w , 1, colors);
			}

			newtex.wrapMode = TextureWrapMode.Clamp;
			
			if(allowCompress)
			{
				newtex.Compress(true);
			}
			
			newtex.Apply();
			// The texture is pooled under the same key that the cache lookup above uses, so the
			// next load with this texturepath finds it.
			Singleton.GetInstance()._textureManager.AddTextureToPool (texturepath + i, newtex,false);

			addTexturePool(texturepath + i, newtex, w, h, addBoundingBox, center);
		}

		original = null;
		// The sheet is handed to the manager's AddToDestroy only after every frame has been copied
		// out of it.
		Singleton.GetInstance()._textureManager.AddToDestroy (texturepath);
		
		// Time frames init
		for(int i = 0 ; i < timeFrameNodes.Count; i++)
		{
			XmlNode timelineframe = timeFrameNodes[i];
			XmlAttributeCollection timelinesAtt = timelineframe.Attributes;
			string name = timelinesAtt.GetNamedItem("name").Value;

			Filmstriptimelines times = new Filmstriptimelines(name);

			foreach(XmlNode childtimeline in timelineframe)
			{
				XmlAttributeCollection frameAtt = childtimeline.Attributes;
				if(childtimeline.Name == "keyframe" && frameAtt.GetNamedItem("frame") != null)
				{
					int frameNum = int.Parse(frameAtt.GetNamedItem("frame").Value);
					// Keyframe numbers in the XML start at 1 and are stored starting at 0, so
					// frame="1" becomes 0.
					frameNum = frameNum - 1;
					times._frames.Add(frameNum);
				}
			}
			// A second timeline with the same name makes Dictionary.Add throw an
			// ArgumentException.
			_maptimelines.Add(name, times);
		}

	}

	/// <summary>
	/// Works like the node-based constructor, but reads frames from framelist/frame and timelines
	/// from sequence/timeline in the file at xmlpath.
	/// </summary>
	public Filmstrip(string xmlpath, string texturepath, bool allowCompress = true,bool addBoundingBox = false)
	{
		_filmstripSprite2Ds = new List<Sprite2D>();	
		_centers = new List<Vector2>();
		
		_maptimelines = new Dictionary<string, Filmstriptimelines>();

		Texture2D original = Singleton.GetInstance()._textureManager.GetTexture(texturepath);
		List<XmlNode> list = XMLParser.ParseXMLByElementName (xmlpath, "framelist", "frame");
		for(int i = 0; i < list.Count; i++)
		{			
			XmlNode node = list[i];
			XmlAttributeCollection atts =  node.Attributes;

			int x = int.Parse(atts.GetNamedItem("x").Value);
			int y = int.Parse(atts.GetNamedItem("y").Value);
			int w = int.Parse(atts.GetNamedItem("w").Value);
			int h = int.Parse(atts.GetNamedItem("h").Value); 
			float regx = float.Parse(atts.GetNamedItem("regx").Value);
			float regy = float.Parse(atts.GetNamedItem("regy").Value); 


			if(atts.GetNamedItem("xform") != null)
			{				
				string[] vecs = atts.GetNamedItem("xform").Value.Split(' ');
				if(vecs.Length >= 6)
				{
					regx = regx - float.Parse(vecs[4]);	
					regy = regy - float.Parse(vecs[5]);	
				}
			}

			Vector2 center = new Vector2(regx, regy); 
			
			Texture2D newtex = Singleton.GetInstance()._textureManager.GetTextureIfExitst (texturepath + i);
			if(newtex != null)
			{
				addTexturePool (texturepath + i, newtex, w, h, addBoundingBox, center);
				_centers.Add(center);
				continue;
			}

			int dim = w;
			if(w < h)
			{
				dim = h;
			}

			int newdim = Utils.roundUpToNextPowerOfTwo(dim);
			newtex = new Texture2D(newdim, newdim);

			_centers.Add(center);

			Utils.ResetPixels (newtex, Utils.TransparentClear);

			for(int j = 0; j < h; ++j)
			{
				Color[] colors = original.GetPixels(x,original.height - y - j - 1, w , 1);
				newtex.SetPixels(0,h - j - 1, w , 1, colors);
			}

			newtex.wrapMode = TextureWrapMode.Clamp;
			
			if(allowCompress)
			{
				newtex.Compress(true);
			}

			newtex.Apply();
			Singleton.GetInstance()._textureManager.AddTextureToPool (texturepath + i, newtex,false);
			
			addTexturePool(texturepath + i, newtex, w, h, addBoundingBox, center);
		}
		
		original = null;
		Singleton.GetInstance()._textureManager.AddToDestroy (texturepath);
		list = null;
		
		// Time frames init

		list = XMLParser.ParseXMLByElementName (xmlpath, "sequence", "timeline");
		
		for(int i = 0 ; i < list.Count; i++)
		{
			XmlNode node = list[i];
			XmlAttributeCollection atts =  node.Attributes;
			string name =  atts.GetNamedItem("name").Value;

			Filmstriptimelines times = new Filmstriptimelines(name);
			foreach(XmlNode childtimeline in node)
			{
				XmlAttributeCollection frameAtt = childtimeline.Attributes;
				if(childtimeline.Name == "keyframe" && frameAtt.GetNamedItem("frame") != null)
				{
					int frameNum = int.Parse(frameAtt.GetNamedItem("frame").Value);
					frameNum = frameNum - 1;
					times._frames.Add(frameNum);
				}
			}
			_maptimelines.Add(name, times);
		}
	}

	/// <summary>
	/// Wraps one frame texture in a Sprite2D and appends it, so the order of the sprite list
	/// follows the order of the frames.
	/// </summary>
	private void addTexturePool (string name, Texture2D tex, int w, int h, bool addBoundingBox, Vector2 center)
	{
		Sprite2D spr = new Sprite2D();
		spr.InitSprite(name, tex); 
		// The sprite is sized to the frame's w and h, not to the padded square texture.
		spr.SetPosition(0, 0, w, h);


		if(addBoundingBox) 
		{			
			spr.AddBoundingBoxBasedTexture();
			
			if (ConsVariable.showDebug) 
			{
				if(spr.GetBoundingBox()._boundingDebug != null)
				{
					// In debug mode the bounding-box debug object is named after its sprite, so
					// the two can be matched in the scene.
					spr.GetBoundingBox()._boundingDebug.GetGameObject().name = spr.GetGameObject().name + " debug";
				}
			}
		}
		spr._anchor = center;
		_filmstripSprite2Ds.Add(spr);
	}

	public List<Sprite2D> GetSprites()
	{
		return _filmstripSprite2Ds;
	}
}

/// <summary>
/// Each frame texture is loaded as texturepath plus the frame name, and no pixels are copied from a
/// sheet.
/// </summary>
class Filmstrip2
{
	private List<Sprite> _filmstripSprites;
	public Dictionary<string, Filmstriptimelines> _maptimelines;
	public List<Vector2> _centers = new List<Vector2>();
	
	public Filmstrip2(string xmlpath, string texturepath,bool allowCompress= true)
	{
		_filmstripSprites = new List<Sprite>();
		
		List<XmlNode> list = XMLParser.ParseXMLByElementName (xmlpath, "framelist", "frame");
		
		for(int i = 0; i < list.Count; i++)
		{			
			XmlNode node = list[i];
			XmlAttributeCollection atts =  node.Attributes;
			
			int w = int.Parse(atts.GetNamedItem("w").Value);
			int h = int.Parse(atts.GetNamedItem("h").Value); 
			float regx = float.Parse(atts.GetNamedItem("regx").Value);
			float regy = float.Parse(atts.GetNamedItem("regy").Value); 
			
			
			if(atts.GetNamedItem("xform") != null)
			{				
				string[] vecs = atts.GetNamedItem("xform").Value.Split(' ');
				if(vecs.Length >= 6)
				{
					regx = regx - float.Parse(vecs[4]);	
					regy = regy - float.Parse(vecs[5]);	
				}
			}
			
			Vector2 center = new Vector2(regx, regy);
			_centers.Add(center);
			
			string name =  atts.GetNamedItem("name").Value;
			// The last four characters of the name are dropped, so "run01.png" becomes "run01". A
			// name shorter than four characters makes Substring throw.
			name = name.Substring(0, name.Length - 4);
			Sprite spr = new Sprite();
			spr.InitSprite(name, texturepath + name , null);
			spr.SetPosition(0, 0, false, true);
			_filmstripSprites.Add(spr);
		}

		list = null;

		// Time frames init
		list = XMLParser.ParseXMLByElementName (xmlpath, "sequence", "timeline");
		_maptimelines = new Dictionary<string, Filmstriptimelines>();
		for(int i = 0 ; i < list.Count; i++)
		{
			XmlNode node = list[i];
			XmlAttributeCollection atts =  node.Attributes;
			string name =  atts.GetNamedItem("name").Value;
			
			Filmstriptimelines times = new Filmstriptimelines(name);
			foreach(XmlNode childtimeline in node)
			{
				XmlAttributeCollection frameAtt = childtimeline.Attributes;
				if(childtimeline.Name == "keyframe" && frameAtt.GetNamedItem("frame") != null)
				{
					int frameNum = int.Parse(frameAtt.GetNamedItem("frame").Value);
					frameNum = frameNum - 1;
					times._frames.Add(frameNum);
				}
			}
			_maptimelines.Add(name, times);
		}
	}
	
	public List<Sprite> GetSprites()
	{
		return _filmstripSprites;
	}
	
	/// <summary>
	/// Bounding boxes are added only when this is called after construction, unlike Filmstrip,
	/// which takes a flag for it.
	/// </summary>
	public void AddBoundingBox()
	{
		foreach(Sprite spr in _filmstripSprites)
		{
			spr.AddBoundingBoxBasedTexture();
			
			if (ConsVariable.showDebug) 
			{
				if(spr.GetBoundingBox()._boundingDebug != null)
				{
					spr.GetBoundingBox()._boundingDebug.GetGameObject().name = spr.GetGameObject().name + " debug";
				}
			}
		}
	}
}

/// <summary>
/// Holds one timeline: its name and its zero-based frame indices in keyframe order.
/// </summary>
public class Filmstriptimelines
{
	public Filmstriptimelines (string pn)
	{
		name = pn;
	}

	public string name;
	public List<int> _frames = new List<int>();
}
