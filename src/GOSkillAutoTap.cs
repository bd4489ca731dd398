/*
 * Auto-tap skill: while casting, it calls the tap skill's BeginSkill on a repeating timer at
 * TapsPerSecond and posts a notification on each tap. Pausing or finishing cancels the timer.
 * SetupRelatedObjects must run before casting so that _tapSkill is set.
 */
using UnityEngine;
using BrideRia;

public class GOSkillAutoTap : GOSkill
{
    public const string Notify_SKillAutoTapOnce = "Notify_SKillAutoTapOnce";

    GOSkillTap _tapSkill;

    public override string Desc
    {
        get
        {
            // The description uses the model's rate without any modifiers.
            return string.Format(base.Desc,
                ((MDSkillAutoTap)mdSkill).TapsPerSecond);
        }
    }

    public double TapsPerSecond
    {
        get
        {
            return ((MDSkillAutoTap)mdSkill).TapsPerSecond * modifierValueAlien.ModifiedValue * modifierValueReserch.ModifiedValue;
        }
    }

    public double RepeateTime
    {
        get
        {
            // For example, 4 taps per second gives a 0.25 s interval. The interval is read only at
            // begin and resume, so modifier changes during a cast take effect on the next resume
            // or cast.
            return 1.0 / TapsPerSecond;
        }
    }

    public override void OnAwake()
    {
        base.OnAwake();
    }

    public override void BeginSkill()
    {
        float repeateTime = (float)RepeateTime;
        InvokeRepeating("doTap", 0.01f, repeateTime);
        base.BeginSkill();
    }

    public override void FinishSkill()
    {
        // CancelInvoke with no arguments stops every pending Invoke on this component.
        CancelInvoke();
        base.FinishSkill();
    }

    public override void PauseSkill()
    {
        CancelInvoke();
        base.PauseSkill();
    }

    public override void ResumeSkill()
    {
        float repeateTime = (float)RepeateTime;
        InvokeRepeating("doTap", 0.01f, repeateTime);
        base.ResumeSkill();
    }

    public override void SetupRelatedObjects()
    {
        base.SetupRelatedObjects();
        _tapSkill = Escape.Game.goSkillRunner.SkillTap();
    }

    void doTap()
    {
        // Tap-skill casts skip the usage log, so these repeated calls log nothing.
        _tapSkill.BeginSkill();
        NotificationCenter.PostEvent(Notify_SKillAutoTapOnce, this);
    }
}
