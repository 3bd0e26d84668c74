/// <summary>
/// The level's item table, where power-ups are picked up.
/// </summary>
class PowerupManager
{
	public Sprite _table;
	public float _repairTime;

	public PowerupManager()
	{
		_table = new Sprite();
		_table.InitSprite("item table", "Images/Stations/table");
		_table.SetPosition(800, 560, 160, 80);
		_table.SetZPosition(ConsVariable.UILayerNumer);
	}
}
