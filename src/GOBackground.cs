/*
 * Drives the scrolling background's animators and particle systems from game notifications.
 * Playback speed is the product of a base factor (1 while moving, 0 while paused at a planet) and
 * a multiplier held by named skill modifiers. SpeedModifyChanged pushes that product to every
 * listed animator and particle system and decides which of the two speed-line effects run.
 * Listeners are added in OnAwake and removed under the same event names in OnDestroy. On launch,
 * every particle stops, the animators play "Launch", and the particles restart after a fixed
 * delay.
 */
using UnityEngine;
using System.Collections.Generic;
using BrideRia;

public class GOBackground : BrideRia.MonoBehaviour
{
    public ParticleSystem psSpeedLineNormal;
    public ParticleSystem psSpeedLineHigh;

    public List<Animator> listAnimator = new List<Animator>();
    public List<ParticleSystem> listParticle = new List<ParticleSystem>();

    /// <summary>
    /// Base speed factor: 1 while travelling, 0 while paused. Only PauseAni and ResumeAni set it.
    /// </summary>
    int _normalSpeed = 1;
    /// <summary>
    /// The multiplier read as ModifiedValue below. It starts at 1 with the combiner a * b, and the
    /// skill handlers set factors of 4 and 30 under the keys "SpeedBoost" and "TimeShift".
    /// </summary>
    Modifiable<int> _modifySpeed = new Modifiable<int>(1, (int a, int b) => { return a * b; });

    public override void OnAwake()
    {
        base.OnAwake();

        NotificationCenter.AddEventListener(GOShipLaunch.Notify_ShipLaunchBGStartOut, this, OnNotifyShipLaunchBGStartOut);
        NotificationCenter.AddEventListener(Ship.Notify_ShipEnterPlanet, this, OnNotifyShipEnterPlanet);
        NotificationCenter.AddEventListener(Ship.Notify_ShipLeavePlanet, this, OnNotifyShipLeavePlanet);
		NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniAutoPassMiddle, this, OnNotifyPlanetAniAutoPassMiddle);

        NotificationCenter.AddEventListener(GOSkillSpeedBoost.Notify_BeginSpeedBoost, this, OnNotifySkillSpeedBoostBegin);
        NotificationCenter.AddEventListener(GOSkillSpeedBoost.Notify_FinishSpeedBoost, this, OnNotifySkillSpeedBoostFinish);
        NotificationCenter.AddEventListener(GOSkillTimeShift.Notify_SkillTimeShiftBegin, this, OnNotifySkillTimeShiftBegin);
        NotificationCenter.AddEventListener(GOSkillTimeShift.Notify_SkillTimeShiftFinish, this, OnNotifySkillTimeShiftFinish);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(GOShipLaunch.Notify_ShipLaunchBGStartOut, this);
        NotificationCenter.RemoveEventListener(Ship.Notify_ShipEnterPlanet, this);
        NotificationCenter.RemoveEventListener(Ship.Notify_ShipLeavePlanet, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniAutoPassMiddle, this);

