/*
 * Base skill component: a timed state machine that goes Ready, Casting, Cooling, Ready, with
 * Pausing as a side state, all driven by Time.time in Update. BeginSkill sets the finish and ready
 * times from Duration and CD, each a product of model, data and modifier values. Between sessions,
 * dumpJson and loadJson store the state as a UTC ready date plus the remaining cast time of a
 * paused skill. SetupRelatedObjects fetches mdSkill, which Duration, CD and Cost all read, and
 * turns the saved values back into a state. Subclasses override Begin, Finish, Pause and Resume to
 * apply their effects.
 */
using System;
using UnityEngine;
using BrideRia;
using SkillGroup = MDSkill.SkillGroup;

public class GOSkill : BrideRia.MonoBehaviour, IJsonPersistable
{
    public enum State
    {
        Ready = 0,
        Casting,
        Cooling,
        Pausing
    }

    /// <summary>
    /// Group masks for GOSkillRunner.GetSkillsByGroup: the skill bar's skills and the skill tab's.
    /// </summary>
    public static class Group
    {
        public const int Active = (int)SkillGroup.Reusable;
        public const int UnActive = (int)SkillGroup.Consumable;
    }

    public static class GOSkillGroup
    {
        public const int ATVIVE_GROUP = Group.Active;
    }

    public State state;

    public double beginUnityTime;       //开始技能时间
    public double finishUnityTime;      //结束技能时间
    public double readyUnityTime;       //冷却结束时间
    public double pauseUnityTime;       //暂停技能时间
    public double resumeUnityTime;      //继续技能时间

    public SDSkill sdSkill;
    public MDSkillBase mdSkill;
    /// <summary>
    /// All four start at 1. The research modifier applies each value b as a factor of (1 + b); the
    /// others apply b as a plain factor.
    /// </summary>
    public Modifiable<double> modifierValueAlien = new Modifiable<double>(1, (a, b) => a * b);
    public Modifiable<double> modifierValueReserch = new Modifiable<double>(1, (a, b) => a * (1 + b));
    public Modifiable<double> modifierDuration = new Modifiable<double>(1, (a, b) => a * b);
    public Modifiable<double> modifierCD = new Modifiable<double>(1, (a, b) => a * b);

    /// <summary>
    /// Starts at now, so a skill that was never loaded comes out of SetupRelatedObjects in Ready.
    /// </summary>
    DateTime _readyDateTime = DateTime.UtcNow;
    bool _restoring;    // true while SetupRelatedObjects restarts a saved cast, which is not a use
    /// <summary>
    /// Seconds of cast left when the skill was saved while paused; zero otherwise.
    /// </summary>
    double _remaindDuration;

    public string Name
    {
        get { return L10N.T(sdSkill.name); }
    }

    public virtual string Desc
    {
        get
        {
            string desc = L10N.T(sdSkill.desc);
            return desc;
        }
    }

    public string UnlockDesc
    {
        get
        {
            return string.Format(L10N.T("TEXT_SKILL_UNLOCK_INFO"), sdSkill.unlockPlanet);
        }
    }

    public virtual float Duration
    {
        get
        {
            // For example, model 10 × data 1.5 × modifier 2 gives 30 seconds.
            float duration = mdSkill.Duration * sdSkill.durationModifier * (float)modifierDuration.ModifiedValue;
            return duration;
        }
    }

    public float CD
    {
        get
        {
            float cd = mdSkill.CD * sdSkill.cdModifier * (float)modifierCD.ModifiedValue;
            return cd;
        }
    }

    public override void OnAwake()
    {
        base.OnAwake();
    }

    public void Update()
    {
        switch (state)
        {
            case State.Ready:

                break;

            case State.Casting:
            
                if (Time.time > finishUnityTime) {
                   FinishSkill();
                }
                
                break;

            case State.Cooling:

                if (Time.time > readyUnityTime)
                {
                    state = State.Ready;
                }

                break;

            case State.Pausing:

                break;

            default:

                break;
        }
    }

    public virtual void BeginSkill()
    {
        state = State.Casting;
        beginUnityTime = Time.time;
        // For example, begin 100, Duration 30 and CD 60 give finish 130 and ready 190.
        finishUnityTime = beginUnityTime + Duration;
        readyUnityTime = finishUnityTime + CD;

        // Tap skills are not logged, since they are used many times; nor is a restored cast.
        if(sdSkill.key.Equals(GOSkillTap.SkillKey) || _restoring){
            return;
        }

        OperateLogManager.Instance.LogUseSkill(mdSkill.id);
    }

    //冷却中
    public virtual void FinishSkill()
    {
        state = State.Cooling;
    }

    public virtual void PauseSkill()
    {
        state = State.Pausing;
        pauseUnityTime = Time.time;

        Debug.LogFormat(">>> Skil {0}  PauseSkill", this);
    }

    public virtual void ResumeSkill()
    {
        //状态
        double deltaTime = Time.time - pauseUnityTime;
        // Shifts the start by the paused time. Paused at 50 and resumed at 70 with begin 40 moves
        // begin to 60. Finish and ready are then recomputed with the current Duration and CD.
        beginUnityTime += deltaTime;
        finishUnityTime = beginUnityTime + Duration;
        readyUnityTime = finishUnityTime + CD;
        state = State.Casting;

        Debug.LogFormat(">>> Skil {0}  ResumeSkill", this);

    }

