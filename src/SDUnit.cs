/*
 * Holds one row of display unit thresholds. For each of length, currency and speed, it stores a
 * unit label and the value at which that label starts. SDUnitDataManager chooses a row by
 * comparing a number with these values.
 */
using System;
using System.Collections;


/// <summary>
/// Unit data.
/// </summary>
public class SDUnit : CSVDataObject
{
	/// <summary>
	/// Chooses which of the three threshold columns GetUnit compares against.
	/// </summary>
	public enum	Type
	{
		Length,
		Currency,
		Speed,
	}


	public string lengthUnit;			// 长度单位.
	public double lengthValue;

	public string currencyUnit;			// 数量单位.
	public double currencyValue;

	public string speedUnit;			// 速度单位.
	public double speedValue;

	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);

		id = int.Parse (dict["id"] as string);
		lengthUnit = dict["length_unit"] as string;
		lengthValue = double.Parse(dict["length_value"] as string);
		currencyUnit = dict["sc_unit"] as string;
		currencyValue = double.Parse(dict["sc_value"] as string);
		speedUnit = dict["speed_unit"] as string;
		speedValue = double.Parse(dict["speed_value"] as string);
	}
}
