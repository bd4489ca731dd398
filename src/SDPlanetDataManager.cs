/*
 * Picks planets for distance targets. Several planet rows can share one target id as their
 * distanceID, and one of them is chosen at random.
 */
using System.Collections.Generic;

/// <summary>
/// 星球数据管理.
/// </summary>
public class SDPlanetDataManager : CSVDataManager<SDPlanet>
{
	public SDPlanet GetPlanetByTarget(SDTarget target)
	{
		List<SDPlanet>  list   = objects.FindAll(delegate(SDPlanet obj)
	                                          {return obj.distanceID == target.id;} );
		MTRandom        mtRand = new MTRandom();

		// A new MTRandom is made on each call. The upper bound passed is Count-1, the last valid
		// index.
		int             index  = mtRand.Range(0, list.Count-1);
		return list[index];
	}

	/// <summary>
	/// The current planet is chosen at random, so repeated calls for the same target can return
	/// different lists. The result holds every live planet whose id is at or below that planet's
	/// id.
	/// </summary>
	public List<SDPlanet> GetCanLivePlanetsBeforeTarget(SDTarget target)
	{
		SDPlanet curPlanet = GetPlanetByTarget(target);
		List<SDPlanet> list = objects.FindAll(delegate(SDPlanet obj)
		                                          {return obj.id <= curPlanet.id && obj.live > 0;} );
		return list;
	}

	public SDPlanet FirstCanLivePlanet()
	{
		return objects.Find(delegate(SDPlanet obj) {return obj.live > 0;});
	}
}