        NotificationCenter.RemoveEventListener(GOSkillSpeedBoost.Notify_BeginSpeedBoost, this);
        NotificationCenter.RemoveEventListener(GOSkillSpeedBoost.Notify_FinishSpeedBoost, this);
        NotificationCenter.RemoveEventListener(GOSkillTimeShift.Notify_SkillTimeShiftBegin, this);
        NotificationCenter.RemoveEventListener(GOSkillTimeShift.Notify_SkillTimeShiftFinish, this);
    }

    public override void OnStart()
    {
        base.OnStart();
        // When the scene starts while the ship is already looping, the background must start
        // frozen rather than scrolling.
        if (Escape.Game.ship.status == Ship.State.Looping)
        {
            PauseAni();
        }
    }

    /// <summary>
    /// Every animator speed and particle simulation speed becomes base * multiplier. For example,
    /// moving with only the boost set gives 1 * 4 = 4. While paused the base is 0, so everything
    /// freezes whatever modifiers are active.
    /// </summary>
    public void SpeedModifyChanged()
    {   
        foreach (var anim in listAnimator)
        {
            anim.speed = _normalSpeed * _modifySpeed.ModifiedValue;
        }

        foreach (var ps in listParticle)
        {
            // main is a struct view whose setters write through to the particle system, so
            // assigning on this local copy takes effect.
            var main = ps.main;
            main.simulationSpeed = _normalSpeed * _modifySpeed.ModifiedValue;
        }

        // Speed lines show only while moving; a paused background stops both of them.
        if (_normalSpeed == 1)
        {
            // The normal line may have been stopped by a pause or by StopAllParticle, so it is
            // restarted here.
            if (psSpeedLineNormal.isStopped) { psSpeedLineNormal.Play(); }
            var main = psSpeedLineNormal.main;
            main.simulationSpeed = _normalSpeed * _modifySpeed.ModifiedValue;
            // High-speed lines run only while the multiplier is above 1, and stop once it is back
            // to exactly 1.
            if (_modifySpeed.ModifiedValue > 1)
            {
                if (!psSpeedLineHigh.isPlaying) { psSpeedLineHigh.Play(); }
                var mainHigh = psSpeedLineHigh.main;
                mainHigh.simulationSpeed = _normalSpeed * _modifySpeed.ModifiedValue;
            }
            else if (_modifySpeed.ModifiedValue == 1 && psSpeedLineHigh.isPlaying)
            {
                psSpeedLineHigh.Stop();
            }
        }
        else
        {
            psSpeedLineNormal.Stop();
            psSpeedLineHigh.Stop();
        }
    }

    public void PauseAni()
    {
        // Skill modifiers stay stored while paused, so ResumeAni reapplies them along with the
        // base of 1.
        _normalSpeed = 0;

        SpeedModifyChanged();
    }

    public void ResumeAni()
    {
        _normalSpeed = 1;

        SpeedModifyChanged();
    }

    /// <summary>
    /// Each animator plays "Launch" while the particles stop at once. They restart 2.3 seconds
    /// later.
    /// </summary>
    public void AniAfterShipLaunch()
    {
        foreach (var anim in listAnimator)
        {
            anim.Play("Launch");
        }
        StopAllParticle();
        // Invoke looks the method up by its string name, so renaming PlayAllParticle would break
        // this call without any compile error.
        Invoke("PlayAllParticle", 2.3f);
    }

    void PlayAllParticle()
    {
        foreach (var particle in listParticle)
        {
            particle.Play();
        }
        // Only the normal speed line restarts here. psSpeedLineHigh is left for SpeedModifyChanged
        // to start when the multiplier exceeds 1.
        psSpeedLineNormal.Play();
    }

    void StopAllParticle()
    {
        foreach (var particle in listParticle)
        {
            particle.Stop();
        }
        psSpeedLineNormal.Stop();
        psSpeedLineHigh.Stop();
    }

    public void OnNotifyShipLaunchBGStartOut(object obj)
    {
        AniAfterShipLaunch();
    }

    public void OnNotifyShipEnterPlanet(object obj)
    {
        PauseAni();
    }

    public void OnNotifyShipLeavePlanet(object obj)
    {
        ResumeAni();
    }

    public void OnNotifyPlanetAniAutoPassMiddle(object obj)
    {
        // The middle of an auto-pass resumes the background exactly as leaving a planet does.
        OnNotifyShipLeavePlanet(obj);
    }

    public void OnNotifySkillSpeedBoostBegin(object obj)
    {
        GOSkillSpeedBoost go = obj as GOSkillSpeedBoost;
        int group = go.sdSkill.skillGroup;
        // Only skills whose group has bit 1 set change the background speed. A group of 2, for
        // example, is ignored here and in the finish handler.
        if ((group & 1) != 0)
        {
            _modifySpeed.SetModifier("SpeedBoost", 4);
            SpeedModifyChanged();
        }
    }

    public void OnNotifySkillSpeedBoostFinish(object obj)
    {
        GOSkillSpeedBoost go = obj as GOSkillSpeedBoost;
        int group = go.sdSkill.skillGroup;
        if ((group & 1) != 0)
        {
            // The key must match the one set in OnNotifySkillSpeedBoostBegin, or the factor of 4
            // would remain.
            _modifySpeed.RemoveModifier("SpeedBoost");
            SpeedModifyChanged();
        }
    }

    public void OnNotifySkillTimeShiftBegin(object obj)
    {
        GOSkillTimeShift go = obj as GOSkillTimeShift;

        // The factor is stored at once, but the visuals pick it up 0.2 s later. The delayed call
        // reads whatever modifiers exist when it runs, so a finish arriving first leaves the speed
        // unmodified.
        _modifySpeed.SetModifier("TimeShift", 30);
        Invoke("SpeedModifyChanged", 0.2f);
    }

    public void OnNotifySkillTimeShiftFinish(object obj)
    {
        GOSkillTimeShift go = obj as GOSkillTimeShift;

        _modifySpeed.RemoveModifier("TimeShift");
        // Unlike the begin handler, removal is applied immediately.
        SpeedModifyChanged();
    }

}
