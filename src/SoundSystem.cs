/*
 * Starts and stops sound effect controllers in response to skill and engine notifications from the
 * notification center. Listeners are added in OnAwake and removed in OnDestroy. Speed-boost sounds
 * play only for skills whose group has bit 0 set; tap, time-shift and engine-upgrade sounds play
 * on every notification.
 */
using BrideRia;
using UnityEngine;

public class SoundSystem : BrideRia.MonoBehaviour
{
    public EfxController efxSkillSpeedBoost;
    public EfxController efxSkillTap;
    public EfxController efxSkillTimeShift;
    public EfxController efxEngineUpgradeBoost ;

    public override void OnAwake()
    {
        base.OnAwake();

        // Begin and finish of speed boost are both tracked, so that effect can loop until it is
        // stopped.
        NotificationCenter.AddEventListener(GOSkillSpeedBoost.Notify_BeginSpeedBoost, this, OnNotifySkillSpeedBoostBegin);
        NotificationCenter.AddEventListener(GOSkillSpeedBoost.Notify_FinishSpeedBoost, this, OnNotifySkillSpeedBoostFinish);

        NotificationCenter.AddEventListener(GOSkillTap.NOTIFY_SKILLTAP, this, OnNotifySkillTapBegin);
        NotificationCenter.AddEventListener(GOSkillTimeShift.Notify_SkillTimeShiftBegin, this, OnNotifySkillTimeShiftBegin);

        NotificationCenter.AddEventListener(MDEngine.Notify_EngineUpgradeBoost, this, OnNotifyEngineUpgradeBoost);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(GOSkillSpeedBoost.Notify_BeginSpeedBoost, this);
        NotificationCenter.RemoveEventListener(GOSkillSpeedBoost.Notify_FinishSpeedBoost, this);

        NotificationCenter.RemoveEventListener(GOSkillTap.NOTIFY_SKILLTAP, this);
        NotificationCenter.RemoveEventListener(GOSkillTimeShift.Notify_SkillTimeShiftBegin, this);

        NotificationCenter.RemoveEventListener(MDEngine.Notify_EngineUpgradeBoost, this);
    }

    public void OnNotifySkillSpeedBoostBegin(object obj)
    {
        GOSkillSpeedBoost skill = obj as GOSkillSpeedBoost;
        // The notification object is cast to the skill. Bit 0 of skillGroup selects it, so group 3
        // plays the sound and group 2 does not.
        if((skill.sdSkill.skillGroup & 1) != 0)
            efxSkillSpeedBoost.Play();
    }

    public void OnNotifySkillSpeedBoostFinish(object obj)
    {
        GOSkillSpeedBoost skill = obj as GOSkillSpeedBoost;
        // Uses the same bit-0 test as the begin handler, so only boosts that started the sound
        // stop it.
        if((skill.sdSkill.skillGroup & 1) != 0)
            efxSkillSpeedBoost.Stop();
    }

    public void OnNotifySkillTapBegin(object obj)
    {
        efxSkillTap.Play();
    }

    public void OnNotifySkillTimeShiftBegin(object obj)
    {
        efxSkillTimeShift.Play();
    }

    public void OnNotifyEngineUpgradeBoost(object obj)
    {
        efxEngineUpgradeBoost.Play();
    }
}
