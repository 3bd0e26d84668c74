/// <summary>
/// Details of each station type: its name is the type's name after STATION_ in title case, as the
/// offset data names stations without spaces, e.g. STATION_TONIC gives Tonic.
/// </summary>
class QDSManager
{
	public StationDetails GetStation(int type)
	{
		string name = ((stationType) type).ToString().Substring("STATION_".Length).ToLower();
		StationDetails details = new StationDetails();
		details._name = char.ToUpper(name[0]) + name.Substring(1);
		return details;
	}
}

class StationDetails
{
	public string _name;
}
