/// <summary>
/// 目标数据管理.
/// </summary>
public class SDTargetDataManager : CSVDataManager<SDTarget>
{
	/// <summary>
	/// 获取上一目标.
	/// </summary>
	/// <returns>The last target.</returns>
	/// <param name="current">Curren.</param>
	public SDTarget GetLastTarget(SDTarget current)
	{
		SDTarget	last	= objects.Find(delegate(SDTarget obj)
		                                   {return obj.id == current.id - 1;}	);
		return last;
	}

	/// <summary>
	/// 获取下一目标.
	/// </summary>
	/// <returns>The next target.</returns>
	/// <param name="current">Curren.</param>
	public SDTarget GetNextTarget(SDTarget current)
	{
		SDTarget	next	= objects.Find(delegate(SDTarget obj)
		                               {return obj.id == current.id + 1;}	);
		if(next == null)
		{
			// Past the last row a synthetic endless target is returned, so this never returns
			// null.
			next = new SDTarget(true);
			next.id = current.id + 1;
		}
		return next;
	}

	public SDTarget GetTargetByDistance(double distance)
	{
		SDTarget	target	= objects.Find(delegate(SDTarget obj)
		                                   {return obj.distance >= distance;}	);
		if(target == null)
		{
			// Beyond every row, the endless target carries id 0 and distance 0.
			target = new SDTarget(true);
		}
		return target;	
	}

	/// <summary>
	/// Distances the between last.
	/// </summary>
	/// <returns>The between last.</returns>
	/// <param name="target">Target.</param>
	public	double	DistanceBetweenLast(SDTarget target)
	{
		SDTarget	last	= GetLastTarget(target);
		if (last == null)
		{
			// The first target measures from the start, so its full distance is the gap.
			return target.distance;
		}
		return target.distance - last.distance;
	}
	
	/// <summary>
	/// Distances the between next.
	/// </summary>
	/// <returns>The between next.</returns>
	/// <param name="target">Target.</param>
	public	double	DistanceBetweenNext(SDTarget target)
	{
		SDTarget	next	= GetNextTarget(target);
		// Past the last row the next target is endless, with no distance to measure to.
		if (next == null || next.IsEndless)
		{
			return 0;
		}
		return next.distance - target.distance;
	}

}
