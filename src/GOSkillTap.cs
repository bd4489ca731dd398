/*
 * Performs one tap: starts a ship tap at the modified SpeedPerTap, posts NOTIFY_SKILLTAP, and
 * finishes itself after Duration seconds.
 */
using UnityEngine;

public class GOSkillTap : GOSkill
{
    public const string NOTIFY_SKILLTAP = "Notify_SkillTap";
    public const string SkillKey = "SK_TAP";
    public override string Desc
    {
        get
        {
            return string.Format(base.Desc, Util.FormatDistance(((MDSkillTap)mdSkill).SpeedPerTap));
        }
    }

    public double SpeedPerTap
    {
        get
        {
            return ((MDSkillTap)mdSkill).SpeedPerTap * modifierValueAlien.ModifiedValue * modifierValueReserch.ModifiedValue;
        }
    }

    public override void BeginSkill()
    {
        base.BeginSkill();
        Escape.Game.ship.StartOneTapWithSpeed(SpeedPerTap);
        NotificationCenter.PostEvent(NOTIFY_SKILLTAP, this);
        // Invoke finds FinishSkill by its name string, so renaming that method would stop the tap
        // from ever ending.
        Invoke("FinishSkill", Duration);
    }

    public override void FinishSkill()
    {
        base.FinishSkill();
        Escape.Game.ship.FinishOneTap();
    }
}
