/*
 * Finds the first space object whose class equals the given name in upper case. For example,
 * "forward" matches the class FORWARD.
 */
using System;

public class SDSpaceObjectDataManager : CSVDataManager<SDSpaceObject>
{
	public SDSpaceObject GetSpaceObjectByClass(string strClass)
	{
		SDSpaceObject	item	= objects.Find(delegate(SDSpaceObject obj){
			return obj.objClass.Equals(strClass.ToUpper());
		});
		return item;
	}
}
