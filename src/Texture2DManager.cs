/*
 * Caches textures by path and records where each one came from, so they can be released later.
 * GetTexture checks the cache, then loads a Texture asset from Resources, and failing that decodes
 * a TextAsset's bytes into a new texture. Each texture it caches gets bilinear filtering when
 * ConsVariable._ScaleX is below 1 and point filtering otherwise. Byte-decoded textures are
 * destroyed explicitly on clearing, while Resources-loaded ones are only dropped from the cache
 * and left to Resources.UnloadUnusedAssets. Image sizes come from an XML table read once in the
 * constructor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Texture2DManager 
{
	// store loaded texture
	private Dictionary<string, Texture2D> _loadedTexture 		  = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Textures loaded through Resources. Clearing drops them from the list but does not destroy
    /// them.
    /// </summary>
    private List<Texture2D> _loadedTextureResources = new List<Texture2D>();
    /// <summary>
    /// Textures built from bytes, or added with ResourceLoad false. These are destroyed on
    /// clearing.
    /// </summary>
    private List<Texture2D> _loadedTextureBytes     = new List<Texture2D>();

	private Dictionary<string, Vector2> _textureSizes = new Dictionary<string, Vector2>();
	private List<string> _destroyTextures = new List<string>();


	#region CONSTRUCT_METHODS
	public Texture2DManager()
	{
		List<XmlNode> nodeXML = XMLParser.ParseXMLByElementName("PNGXML","PNGData","Data");

		foreach(XmlNode node in nodeXML){
			XmlAttributeCollection att = node.Attributes;
			string name = att.GetNamedItem("name").Value;
			name = name.Replace(".png",string.Empty);
			float width = float.Parse(att.GetNamedItem("width").Value);
			float height = float.Parse(att.GetNamedItem("height").Value);
			// Keys lose the .png extension, so "coin.png" is looked up as "coin". A repeated name
			// throws.
			_textureSizes.Add(name, new Vector2(width,height));
		}

		_destroyTextures.Clear();
	}
	#endregion

	#region METHODS

	/// <summary>
	/// Returns (0,0) for names absent from the table or removed by DestroyListedTextures.
	/// </summary>
	public Vector2 GetImageSizeUnPowerOf2(string name)
	{
		Vector2 size = new Vector2(0,0);
		if(_textureSizes.ContainsKey(name))
			size = _textureSizes[name];

		return size;
	}

	//call this on Level ended;
	public void ClearTextures()
	{

		foreach (Texture2D tex in _loadedTextureBytes)
		{
			// Each destroy runs after a 0.03 second delay.
			Object.Destroy(tex,0.03f);
		}
			
		_loadedTexture.Clear();
		_loadedTextureBytes.Clear();
		_loadedTextureResources.Clear();

		Resources.UnloadUnusedAssets();
		// Collects only generation 0.
		System.GC.Collect(0);
	}

	/// <summary>
	/// Besides answering, this loads a found texture from Resources into the cache. Unlike
	/// GetTexture it does not fall back to TextAsset bytes, so it returns false for byte-only
	/// textures until GetTexture has loaded them.
	/// </summary>
	public bool isTextureExist(string ptexturepath)
	{
		bool exist = false;
		
		if(_loadedTexture.ContainsKey(ptexturepath) == true)
		{
			exist = true;
			
		}
		

		if(!exist)
		{
			Texture2D myTexture = (Texture2D) Resources.Load(ptexturepath,typeof(Texture));
			
			if (myTexture != null)
			{
				if(ConsVariable._ScaleX<1f)
					myTexture.filterMode = FilterMode.Bilinear;
				else
					myTexture.filterMode = FilterMode.Point;
				
				_loadedTexture.Add(ptexturepath, myTexture);
                _loadedTextureResources.Add(myTexture);
				
				exist = true;
			}
		}
		return exist;
		
	}

	/// <summary>
	/// An existing name leaves the pool and the new texture's filter mode untouched. ResourceLoad
	/// decides whether clearing only forgets the texture (true) or also destroys it (false).
	/// </summary>
	public void AddTextureToPool(string name, Texture2D tex, bool ResourceLoad = false)
	{
		if(_loadedTexture.ContainsKey(name) == true)
			return;

        if (ConsVariable._ScaleX < 1f)
            tex.filterMode = FilterMode.Bilinear;
        else
            tex.filterMode = FilterMode.Point;
				
        _loadedTexture.Add(name, tex);

        if (ResourceLoad)
            _loadedTextureResources.Add(tex);
        else
            _loadedTextureBytes.Add(tex);
	}

	public Texture2D GetTextureIfExitst(string ptexturepath)
	{
		Texture2D ret = null;

		if(_loadedTexture.ContainsKey(ptexturepath) == true)
		{
			ret =  _loadedTexture[ptexturepath];
			
		}
		
		return ret;	    
	}

	//Returns a Texture, performs a synchronous call and waits for the texture to be loaded before
	// proceeding.
	// Creates a new loaded texture and adds to the pool of texture so no need to reload again
	public Texture2D GetTexture(string ptexturepath)
	{

		Texture2D ret = null;

		if(_loadedTexture.ContainsKey(ptexturepath) == true)
		{
			ret =  _loadedTexture[ptexturepath];
		} else {

			ret = (Texture2D) Resources.Load(ptexturepath,typeof(Texture));

			if (ret!=null) {
				if(ConsVariable._ScaleX<1f)
					ret.filterMode = FilterMode.Bilinear;
				else
					ret.filterMode = FilterMode.Point;

				_loadedTexture.Add(ptexturepath, ret);
                _loadedTextureResources.Add(ret);
				return ret;
			} else {

				// start loading the texture.
				TextAsset texture_data = ( TextAsset ) Resources.Load( ptexturepath, typeof(TextAsset));
				Assertion.AssertNotNull(texture_data, "Texture " + ptexturepath);
				
				
				byte[] bytes = texture_data.bytes;
				
				byte[] widthBytes = new byte[] { bytes[16], bytes[17], bytes[18], bytes[19] }; // offset 16
				byte[] heightBytes = new byte[] { bytes[20], bytes[21], bytes[22], bytes[23] }; // offset 20
				
				if(System.BitConverter.IsLittleEndian)
				{
					System.Array.Reverse(widthBytes);
					System.Array.Reverse(heightBytes);
				}
					
			
				// The 2x2 size is a placeholder that LoadImage replaces with the decoded image
				// size. Compress(true) then applies high-quality compression.
				ret = new Texture2D(2, 2);
				ret.LoadImage(bytes);
				ret.Compress(true);

				if(ConsVariable._ScaleX<1f)
					ret.filterMode = FilterMode.Bilinear;
				else
					ret.filterMode = FilterMode.Point;

				// create texture and cache it.
				
				_loadedTexture.Add(ptexturepath, ret);
                _loadedTextureBytes.Add(ret);

				
				texture_data = null;
				
				return ret;
			}
		}
		
		return ret;	    
	}

	#endregion

	public void AddToDestroy(string s)
	{
		if(!_destroyTextures.Contains(s))
		{
			_destroyTextures.Add(s);
		}
	}

	/// <summary>
	/// Removes each listed path from the cache, destroying it only if it came from bytes and also
	/// forgetting its stored size. It then clears the whole cache anyway and destroys every
	/// remaining byte texture, so nothing stays cached and only the listed names lose their sizes.
	/// </summary>
	public void DestroyListedTextures()
	{
		foreach(string s in _destroyTextures)
		{

			if(_loadedTexture.ContainsKey(s))
			{
                // List.Remove returns true only for byte-loaded textures, so Resources assets are
                // never passed to Destroy here.
                if(_loadedTextureBytes.Remove(_loadedTexture[s]))
                    Object.Destroy(_loadedTexture[s],0.03f);
                _loadedTextureResources.Remove(_loadedTexture[s]);
				_loadedTexture.Remove(s);
				
				
				if(_textureSizes.ContainsKey(s))
				{
					_textureSizes.Remove(s);
				}
			}

		}
		_destroyTextures.Clear();

		foreach (Texture2D tex in _loadedTextureBytes)
		{
			Object.Destroy(tex,0.03f);
		}
        _loadedTextureBytes.Clear();
        _loadedTextureResources.Clear();
        _loadedTexture.Clear();

		Resources.UnloadUnusedAssets();
		System.GC.Collect(0);
	}
}//EOF
