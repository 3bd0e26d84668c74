/*
 * Maps 1024x768 screen pixels to world units, with the origin at the centre of the screen and 768
 * pixels per unit. For example, (1024,768) becomes about (0.667,0.5).
 */
using UnityEngine;

internal class HoUtils
{
	private const int SCREEN_WIDTH = 1024;
	private const int SCREEN_HEIGHT = 768;
	private const int NUM_PIXELS_PER_WORLD_UNIT = 768;
	
	private HoUtils()
	{
	}
	
	public static Vector3 ScreenToWorld(float screenX, float screenY)
	{
		float x = screenX - SCREEN_WIDTH / 2;
		float y = screenY - SCREEN_HEIGHT / 2;
		
		float worldX = x / NUM_PIXELS_PER_WORLD_UNIT;
		float worldY = y / NUM_PIXELS_PER_WORLD_UNIT;
		return new Vector3(worldX, worldY, 0);
	}
	
	public static Vector3 ScreenToWorld(Vector2 screen)
	{
		return ScreenToWorld(screen.x, screen.y);
	}
	
	public static float PixelsToWorld(int numPixels)
	{
		return numPixels / (float)NUM_PIXELS_PER_WORLD_UNIT;
	}
	
	/// <summary>
	/// The z values are dropped, so two boxes overlap whenever their x-y rectangles do, whatever
	/// their depths.
	/// </summary>
	public static bool IsOverlapping2D(Bounds a, Bounds b)
	{
		return ComposeBoundingBox(a).IsOverlapping(ComposeBoundingBox(b));
	}
	
	private static Aabb2 ComposeBoundingBox(Bounds bounds)
	{
		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		return new Aabb2(new Vector2(min.x, min.y), new Vector2(max.x, max.y), true);
	}
}
