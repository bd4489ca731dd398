/// <summary>
/// Tap boost skill locked at level 0; BoostRate grows by valueInc per level past 1, and while
/// locked it reports baseValue.
/// </summary>
public class MDSkillTapBoost:MDSkillBase//发技能
{
	public MDSkillTapBoost()
	{
		level = 0;
	}
	
	public double BoostRate //倍率
    {
		get
		{
			if(level<1) //未解锁
			  return model.baseValue;
			return model.baseValue+model.valueInc*(level-1);
		}
    }

    public override void ResetData ()
    {
        base.ResetData ();
        level=0;
    }	
}
