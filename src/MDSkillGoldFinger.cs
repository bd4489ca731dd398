/// <summary>
/// 金手指，所有金币获取有加成
/// </summary>
public class MDSkillGoldFinger:MDSkillBase
{
    public MDSkillGoldFinger()
    {
        level = 0;
    }

    public double GoldMultiplier
    {
		get
		{
			if(level<1)
              return 1;
			// Once unlocked, the bonus is the flat baseValue at any level; while locked it returns
			// 1, which leaves gold unchanged.
			return model.baseValue;
		}
    }

    public override void ResetData()
    {
        base.ResetData();
    }

	
    public override bool Upgrade()
    {
        // This does not call the base Upgrade; it only sets level 1.
        level = 1;
        return true;
    }
}
