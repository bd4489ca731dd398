/*
 * Skill that clears the cooldowns in goSkillRunner when cast, priced by how much cooldown time
 * remains.
 */
using UnityEngine;
using BrideRia;

public class GOSkillClearCD : GOSkill
{
    public const string SkillKey = "SK_CLEARCD";

    public override void BeginSkill()
    {
        base.BeginSkill();
        Escape.Game.goSkillRunner.ClearCD();
    }

    public override void FinishSkill()
    {
        base.FinishSkill();
    }

    public override double Cost()
    {
        if (Escape.Game.goSkillRunner.CalcRemaindCD() <= 0)
        {
            return 0;
        }

        // For example, 150 s of cooldown left with baseCost 4 gives 2.5 minutes, so the cost is
        // 10. Any positive remainder that rounds down to 0 costs 1.
        double minutes = Escape.Game.goSkillRunner.CalcRemaindCD() / 60;
        int cost = (int)(mdSkill.model.baseCost * minutes);
        return cost <= 0 ? 1 : cost;
    }
}
