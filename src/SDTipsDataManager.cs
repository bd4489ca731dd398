/*
 * Returns the text of a random tip, using a new MTRandom over indices 0 to Count-1.
 */
using System;
using BrideRia;

public class SDTipsDataManager : CSVDataManager<SDTips>
{
	public string	RandomOneTips()
	{
		int		index	= new MTRandom().Range(0, objects.Count - 1);
		return objects[index].Tips;
	}
}
