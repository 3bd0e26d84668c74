using System.Collections.Generic;
using UnityEngine;
using System.Xml;

/// <summary>
/// Holds on-screen strings loaded from a table of Row elements, keyed by each row's first cell.
/// </summary>
class StringManager
{
	private Dictionary<string, string> GameTextDictionary = new Dictionary<string, string>();


	#region CONSTRUCTOR METHODS
	public StringManager(string xml) 
	{
		string xmlasString = Resources.Load(xml).ToString();

		XmlDocument doc = new XmlDocument();
		// With the resolver set to null, the XML loader does not fetch external entities or DTDs.
		doc.XmlResolver = null;
		
		doc.LoadXml(xmlasString);
		
		XmlNodeList rows = doc.GetElementsByTagName("Row");
		
		foreach(XmlNode row in rows)
		{
			int counter = 0;

			string key = null;
			string value = null;

			// The first cell is the key and every later cell overwrites the value, so the last
			// cell with text wins; an empty key cell leaves the row without a key.
			foreach(XmlNode node in row)
			{  
				//actual cell
				XmlNode firstchild = node.FirstChild;
				if(firstchild == null)
				{
					Debug.LogError("nextchild = NULL");
				}

				XmlNode nextchild = firstchild == null ? null : firstchild.FirstChild;
				if(nextchild == null)
				{
					Debug.Log("nextchild2 = NULL");
				}

				if(counter == 0) //key
				{
					key = nextchild == null ? null : nextchild.Value;
				}
				else if(nextchild != null) //text
				{
					value = nextchild.Value;
				}

				counter++;

			}

			// Rows without both a key and a value are skipped; a repeated key throws from Add.
			if(key != null && value != null)
				GameTextDictionary.Add(key,value);
		}
	}//contructor
	#endregion

	#region METHODS

	/// <summary>
	/// Returns null for an unknown ID.
	/// </summary>
	public string GetStringFromTable(string ID)
	{

		if(GameTextDictionary.ContainsKey(ID) )
		{
		return GameTextDictionary[ID];
		}
		return null;
	}

	#endregion

}//EOF
