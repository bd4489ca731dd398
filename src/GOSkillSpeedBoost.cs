/*
 * While the skill is active, puts a speed modifier on the ship under the skill's key and posts
 * begin and finish notifications. Pausing removes the modifier and resuming re-adds it, so a
 * paused boost has no effect on the ship.
 */
using UnityEngine;

public class GOSkillSpeedBoost : GOSkill
{
    public const string Notify_BeginSpeedBoost = "Notify_BeginSpeedBoost";
    public const string Notify_FinishSpeedBoost = "Notify_FinishSpeedBoost";

    public override string Desc
    {
        get {
            return string.Format(base.Desc, Boost, Duration);
        }
    }

    /// <summary>
    /// The base rate times the alien and research modifier values, for example 2 × 1.5 × 1 gives 3.
    /// It is recomputed each time it is applied.
    /// </summary>
    private double Boost
    {
        get {
            return ((MDSkillSpeedBoost)mdSkill).BoostRate* modifierValueAlien.ModifiedValue* modifierValueReserch.ModifiedValue;
        }
    }

    public override void BeginSkill()
    {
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
        Escape.Game.ship.SetSkillModifier(sdSkill.key, Boost);
        NotificationCenter.PostEvent(Notify_BeginSpeedBoost, this);
    }

    void Removemodifer()
    {
        Escape.Game.ship.RemoveSkillModifier(sdSkill.key);
        NotificationCenter.PostEvent(Notify_FinishSpeedBoost, this);
    }
}
