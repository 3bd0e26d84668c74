using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads XML resources. Layout files are Canvas elements holding one Rectangle a picture, with
/// name, filename, x, y (from the top), width and height attributes.
/// </summary>
class XMLParser
{
	/// <summary>
	/// Every element named element directly under an element named parentElement.
	/// </summary>
	public static List<XmlNode> ParseXMLByElementName(string resourcePath, string parentElement, string element)
	{
		TextAsset asset = (TextAsset) Resources.Load(resourcePath, typeof(TextAsset));
		Assertion.AssertNotNull(asset, "XML " + resourcePath);

		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(asset.text);

		List<XmlNode> list = new List<XmlNode>();
		foreach(XmlNode parent in doc.GetElementsByTagName(parentElement))
		{
			foreach(XmlNode child in parent.ChildNodes)
			{
				if(child.Name == element)
				{
					list.Add(child);
				}
			}
		}
		return list;
	}

	public static XMLNodeDetails GetNodeDetails(XmlNode node)
	{
		XmlAttributeCollection att = node.Attributes;
		XMLNodeDetails det = new XMLNodeDetails();
		det._name = att.GetNamedItem("name").Value;
		det._filename = att.GetNamedItem("filename").Value;
		det._x = int.Parse(att.GetNamedItem("x").Value);
		det._y = int.Parse(att.GetNamedItem("y").Value);
		det._width = int.Parse(att.GetNamedItem("width").Value);
		det._height = int.Parse(att.GetNamedItem("height").Value);
		return det;
	}
}

class XMLNodeDetails
{
	public string _name;
	public string _filename;
	public int _x;
	public int _y;
	public int _width;
	public int _height;
}
