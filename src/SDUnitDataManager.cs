/*
 * Chooses the unit row used to display a number of the given kind.
 */
using System;

public class SDUnitDataManager : CSVDataManager<SDUnit>
{
	public SDUnit GetUnit(SDUnit.Type type, double value)
	{
		SDUnit      obj		= null;
		switch(type)
		{
			case SDUnit.Type.Length :
				// FindLast returns the last row whose threshold is at or below value. With
				// thresholds 1, 1000 and 1000000 in that order, a value of 2500 picks the 1000
				// row.
				obj	= objects.FindLast(delegate(SDUnit unit){return unit.lengthValue <= value;}); 
				break;
			case SDUnit.Type.Currency :
				obj	= objects.FindLast(delegate(SDUnit unit){return unit.currencyValue <= value;}); 
				break;
			case SDUnit.Type.Speed :
				obj	= objects.FindLast(delegate(SDUnit unit){return unit.speedValue <= value;}); 
				break;
			default :
				obj	= objects.FindLast(delegate(SDUnit unit){return true;}); 
				break;
		}
		// Values below every threshold fall back to the first row.
		if(obj == null)
			obj = objects[0];
		return  obj;
	}
}
