/// <summary>
/// A half-dark cover over the whole screen, shown under an open window.
/// </summary>
class BlackOverlay
{
	private Sprite _black;

	public void Initialize()
	{
		_black = new Sprite();
		_black.InitSprite("black overlay", "Images/black");
		_black.SetPosition(0, 0, GameConstants.SCREEN_WIDTH, GameConstants.SCREEN_HEIGHT);
		_black.SetAlpha(0.6f);
		Hide();
	}

	public void SetZPosition(float z)
	{
		_black.SetZPosition(z);
	}

	public void Show()
	{
		_black.SetVisible(true);
	}

	public void Hide()
	{
		_black.SetVisible(false);
	}

	public bool GetVisibility()
	{
		return _black.GetGameObject().active;
	}

	public void DestroyOverlay()
	{
		_black.DestroySprite();
	}
}
