using UnityEngine;

/// <summary>
/// A picture on screen: a GUITexture on its own object. Positions are on the 1024x768 layout with
/// y from the top; the pixel inset is the same rect with y from the bottom. Depth is the z.
/// </summary>
public class Sprite
{
	protected GameObject _gameObject;
	protected GUITexture _guiTexture;
	private BoundingBox _boundingBox;

	public void InitSprite(string name, string path)
	{
		InitSprite(name, path, null);
	}

	/// <summary>
	/// The size is the one listed in PNGXML for the path, else the texture's.
	/// </summary>
	public void InitSprite(string name, string path, GameObject parentObject)
	{
		InitSprite(name, Singleton.GetInstance()._textureManager.GetTexture(path));
		Vector2 size = Singleton.GetInstance()._textureManager.GetImageSizeUnPowerOf2(path);
		if(size.x > 0)
		{
			SetPosition(0, 0, size.x, size.y);
		}
		if(parentObject != null)
		{
			SetParentTransform(parentObject);
		}
	}

	public void InitSprite(string name, Texture2D texture)
	{
		_gameObject = new GameObject(name);
		_guiTexture = _gameObject.AddComponent<GUITexture>();
		_guiTexture.texture = texture;
		SetPosition(0, 0, texture.width, texture.height);
	}

	public void SetPosition(float x, float y, float width, float height)
	{
		_guiTexture.pixelInset = new Rect(x, ConsVariable.SCREEN_HEIGHT - y - height, width, height);
	}

	/// <summary>
	/// x and y are the top left, or the centre when centered; without keepSize the size goes back
	/// to the texture's.
	/// </summary>
	public void SetPosition(float x, float y, bool centered, bool keepSize)
	{
		Rect r = GetTextureRect();
		if(!keepSize)
		{
			r.width = _guiTexture.texture.width;
			r.height = _guiTexture.texture.height;
		}
		if(centered)
		{
			x -= r.width / 2;
			y -= r.height / 2;
		}
		SetPosition(x, y, r.width, r.height);
	}

	public Vector2 GetPosition(bool centered)
	{
		Rect r = GetTextureRect();
		if(centered)
		{
			return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		}
		return new Vector2(r.x, r.y);
	}

	/// <summary>
	/// The rect with y from the top.
	/// </summary>
	public Rect GetTextureRect()
	{
		Rect r = _guiTexture.pixelInset;
		return new Rect(r.x, ConsVariable.SCREEN_HEIGHT - r.y - r.height, r.width, r.height);
	}

	public void SetZPosition(float z)
	{
		Vector3 pos = _gameObject.transform.position;
		_gameObject.transform.position = new Vector3(pos.x, pos.y, z);
	}

	public void SetVisible(bool visible)
	{
		_gameObject.SetActiveRecursively(visible);
	}

	public void SetAlpha(float alpha)
	{
		_guiTexture.color.a = alpha;
	}

	public void SetPixelInset(Rect rect)
	{
		_guiTexture.pixelInset = rect;
	}

	public Rect GetPixelInset()
	{
		return _guiTexture.pixelInset;
	}

	public void SetParentTransform(GameObject parent)
	{
		_gameObject.transform.parent = parent.transform;
	}

	public GameObject GetGameObject()
	{
		return _gameObject;
	}

	public void AddBoundingBoxBasedTexture()
	{
		_boundingBox = new BoundingBox(this);
	}

	public BoundingBox GetBoundingBox()
	{
		return _boundingBox;
	}

	public void DestroySprite()
	{
		Object.Destroy(_gameObject);
	}
}

/// <summary>
/// A sprite with a registration point, as the frames of a filmstrip have.
/// </summary>
public class Sprite2D : Sprite
{
	public Vector2 _anchor;

	public void SetPosition(float x, float y, float width, float height, bool centered)
	{
		if(centered)
		{
			x -= width / 2;
			y -= height / 2;
		}
		SetPosition(x, y, width, height);
	}
}

/// <summary>
/// The area of a sprite that takes the mouse: its pixel inset as it is now.
/// </summary>
public class BoundingBox
{
	private Sprite _sprite;
	public Sprite _boundingDebug;

	public BoundingBox(Sprite sprite)
	{
		_sprite = sprite;
		if(ConsVariable.showDebug)
		{
			_boundingDebug = new Sprite();
			_boundingDebug.InitSprite("bounds", "Images/black");
			_boundingDebug.SetPixelInset(sprite.GetPixelInset());
			_boundingDebug.SetAlpha(0.3f);
		}
	}

	public Vector2 GetBottomLeft()
	{
		Rect r = _sprite.GetPixelInset();
		return new Vector2(r.x, r.y);
	}

	/// <summary>
	/// x and y on the layout from the bottom left.
	/// </summary>
	public bool Contains(float x, float y)
	{
		Rect r = _sprite.GetPixelInset();
		return x >= r.x && x <= r.x + r.width && y >= r.y && y <= r.y + r.height;
	}
}
