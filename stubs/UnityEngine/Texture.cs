// Stand-in of the engine: textures keep their pixels, and the components that would draw them
// keep what would be drawn; nothing is drawn.
using System;
using StbImageSharp;

namespace UnityEngine
{
	public enum TextureWrapMode { Repeat, Clamp }

	public enum FilterMode { Point, Bilinear }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public TextureWrapMode wrapMode;
		public FilterMode filterMode;
	}

	/// <summary>Pixels are kept row by row from the bottom row up.</summary>
	public class Texture2D : Texture
	{
		private Color[] _pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(_pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(colors, j * blockWidth, _pixels, (y + j) * width + x, blockWidth);
		}

		public void Compress(bool highQuality) { }

		public void Apply() { }

		/// <summary>Decodes a PNG (or any image StbImageSharp reads) and takes its size.</summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
			width = image.Width;
			height = image.Height;
			_pixels = new Color[width * height];
			for (int row = 0; row < height; row++)
				for (int col = 0; col < width; col++)
				{
					int i = ((height - 1 - row) * width + col) * 4;
					_pixels[row * width + col] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			return true;
		}
	}

	/// <summary>What would draw a texture on screen: its rect in pixels from the bottom left, its
	/// colour (alpha) and, through the transform's z, its depth.</summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(1, 1, 1, 1);
	}

	/// <summary>What would draw a string on screen at the transform's position.</summary>
	public class GUIText : Behaviour
	{
		public string text = "";
		public string font;
		public int fontSize;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	/// <summary>What would draw its object's mesh with its material.</summary>
	public class MeshRenderer : Behaviour
	{
		public Material material = new Material();
	}
}
