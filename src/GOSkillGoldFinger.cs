/*
 * Gold finger skill that sets the ship's SC multiplier while it is in use, tracked by _using
 * rather than by the base timer. Its BeginSkill and FinishSkill skip the base methods, so state,
 * timings and the usage log stay untouched. The skill needs model level above 0, and the app going
 * to the background ends it.
 */
using UnityEngine;
using BrideRia;

public class GOSkillGoldFinger : GOSkill
{
    public const string Notify_SkillGoldFingerBegin = "Notify_SkillGoldFingerBegin";
    public const string Notify_SkillGoldFingerFinish = "Notify_SkillGoldFingerFinish";
    public const string SkillKey = "SK_GOLDFINGER";

    bool _using;

    public double GoldMultiplier
    {
        get
        {
            return ((MDSkillGoldFinger)mdSkill).GoldMultiplier;
        }
    }

    public bool CanUsed
    {
        get
        {
            return mdSkill.level > 0;
        }
    }

    public bool Using
    {
        get
        {
            return _using;
        }
    }

    public override void BeginSkill()
    {
        // At level 0 nothing is applied and no notification is posted.
        if (!CanUsed)
        {
            return;
        }

        _using = true;
        Escape.Game.ship.modifySCMultiplier.SetModifier(sdSkill.key, GoldMultiplier);
        NotificationCenter.PostEvent(Notify_SkillGoldFingerBegin, this);
    }

    public override void FinishSkill()
    {
        // Clears the flag and removes the multiplier even if the skill was never begun.
        _using = false;
        Escape.Game.ship.modifySCMultiplier.RemoveModifier(sdSkill.key);             
        NotificationCenter.PostEvent(Notify_SkillGoldFingerFinish, this);
    }

    public override void PauseSkill()
    {
    }

    public override void ResumeSkill()
    {
    }

    public override void SetupRelatedObjects()
    {
        base.SetupRelatedObjects();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused == true && Using == true)
        {
            // Ends the skill when the app is paused, so the multiplier and notification state are
            // reset.
            FinishSkill();
        }
    }
}
