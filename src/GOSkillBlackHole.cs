/*
 * Black hole skill: while casting, it sets BoostValue under the skill key on the ship's skill
 * modifier and on the tap skill's boost, and finishing removes both. Begin and finish
 * notifications are posted alongside. _mdSkillTap is set only in SetupRelatedObjects, which must
 * run first.
 */
using UnityEngine;
using BrideRia;

public class GOSkillBlackHole : GOSkill
{
    public const string Notify_SkillBlackHoleBegin = "Notify_SkillBlackHoleBegin";
    public const string Notify_SkillBlackHoleFinish = "Notify_SkillBlackHoleFinish";
    public const string SkillKey = "SK_BLACKHOLE";

    MDSkillTap _mdSkillTap;

    public double BoostValue
    {
        get
        {
            // The model's baseValue, multiplied by the alien and research modifiers.
            return mdSkill.model.baseValue * modifierValueAlien.ModifiedValue * modifierValueReserch.ModifiedValue;
        }
    }

    public override void OnAwake()
    {
        base.OnAwake();
    }

    public override void BeginSkill()
    {
        base.BeginSkill();
        Escape.Game.ship.SetSkillModifier(sdSkill.key, BoostValue);
        _mdSkillTap.modifySkillBoost.SetModifier(sdSkill.key, BoostValue);
        NotificationCenter.PostEvent(Notify_SkillBlackHoleBegin, this);
    }

    /// <summary>
    /// Empty, so the base never switches to Pausing, the timer keeps running and the boost stays
    /// applied.
    /// </summary>
    public override void PauseSkill()
    {
    }

    public override void ResumeSkill()
    {
    }

    public override void FinishSkill()
    {
        base.FinishSkill();
        Escape.Game.ship.RemoveSkillModifier(sdSkill.key);
        _mdSkillTap.modifySkillBoost.RemoveModifier(sdSkill.key);
        NotificationCenter.PostEvent(Notify_SkillBlackHoleFinish, this);
    }

    public override void SetupRelatedObjects()
    {
        base.SetupRelatedObjects();
        _mdSkillTap = Escape.Game.skillSys.SkillTap();
    }
}
