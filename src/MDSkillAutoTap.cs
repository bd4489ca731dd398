/// <summary>
/// Auto-tap skill, locked at level 0; its tap rate rises by valueInc per level past 1, and
/// RepeateTime is the seconds between taps.
/// </summary>
public class MDSkillAutoTap:MDSkillBase
{
	public MDSkillAutoTap()
	{
		level = 0;
	}
	
	public double TapsPerSecond
	{
		get
		{
			if(level<1) //未解锁
			  return model.baseValue;
			return model.baseValue+model.valueInc*(level-1);
		}
	}
	
	public double RepeateTime
	{
		get{
		   return 1.0/TapsPerSecond;
		}		
	}
	
	
	
	public override void ResetData ()
	{
		base.ResetData ();
        level=0;
	}	
}
