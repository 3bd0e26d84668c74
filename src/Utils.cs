using UnityEngine;
using System.Collections.Generic;

class Utils
{
	public static Color TransparentClear = new Color(0f, 0f, 0f, 0f);

	/// <summary>
	/// e.g. 100 gives 128; a power of two stays as it is.
	/// </summary>
	public static int roundUpToNextPowerOfTwo(int value)
	{
		int result = 1;
		while(result < value)
		{
			result *= 2;
		}
		return result;
	}

	public static void ResetPixels(Texture2D tex, Color colour)
	{
		Color[] colors = new Color[tex.width * tex.height];
		for(int i = 0; i < colors.Length; i++)
		{
			colors[i] = colour;
		}
		tex.SetPixels(0, 0, tex.width, tex.height, colors);
	}

	/// <summary>
	/// Row n of Pascal's triangle, e.g. 2 gives 1 2 1.
	/// </summary>
	public static List<int> GetPascalTriangle(int n)
	{
		List<int> row = new List<int>();
		row.Add(1);
		for(int k = 1; k <= n; k++)
		{
			row.Add(row[k - 1] * (n - k + 1) / k);
		}
		return row;
	}

	/// <summary>
	/// The point at t (0 to 1) on the Bezier curve of the points, weighted by the matching row of
	/// Pascal's triangle.
	/// </summary>
	public static Vector2 ApplyBezier(float t, List<int> pascal, List<Vector2> points)
	{
		int n = points.Count - 1;
		Vector2 result = new Vector2(0, 0);
		for(int i = 0; i <= n; i++)
		{
			float weight = pascal[i] * (float) (System.Math.Pow(1 - t, n - i) * System.Math.Pow(t, i));
			result.x += weight * points[i].x;
			result.y += weight * points[i].y;
		}
		return result;
	}

	public static Vector2 VectorInterpolate(float t, Vector2 a, Vector2 b)
	{
		return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
	}
}
