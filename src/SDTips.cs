/*
 * Holds one tip as a localization key, and Tips returns the translated text.
 */
using System.Collections;
using BrideRia;

/// <summary>
/// Tips Data.
/// </summary>
public class SDTips : CSVDataObject
{
	public string	text;

	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);

		id = int.Parse (dict["id"] as string);
		text = dict["text"] as string;
	}

	public string Tips
	{
		get{return L10N.T(text);}
	}
}
