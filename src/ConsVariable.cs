using UnityEngine;

/// <summary>
/// Constants shared by the screens: layout size, depth layers, switches and text colours.
/// </summary>
class ConsVariable
{
	public const int SCREEN_HEIGHT = GameConstants.SCREEN_HEIGHT;

	// Depths: screen UI from UILayerNumer, effects and bars above it, the queue above the effects.
	public const int UILayerNumer = 10;
	public const float EffectsLayer = 100f;
	public const float QueueNumbers = 150f;

	/// <summary>The screen's horizontal scale against the 1024x768 layout.</summary>
	public static float _ScaleX { get { return GameConstants.HUD_SCALE.x; } }

	public static bool showDebug = false;
	public static bool AllowCheats = false;
	public static bool AsyncLoading = false;
	public const string DefaultProfile = "Default";

	public static Color orange = new Color(1f, 0.55f, 0.1f);
	public static Color whiteoutline = new Color(1f, 1f, 1f);
	public static Color darkyellow = new Color(0.8f, 0.65f, 0.15f);
	public static Color lightyellow = new Color(1f, 0.95f, 0.6f);
	public static Color timergreen = new Color(0.45f, 0.8f, 0.2f);
	public static Color darkbrown = new Color(0.3f, 0.2f, 0.1f);
	public static Color stonegreen = new Color(0.6f, 0.7f, 0.55f);
	public static Color stonegreen_dark = new Color(0.3f, 0.35f, 0.27f);
}
