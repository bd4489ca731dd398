/*
 * Controls the ship's visuals: its own animator, the body's fire, and a list of GOEngine objects
 * indexed by engine id 1..N. It turns tap, skill, engine install and upgrade, and planet animation
 * notifications into ship, body and engine animation states. When a planet leave or auto-pass
 * finishes, it advances the game ship to its next target. _animation_state_speed (1 normal, 2
 * high) is written into the "speed" parameter of the active engines and read back when the
 * time-shift animation ends. OnStart assigns each engine its owner and id, which later lookups
 * rely on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BrideRia;
using UnityEngine.UI;

public class GOShip : MonoSingleton<GOShip> {

    public override void OnAwake()
    {
        base.OnAwake();

        NotificationCenter.AddEventListener(GOSkillTap.NOTIFY_SKILLTAP, this, OnGOSkillTapBegin);
        NotificationCenter.AddEventListener(GOSkillSpeedBoost.Notify_BeginSpeedBoost, this, OnNotifySkillSpeedBoostBegin);
        NotificationCenter.AddEventListener(GOSkillSpeedBoost.Notify_FinishSpeedBoost, this, OnNotifySkillSpeedBoostFinish);
        NotificationCenter.AddEventListener(GOSkillTimeShift.Notify_SkillTimeShiftBegin, this, OnNotifySkillTimeShiftBegin);

        NotificationCenter.AddEventListener(MDEngine.MDEngineEventInstall, this, OnMDEngineEventInstall);
        NotificationCenter.AddEventListener(MDEngine.MDEngineEventUpgrade, this, OnMDEngineEventUpgrade);

        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniEnterStart, this, OnNotifyPlanetAniEnterStart);
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniLeaveStart, this, OnNotifyPlanetAniLeaveStart);
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this, OnNotifyPlanetAniLeaveFinish);
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniAutoPassFinish, this, OnNotifyPlanetAniAutoPassFinish);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(GOSkillTap.NOTIFY_SKILLTAP, this);
        NotificationCenter.RemoveEventListener(GOSkillSpeedBoost.Notify_BeginSpeedBoost, this);
        NotificationCenter.RemoveEventListener(GOSkillSpeedBoost.Notify_FinishSpeedBoost, this);
        NotificationCenter.RemoveEventListener(GOSkillTimeShift.Notify_SkillTimeShiftBegin, this);

        NotificationCenter.RemoveEventListener(MDEngine.MDEngineEventInstall, this);
        NotificationCenter.RemoveEventListener(MDEngine.MDEngineEventUpgrade, this);

        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniEnterStart, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniLeaveStart, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniAutoPassFinish, this);
    }

    public override void OnStart()
    {
        base.OnStart();
        // 初始化引擎的显示状态
        speedLabel.SetActive(false);

        // Ids are list position + 1, so engines[0] is id 1. getEngineByID depends on this
        // numbering.
        for (int i = 0; i < engines.Count; ++i)
        {
            engines[i].ship = this;
            engines[i].id = i + 1;
        }

        // Every game engine's object is shown only when its level is above 0. Hidden ones still
        // have Running played.
        foreach (var engine in Escape.Game.ship.engines)
        {
            GOEngine goEngine = getEngineByID(engine.id);
            goEngine.gameObject.SetActive(engine.level > 0);
            goEngine.AnimationRunning();
        }

        if (Escape.Game.ship.status == Ship.State.Looping) /// 处于循环状态
        {
            // A ship that is already looping starts in the post-entry state rather than its
            // default.
            animator.Play(ShipAniName(ShipAniState.AfterEnterPlanet));
        }

    }

    /// <summary>
    /// The shared engine speed state: 1 normal, 2 high. Only AnimationHighSpeed and
    /// AnimationNormalSpeed set it.
    /// </summary>
    private int _animation_state_speed = 1;

    public GameObject speedLabel;
    public GameObject shipPart;
    public GOShipBody shipBody;
    public List<GOEngine> engines = new List<GOEngine>();

    // 根据引擎的ID 获得引擎 GameObject
    public GOEngine getEngineByID(int id)
    {
        // There is no range check: an id of 0 or above engines.Count throws
        // ArgumentOutOfRangeException.
        return engines[id - 1];
    }

    public void AniLaunch(AniShipLaunchState state)
    {
        animator.Play(System.Enum.GetName(typeof(AniShipLaunchState), state));
        // Only StaticSpeed freezes the visuals. Any other launch state resets the ship, body and
        // engines to normal speed.
        if(state == AniShipLaunchState.StaticSpeed)
        {
            AnimationStaticSpeed();
        }
        else
        {
            AnimationNormalSpeed();
        }
    }

    public void AniJump()
    {
        string shipJumpName = ShipAniName(ShipAniState.Jump);
        float t = 0;
        // Layer 3 is checked for a Jump already in progress. If none is playing, t stays 0 and the
        // jump restarts from the beginning.
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(3);
        if (info.IsName(shipJumpName))
        {
            // A repeated tap early in the jump (n < 0.1) sets the jump to 0.1.
            if(info.normalizedTime < 0.1f)
            {
                t = 0.1f;
            }
            else
            {
                // Later progress maps linearly back toward the start: n = 1 gives 0, and n = 0.55
                // gives 0.1 * (-0.45) / -0.9 = 0.05.
                t = 0.1f * (info.normalizedTime - 1f) / -0.9f;
            }
        }
        animator.Play(shipJumpName, -1, t);
        
        this.shipBody.AniTap();
        foreach (GOEngine e in this.engines)
        {
            // Only visible, installed engines get the tap animation.
            if (e.gameObject.activeSelf)
                e.AniTap();
        }
    }

    public void AniSpeedLabel(string speed)
    {
        // The inactive template label is cloned beside itself, so the template stays hidden while
        // each clone shows one speed text.
        GameObject go = Instantiate(this.speedLabel);
        go.transform.SetParent(this.speedLabel.transform.parent);
        Text t = go.GetComponent<Text>();
        t.text = speed;
        go.SetActive(true);
    }

    public void AniTap(string speed)
    {
        AniJump();
        AniSpeedLabel(speed);
    }

    /// <summary>
    /// 改变飞船已经安装完毕的引擎的动画播放速度
    /// </summary>
    /// <param name="state"></param>
    /// <param name="engine"></param>
    private void _UpdateEngineAnimationSpeedState(int state, GOEngine engine = null)
    {
        // A null or destroyed engine means the state applies to every active engine instead of
        // just one.
        if (engine)
        {
            StartCoroutine(ChangeEngineSpeed(engine, state));
        }
        else
        {
            foreach (GOEngine e in this.engines)
            {
                if (e.gameObject.activeSelf)
                {
                    StartCoroutine(ChangeEngineSpeed(e, state));
                }
            }
        }
    }

    IEnumerator ChangeEngineSpeed(GOEngine e, int state)
    {
        // The parameter is set only once the animator is initialized, which matters for an engine
        // activated this same frame in AniEngineInstall.
        yield return new WaitUntil(() => e.animator.isInitialized);
        e.animator.SetInteger("speed", state);
    }

    public void AniEngineInstall(int id)
    {
        GOEngine e = getEngineByID(id);
        // The engine is activated first so that its animator can initialize before the speed
        // coroutine sets the parameter.
        e.gameObject.SetActive(true);

        // A newly installed engine takes on the current speed state, for example 2 during a boost.
        _UpdateEngineAnimationSpeedState(_animation_state_speed, e);
        e.AniInstall();
    }

    // 引擎安装完毕
    public void AniEngineInstallComplete(int id)
    {
        animator.Play(ShipAniName(ShipAniState.EngineInstallComplete), -1, 0);
    }

    // 引擎开始启动：飞船喷流
    public void AniEngineStart(int id)
    {
        animator.Play(ShipAniName(ShipAniState.EngineStart), -1, 0); // 播放飞船动画
    }

    // 引擎小幅度升级
    public void AniEngineSmallUpgrade(int id)
    {
        GOEngine e = getEngineByID(id);
        e.AniSmallUpgrade();   
    }

    // 引擎大幅度升级
    public void AniEngineBigUpgrade(int id)
    {
        GOEngine e = getEngineByID(id);
        e.AniBigUpgrade();
    }

    /// <summary>
    /// 加速至高速状态
    /// </summary>
    public void AnimationHighSpeed()
    {
        animator.Play(ShipAniName(ShipAniState.HighSpeed), -1);
        shipBody.AniHighSpeed();
        // The state is set to 2 before the update so the active engines switch to their high-speed
        // animation.
        _animation_state_speed = 2;
        _UpdateEngineAnimationSpeedState(_animation_state_speed);
    }

    public void AnimationNormalSpeed()
    {
        Debug.LogFormat("--------------- speedState: {0}", _animation_state_speed);
        animator.Play(ShipAniName(ShipAniState.Running), -1);
        shipBody.AniNormal();
        _animation_state_speed = 1;
        _UpdateEngineAnimationSpeedState(_animation_state_speed);
    }

    /// <summary>
    /// The static state changes neither _animation_state_speed nor the engine speed parameters.
    /// </summary>
    public void AnimationStaticSpeed()
    {
        animator.Play(ShipAniName(ShipAniState.Static), -1);
        shipBody.AniStatic();
    }

    public void AnimationSkillTimeShift()
    {
        animator.Play(ShipAniName(ShipAniState.TimeShift), -1);
    }

    /// <summary>
    /// 处理点击的事件
    /// </summary>
    /// <param name="o"></param>
    public void OnGOSkillTapBegin(object o)
    {
        GOSkillTap goTap = o as GOSkillTap;
        double speed = goTap.SpeedPerTap;
        // The tap's SpeedPerTap is shown as "+" followed by the formatted distance on a new
        // floating label.
        AniTap(string.Format("+{0}", Util.FormatDistance(speed)));
    }

    /// <summary>
    /// 加速技能发动 加速动画
    /// </summary>
    /// <param name="obj"></param>
    public void OnNotifySkillSpeedBoostBegin(object obj)
    {
        GOSkillSpeedBoost skill = obj as GOSkillSpeedBoost;
        int group = skill.sdSkill.skillGroup;
        // This is the same group bit test that GOBackground uses, so the ship and the background
        // speed up together.
        if ((group & 1) != 0)
        {
            AnimationHighSpeed();
        }
    }

    public void OnNotifySkillSpeedBoostFinish(object obj)
    {
        GOSkillSpeedBoost skill = obj as GOSkillSpeedBoost;
        int group = skill.sdSkill.skillGroup;
        if ((group & 1) != 0)
        {
            AnimationNormalSpeed();
        }
    }

    /// <summary>
    /// 时间穿越技能发动
    /// </summary>
    /// <param name="obj"></param>
    public void OnNotifySkillTimeShiftBegin(object obj)
    {
        GOSkillTimeShift go = obj as GOSkillTimeShift;
        // The time-shift state overrides the ship animation until OnAniEventTimeShiftFinish
        // restores it.
        AnimationSkillTimeShift();
    }

    public void OnMDEngineEventInstall(object o)
    {
        MDEngine engine = o as MDEngine;
        AniEngineInstall(engine.id);
    }

    public void OnMDEngineEventUpgrade(object o)
    {
        MDEngine engine = o as MDEngine;
        // Upgrade notifications always play the small upgrade animation; AniEngineBigUpgrade is
        // not reached from here.
        AniEngineSmallUpgrade(engine.id);
    }

    public void OnNotifyPlanetAniEnterStart(object obj)
    {
        animator.Play(ShipAniName(ShipAniState.EnterPlanet));
    }

    public void OnNotifyPlanetAniLeaveStart(object obj)
    {
        animator.Play(ShipAniName(ShipAniState.LeavePlanet));
    }

    public void OnNotifyPlanetAniLeaveFinish(object obj)
    {
        // Leaving a planet, and finishing an auto-pass through the handler below, both move the
        // game ship on.
        Escape.Game.ship.AheadToNextTarget();
    }

    public void OnNotifyPlanetAniAutoPassFinish(object obj)
    {
        OnNotifyPlanetAniLeaveFinish(obj);
    }

    public void OnAniEventTimeShiftFinish()
    {
        Debug.LogFormat("-------TimeShiftFinish   speed : {0}", _animation_state_speed);
        // Replays the animation for the speed state saved before the time shift, which also resets
        // the body fire and the engine parameters.
        if(_animation_state_speed == 1)
        {
            AnimationNormalSpeed();
        }
        else
        {
            AnimationHighSpeed();
        }
    }

    public static string ShipAniName(ShipAniState state)
    {
        // The ship animator's state names must equal the ShipAniState enum names.
        return System.Enum.GetName(typeof(ShipAniState), state);
    }

    // Debug
    public void DebugRemoveAllEngines()
    {
        foreach (var engine in this.engines)
        {
            engine.gameObject.SetActive(false);
        }
    }

    public void DebugAniTap()
    {
        AniTap("500km/s");
    }

    public void ShowShip(bool show)
    {
        shipPart.SetActive(show);
    }
}
