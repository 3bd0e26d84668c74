using System.Collections.Generic;

/// <summary>
/// A section of How To Bury with its pages in order. A value, so an unset section has no name.
/// </summary>
struct TutorialSection
{
	public string name;
	public List<TutorialPage> pageList;
}

/// <summary>
/// A page, with the page that each of its link buttons opens, by button name.
/// </summary>
struct TutorialPage
{
	public string name;
	public Dictionary<string, string> buttonList;
}
