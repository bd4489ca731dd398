/// <summary>
/// Skill with no values of its own, held at level 1 on construction and on every reset.
/// </summary>
public class MDSkillHC2SC:MDSkillBase
{
	public MDSkillHC2SC()
	{
		level = 1;
	}
	public override void ResetData ()
	{
        base.ResetData();
		level = 1;
	}
}