    /// <summary>
    /// 绑定相关对象
    /// </summary>
    public virtual void SetupRelatedObjects()
    {
        mdSkill = Escape.Game.skillSys.GetSkillByID(sdSkill.dataID);

        // A remaining duration near zero means the skill was not saved while paused, so the state
        // comes from the ready date alone.
        if (Math.Abs(_remaindDuration) < float.Epsilon)
        {
            // Seconds until the skill is ready again, counting both the rest of the cast and the
            // cooldown.
            double remaindTime = _readyDateTime.Subtract(DateTime.UtcNow).TotalSeconds;
            if (remaindTime < 0)
            {
                state = State.Ready;
            }
            else if (remaindTime < CD)
            {
                state = State.Cooling;
                readyUnityTime = Time.time + remaindTime;
            }
            else if ((sdSkill.skillGroup & (int)SkillGroup.Crazy) != 0)
            {
                state = State.Casting;
                // Running BeginSkill reapplies the subclass effects, and _restoring keeps it from
                // logging a use. The timings it sets are then overwritten: with 100 s left and CD
                // 60, finish lands 40 s from now.
                _restoring = true;
                BeginSkill();
                _restoring = false;
                finishUnityTime = Time.time + (remaindTime - CD);
                beginUnityTime = finishUnityTime - Duration;
                readyUnityTime = finishUnityTime + CD;
            }
            else
            {
                state = State.Cooling;
                readyUnityTime = Time.time + remaindTime;
            }
        }
        else
        {
            state = State.Pausing;
            // Backdates the start so the saved remainder comes back: with Duration 30 and 10 s
            // left, begin is 20 s ago and RemaindDuration gives 10.
            beginUnityTime = Time.time - (Duration - _remaindDuration);
            pauseUnityTime = Time.time;
        }
    }

    public virtual double Cost()
    {

        // The model's currency name is parsed as a Player.Currency. SC skills cost mdSkill.Cost,
        // and any other currency uses base_cost.
        if ((Player.Currency)Enum.Parse(typeof(Player.Currency), mdSkill.model.currency) == Player.Currency.SC)
        {
            return mdSkill.Cost;
        }
        else
        {
            return mdSkill.base_cost;
        }
    }

    public void ReturnEarth()
    {
        // FinishSkill also makes subclasses remove their effects. Non-Crazy skills then have their
        // saved timing reset to now, so the setup below marks them Ready, while Crazy skills keep
        // their saved ready date.
        FinishSkill();

        if ((sdSkill.skillGroup & (int)SkillGroup.Crazy) == 0)
        {
            _readyDateTime = DateTime.UtcNow;
            _remaindDuration = 0;
        }
        SetupRelatedObjects();

        modifierValueAlien.ClearModifiers();
        modifierValueReserch.ClearModifiers();
        modifierDuration.ClearModifiers();
        modifierCD.ClearModifiers();    
    }

    public double RemaindDuration()
    {
        double ret = 0;
        if (state == State.Casting)
        {
            ret = finishUnityTime - Time.time;
        }
        else if (state == State.Pausing)
        {
            // Duration minus the time already cast before the pause.
            ret = Duration - (pauseUnityTime - beginUnityTime);
        }
        return ret;
    }

    public double RemaindCD()
    {
        if (state != State.Cooling || Time.time > readyUnityTime)
        {
            return 0;
        }
        return readyUnityTime - Time.time;
    }

    public void loadJson(JSONObject json)
    {
        if (json != null) {
            // dateReady is read as the long written by ToBinary, and remaindDuration as a string.
            _readyDateTime = DateTime.FromBinary(json.GetField("dateReady").i).ToUniversalTime();
            _remaindDuration = double.Parse(json.GetField("remaindDuration").str);
        }
    }

    public JSONObject dumpJson()
    {
        // Converts Unity times to a wall-clock date. For example, readyUnityTime 190 at Time.time
        // 150 saves a date 40 s from now. Only Pausing also keeps the cast time still left.
        if (state == State.Ready)
        {
            _readyDateTime = DateTime.UtcNow;
            _remaindDuration = 0;
        }
        else if (state == State.Pausing)
        {
            _readyDateTime = DateTime.UtcNow.AddSeconds(readyUnityTime - Time.time);
            _remaindDuration = Duration - (pauseUnityTime - beginUnityTime);
        }
        else
        {
            _readyDateTime = DateTime.UtcNow.AddSeconds(readyUnityTime - Time.time);
            _remaindDuration = 0;
        }

        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.AddField("id", sdSkill.id);
        json.AddField("dateReady", _readyDateTime.ToBinary());
        json.AddField("remaindDuration", _remaindDuration.ToString());
        return json;
    }

    void OnApplicationPause(bool paused)
    {
        if (paused == true)
        {
            return;
        }

        // On resuming, rebuilds the ready and finish times from _readyDateTime, which only field
        // setup, loadJson, dumpJson and ReturnEarth assign. Finish is placed one CD before ready.
        double remain = _readyDateTime.Subtract(DateTime.UtcNow).TotalSeconds;
        readyUnityTime = Time.time + remain;
        finishUnityTime = readyUnityTime - CD;
    }

    public bool CanUnlock()
    {
        if (Escape.Game.ship.currentTarget.IsEndless)
        {
            return true;
        }

        // With unlockPlanet 5, target 5 returns false and target 6 returns true. Endless targets
        // always unlock.
        if (Escape.Game.ship.currentTarget.id <= sdSkill.unlockPlanet)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool CanUpgrade()
    {
        // An unlockPlanet of -1 skips the unlock check, so only the model decides.
        if (sdSkill.unlockPlanet == -1)
        {
            return mdSkill.CanUpgrade();
        }
        else
        {
            return CanUnlock() && mdSkill.CanUpgrade();
        }
    }
}
