using UnityEngine;
using System.Linq;

/// <summary>
/// A string on screen: a GUIText on its own object, placed by its centre on the layout with y from
/// the bottom. Widths are measured as half the font size a character. Nothing draws an outline, so
/// an outline's colour and thickness are not kept.
/// </summary>
class Text
{
	private GameObject _gameObject;
	private GUIText _guiText;
	private TextWrapMode _wrap;
	private float _maxWidth;
	private int _fontSize;
	public float _width;
	public float _height;

	public void NormalText(string text, GameObject parent, string font, TextWrapMode wrap, float width)
	{
		_gameObject = new GameObject("text " + text);
		_gameObject.transform.parent = parent.transform;
		_guiText = _gameObject.AddComponent<GUIText>();
		_guiText.font = font;
		// The font's size is the number at the end of its name, e.g. FontChizz22.
		_fontSize = int.Parse(font.Substring(font.Length - 2));
		_wrap = wrap;
		_maxWidth = width;
		SetText(text);
	}

	public void TextWithOutline(string text, GameObject parent, string font, TextWrapMode wrap, float width, int outline)
	{
		NormalText(text, parent, font, wrap, width);
	}

	/// <summary>
	/// NEWLINE breaks the text between words to fit the width, RESIZE makes the font smaller to
	/// fit it, NONE leaves it as it is.
	/// </summary>
	public void SetText(string text)
	{
		_guiText.fontSize = _fontSize;
		_guiText.text = text ?? string.Empty;
		if(_wrap == TextWrapMode.NEWLINE)
		{
			string result = string.Empty;
			string line = string.Empty;
			foreach(string word in _guiText.text.Split(' '))
			{
				string next = line == string.Empty ? word : line + " " + word;
				if(line != string.Empty && Measure(next) > _maxWidth)
				{
					result += line + "\n";
					next = word;
				}
				line = next;
			}
			_guiText.text = result + line;
		}
		else if(_wrap == TextWrapMode.RESIZE)
		{
			FitWidth();
		}
	}

	/// <summary>
	/// Sets the text as SetText does, then makes the font smaller until every line fits the width.
	/// </summary>
	public void SetTextWithResize(string text)
	{
		SetText(text);
		FitWidth();
	}

	private void FitWidth()
	{
		while(_guiText.fontSize > 1 && Measure(_guiText.text) > _maxWidth)
		{
			_guiText.fontSize--;
		}
	}

	/// <summary>
	/// The width of the widest line.
	/// </summary>
	private float Measure(string text)
	{
		return text.Split('\n').Max(line => line.Length) * _guiText.fontSize * 0.5f;
	}

	public void SetColor(Color color)
	{
		_guiText.color = color;
	}

	public void SetColor(Color color, Color outline)
	{
		_guiText.color = color;
	}

	public void SetPosition(float x, float y)
	{
		SetPosition(x, y, _gameObject.transform.position.z);
	}

	public void SetPosition(float x, float y, float z)
	{
		_gameObject.transform.position = new Vector3(x, y, z);
	}

	public Vector2 GetPosition()
	{
		return new Vector2(_gameObject.transform.position.x, _gameObject.transform.position.y);
	}

	public void SetVisible(bool visible)
	{
		_gameObject.SetActiveRecursively(visible);
	}

	public void DestroyText()
	{
		Object.Destroy(_gameObject);
	}
}

enum TextWrapMode
{
	NONE,
	NEWLINE,
	RESIZE
}
