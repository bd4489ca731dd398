/// <summary>
/// Skill with no values of its own, held at level 1 on construction and reset.
/// </summary>
public class MDSkillClearCD:MDSkillBase//发技能
{
	public MDSkillClearCD()
	{
        level = 1;
	}
	
	public override void ResetData ()
	{
		base.ResetData ();
        level = 1;
	}	
}
