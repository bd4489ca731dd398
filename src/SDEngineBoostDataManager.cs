/*
 * Looks up engine boost rows by level. Every search runs over the loaded objects list in load
 * order.
 */
using System.Collections.Generic;

/// <summary>
/// 引擎倍增抽象类.
/// </summary>
public class SDEngineBoostDataManager : CSVDataManager<SDEngineBoost>
{
	/// <summary>
	/// Returns the first row in load order whose level is above lv, or null if there is none. This
	/// is the next boost only when the rows are sorted by level.
	/// </summary>
	public SDEngineBoost	NextBoostByLevel(int lv)
	{
		return objects.Find(delegate(SDEngineBoost obj)
		                    {return obj.level > lv;} );
	}

	/// <summary>
	/// Treats boost ids as consecutive, so the previous boost is the row whose id is one less than
	/// the current one.
	/// </summary>
	public SDEngineBoost	LastBoostByBoost(SDEngineBoost cur)
	{
		return GetObjectByID(cur.id-1);
	}

	public List<SDEngineBoost> 	GetBoostsByLevel(int lv)
	{
		return objects.FindAll(delegate(SDEngineBoost obj)
		                       {return obj.level <= lv;} );
	}

	/// <summary>
	/// Keeps rows with startLv &lt; level &lt;= endLv. For example, startLv 10 and endLv 25 keep
	/// the rows at levels 11 to 25.
	/// </summary>
	public List<SDEngineBoost> 	GetBoostsBetweenLevel(int startLv, int endLv)
	{
		return objects.FindAll(delegate(SDEngineBoost obj)
		                       {return obj.level > startLv && obj.level <= endLv;} );
	}
}
