/*
 * Grants the ship income for a shifted amount of time half a second after the skill begins, and
 * posts begin and finish notifications. Pausing and resuming do nothing, so GOSkillRunner's pause
 * has no effect on it.
 */
using UnityEngine;

public class GOSkillTimeShift : GOSkill
{
    public const string Notify_SkillTimeShiftBegin = "Notify_SkillTimeShiftBegin";
    public const string Notify_SkillTimeShiftFinish = "Notify_SkillTimeShiftFinish";

    public override string Desc
    {
        get {
            return string.Format(base.Desc, Time / 60);
        }
    }

    /// <summary>
    /// Inside this class the name Time refers to this property and hides UnityEngine.Time. Desc
    /// shows the value divided by 60, so 1800 becomes 30.
    /// </summary>
    private double Time
    {
        get {
            return ((MDSkillTimeShift)mdSkill).ShiftTime * modifierValueAlien.ModifiedValue* modifierValueReserch.ModifiedValue;
        }
    }

    public override float Duration
    {
        get {
            return mdSkill.Duration;
        }
    }

    public override void BeginSkill()
    {
        base.BeginSkill();
        Invoke("ShipTimeShift", 0.5f);
        NotificationCenter.PostEvent(Notify_SkillTimeShiftBegin, this);
    }

    public override void FinishSkill()
    {
        base.FinishSkill();
        NotificationCenter.PostEvent(Notify_SkillTimeShiftFinish, this);
    }

    public override void PauseSkill()
    {
        // no pause
    }

    public override void ResumeSkill()
    {
    }

    void ShipTimeShift()
    {
        Escape.Game.ship.AddIncomeBySkillTimeShift(Time);
    }
}
