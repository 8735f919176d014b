using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text sink for part and unit stat descriptions. The ToInfoText methods and the parts'
/// MC_WriteInfoText receivers add one line per stat; a Text on the same object shows them.
/// </summary>
public class PartInfoText : MonoBehaviour
{
	public List<string> lines = new List<string>();

	public string text
	{
		get { return string.Join("\n", lines.ToArray()); }
	}

	/// <summary>
	/// Adds a preformatted line.
	/// </summary>
	public void Add(string line)
	{
		lines.Add(line);
		_Refresh();
	}

	/// <summary>
	/// Adds a name and value pair on one line; an empty value leaves just the name.
	/// </summary>
	public void Add(string name, string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			Add(name);
		}
		else
		{
			Add(name + " " + value);
		}
	}

	public void Clear()
	{
		lines.Clear();
		_Refresh();
	}

	void _Refresh()
	{
		Text t = GetComponent<Text>();
		if (t != null)
		{
			t.text = text;
		}
	}
}
