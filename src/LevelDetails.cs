using System.Collections.Generic;
using System.Xml;

/// <summary>
/// One level's data: its name, index and stations from the Level element's attributes, its
/// customer queue, and for arrangement levels the customers and graves.
/// </summary>
class LevelDetails
{
	private string _name;
	public int _index;
	public List<stationType> _stations = new List<stationType>();
	public List<string> _customers = new List<string>();
	public int _nextCustomer;
	public List<string> _arrangeCustomers = new List<string>();
	public Dictionary<string, bool> _graveVisible = new Dictionary<string, bool>();

	/// <summary>
	/// name, index and stations (station type names with spaces between them).
	/// </summary>
	public LevelDetails(XmlAttributeCollection attributes)
	{
		_name = attributes.GetNamedItem("name").Value;
		XmlNode index = attributes.GetNamedItem("index");
		_index = index == null ? 0 : int.Parse(index.Value);
		XmlNode stations = attributes.GetNamedItem("stations");
		if(stations != null)
		{
			foreach(string station in stations.Value.Split(' '))
			{
				_stations.Add((stationType) System.Enum.Parse(typeof(stationType), station));
			}
		}
	}

	public string GetLevelName()
	{
		return _name;
	}

	/// <summary>
	/// Takes the customer queue: a Customer element a customer, by type.
	/// </summary>
	public void SetLevel(XmlNode queue)
	{
		foreach(XmlNode customer in queue.ChildNodes)
		{
			_customers.Add(customer.Attributes.GetNamedItem("type").Value);
		}
	}

	public void SetArrangementLevel(XmlNode customer)
	{
		_arrangeCustomers.Add(customer.Attributes.GetNamedItem("type").Value);
	}

	public void SetStationVisibility(XmlNode grave)
	{
		_graveVisible[grave.Attributes.GetNamedItem("name").Value] = grave.Attributes.GetNamedItem("visible").Value == "true";
	}

	/// <summary>
	/// Starts the customer queue over.
	/// </summary>
	public void Reset()
	{
		_nextCustomer = 0;
	}
}
