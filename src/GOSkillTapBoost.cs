/*
 * Boosts tapping by setting a modifier, keyed by this skill's key, on the tap skill model's
 * modifySkillBoost while the skill is active, and removing it on finish. Begin and finish are each
 * announced by a notification.
 */
using UnityEngine;

public class GOSkillTapBoost : GOSkill
{
    public const string Notify_SkillTapBoostBegin = "Notify_SkillTapBoostBegin";
    public const string Notify_SkillTapBoostFinish = "Notify_SkillTapBoostFinish";
    private MDSkillTap _mdSkillTap;

    public override string Desc
    {
        get
        {
            return string.Format(base.Desc, Boost, Duration);
        }
    }

    private double Boost
    {
        get
        {
            // For example, a rate of 0.5 with modifier values 2 and 1 gives 1.
            return ((MDSkillTapBoost)mdSkill).BoostRate * modifierValueAlien.ModifiedValue * modifierValueReserch.ModifiedValue;
        }
    }

    public override void BeginSkill()
    {
        base.BeginSkill();
        AddModifier();
        NotificationCenter.PostEvent(Notify_SkillTapBoostBegin, this);

    }

    public override void FinishSkill()
    {
        base.FinishSkill();
        RemoveModifier();
        NotificationCenter.PostEvent(Notify_SkillTapBoostFinish, this);
    }

    /// <summary>
    /// _mdSkillTap is assigned only here, so SetupRelatedObjects (called from
    /// GOSkillRunner.SetupRelationship) must run before BeginSkill or FinishSkill.
    /// </summary>
    public override void SetupRelatedObjects()
    {
        _mdSkillTap = Escape.Game.skillSys.SkillTap();
        base.SetupRelatedObjects();
    }

    private void AddModifier()
    {
        _mdSkillTap.modifySkillBoost.SetModifier(sdSkill.key, Boost);
    }

    private void RemoveModifier()
    {
        _mdSkillTap.modifySkillBoost.RemoveModifier(sdSkill.key);
    }
}
