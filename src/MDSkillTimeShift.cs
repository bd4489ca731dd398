/// <summary>
/// 时光倒流技能
/// </summary>
public class MDSkillTimeShift : MDSkillBase
{
	/// <summary>
	/// 回溯秒数
	/// </summary>
	public double ShiftTime
	{
		get
		{
			if (level < 1) //未解锁
				return model.baseValue;
			// The seconds grow by valueInc per level past 1: base 10, inc 2 and level 3 give 14.
			return model.baseValue + model.valueInc * (level - 1);
		}
	}
	
	public MDSkillTimeShift ()
	{
		level = 0;
	}
	public override void ResetData ()
	{
		base.ResetData ();
		level = 0;
	}
}
