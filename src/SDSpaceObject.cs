/*
 * Holds one spawnable space object row: its class key, an offset, a spawn interval and duration in
 * seconds, and an SC value. All columns are required.
 */
using System.Collections;

public class SDSpaceObject : CSVDataObject
{
	/// <summary>
	/// Stored exactly as written. The manager compares it with an upper-cased name, so only
	/// upper-case values can be found.
	/// </summary>
	public string	objClass;			// 类型: forward爆炸, back补给
	public double offset;				// 补给所需要累计的sc, asteroids单位: m
	public float interval;				// 生成间隔, sec
	public float duration;				// 生成持续, sec
	public double value;				// sc的值

	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);

		id = int.Parse (dict["id"] as string);
		objClass = dict["class"] as string;
		offset = double.Parse (dict["offset"] as string);
		interval = float.Parse (dict["interval"] as string);
		duration = float.Parse (dict["duration"] as string);
		value = double.Parse (dict["value"] as string);
	}
}
