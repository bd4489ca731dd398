/*
 * Gold storm skill that sets Rate as the ship's SC multiplier under its key while casting. It
 * posts begin and finish notifications, which GOSkillEffect uses to start and stop its spawns.
 * Pausing removes the multiplier and resuming reapplies it, so the bonus and the visuals follow
 * the cast state.
 */
using UnityEngine;
using BrideRia;

public class GOSkillGoldStorm : GOSkill
{
    public const string Notify_SkillGoldStormBegin = "Notify_SkillGoldStormBegin";
    public const string Notify_SkillGoldStormFinish = "Notify_SkillGoldStormFinish";

    public override string Desc
    {
        get
        {
            // Formatted with the modified Rate and Duration.
            return string.Format(base.Desc, Rate, Duration);
        }
    }

    public double Rate
    {
        get
        {
            return ((MDSkillGoldStorm)mdSkill).Rate * modifierValueAlien.ModifiedValue * modifierValueReserch.ModifiedValue;
        }
    }

    public override void BeginSkill()
    {
        // The base runs first, so the state and times are set before the multiplier and
        // notification.
        base.BeginSkill();     
        AddModifer();  
    }

    public override void FinishSkill()
    {
        base.FinishSkill();      
        Removemodifer();
    }

    public override void PauseSkill()
    {
        base.PauseSkill();
        Removemodifer();
    }

    public override void ResumeSkill()
    {
        base.ResumeSkill();         
        AddModifer();
    }

    void AddModifer()
    {
        Escape.Game.ship.modifySCMultiplier.SetModifier(sdSkill.key, Rate);
        NotificationCenter.PostEvent(Notify_SkillGoldStormBegin, this);
    }

    void Removemodifer()
    {
        Escape.Game.ship.modifySCMultiplier.RemoveModifier(sdSkill.key);
        NotificationCenter.PostEvent(Notify_SkillGoldStormFinish, this);
    }
}
