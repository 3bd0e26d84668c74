/// <summary>
/// Keeps the cursor that the screens ask for.
/// </summary>
class CursorManager
{
	public CursorType _cursor = CursorType.NORMAL;

	public void SetCursor(CursorType type)
	{
		_cursor = type;
	}
}

enum CursorType
{
	NORMAL
}
