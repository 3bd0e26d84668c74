/*
 * Scales HUD drawing from the 1024x768 reference layout to the real screen. For example, a
 * 2048x1536 screen gives a scale of 2 on both axes.
 */
using UnityEngine;

class GameConstants {
	public static Vector3 HUD_SCALE = new Vector3(Screen.width/(float)SCREEN_WIDTH, Screen.height/(float)SCREEN_HEIGHT, 1.0f);
	public static Matrix4x4 GUI_MATRIX = Matrix4x4.TRS(Vector3.zero, 
	                                                   Quaternion.identity, 
	                                                   HUD_SCALE);
	
	public const int SCREEN_WIDTH = 1024;
	public const int SCREEN_HEIGHT = 768;
	public const int MAX_TEXTURE_DIMENSION = 1024;
}
