/*
 * Base tap skill that computes the value of one tap from its level. The value grows linearly below
 * Global.TAP_LEVEL_THRESHOLD and geometrically from it on, and is then scaled by two modifier
 * chains and the return-to-Earth multiplier kept by Statistic. Unlike the other skills, it allows
 * multi-level upgrades.
 */
using System;

/// <summary>
/// 基础点击伤害/速度技能
/// </summary>
public class MDSkillTap:MDSkillBase
{
	/// <summary>
	/// Seeded with 1.0; boost values combine by multiplying.
	/// </summary>
	public BrideRia.Modifiable<double> modifySkillBoost = new BrideRia.Modifiable<double>(1.0,(a,b)=>a*b);
    /// <summary>
    /// Seeded with 1.0; each research value b applies as a × (1 + b).
    /// </summary>
    public BrideRia.Modifiable<double> modifyResearch = new BrideRia.Modifiable<double>(1.0,(a,b)=>a*(1+b));

    public MDSkillTap()
    {
        level = 1;
		canMultiUpgrade = true;
    }

    /// <summary>
    /// 点一次+1
    /// </summary>
    public double SpeedPerTap
    {
		get
		{
            double at = 0;
            if (level < Global.TAP_LEVEL_THRESHOLD)//当前若低于阈值，直接使用传统算法
            {
                at = model.baseValue + model.valueInc * (level - 1);
            }else
            {//超过阈值
                // This is continuous at the threshold: with base 1, inc 1, threshold 100 and
                // multiplier 1.1, level 100 gives 100 and level 102 gives 100 × 1.21 = 121.
                at = (model.baseValue+model.valueInc*(Global.TAP_LEVEL_THRESHOLD-1))*Math.Pow(Global.TAP_VALUE_MULTIPLIER,(level-Global.TAP_LEVEL_THRESHOLD));
            }

            // Every factor applies whichever branch above was taken.
            at = at * modifySkillBoost.ModifiedValue*Escape.Game.statistic.MultiplierReturnEarth * modifyResearch.ModifiedValue; //增幅照常工作
            return at;
		}
    }

    public override void ResetData()
    {
        base.ResetData();
        level = 1;
		canMultiUpgrade = true;
    }

}
