/*
 * Creates one GOSkill component for each entry of Escape.Game.skillManager.objects, each on its
 * own child GameObject, and keeps them in a list that the other methods search by key, id or group
 * bitmask. CreateSkills, run through OnStaticDataLoaded, must come before SetupRelationship and
 * loadJson, because both only walk skills that already exist. Save data round-trips as a "skills"
 * array matched by id. Planet animation notifications pause casting non-Global skills when the
 * ship starts entering a planet, and resume the paused ones when the leave or auto-pass animation
 * finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class GOSkillRunner : BrideRia.MonoBehaviour, IJsonPersistable
{
    /// <summary>
    /// Kept in the order of skillManager.objects, and every lookup is a linear search over it.
    /// CreateSkills appends, so calling it a second time would add a second copy of every skill.
    /// </summary>
    List<GOSkill> _goSkills = new List<GOSkill>();
    GOSkillGoldFinger _skillGoldFinger;

    /// <summary>
    /// Looked up once by GOSkillGoldFinger.SkillKey and then cached. While no such skill exists,
    /// the field stays null and each read repeats the search.
    /// </summary>
    public GOSkillGoldFinger SkillGoldFinger
    {
        get {
            if (_skillGoldFinger == null)
            {
                _skillGoldFinger = _goSkills.Find(obj => obj.sdSkill.key.Equals(GOSkillGoldFinger.SkillKey)) as GOSkillGoldFinger;
            }
            return _skillGoldFinger;
        }
    }



    public void CreateSkills()
    {

        foreach (var skill in Escape.Game.skillManager.objects)
        {

            GOSkill goSkill = CreateSkill(skill);
            _goSkills.Add(goSkill);
        }
    }

    /// <summary>
    /// skill.skillClass must name a GOSkill subclass that Type.GetType can resolve. If it resolves
    /// to a non-GOSkill type, the as-cast yields null and setting sdSkill throws.
    /// </summary>
    public GOSkill CreateSkill(SDSkill skill)
    {
        var go = new GameObject(skill.key);
        go.transform.SetParent(transform);

        var goSkill = go.AddComponent(Type.GetType(skill.skillClass)) as GOSkill;
        goSkill.sdSkill = skill;

        return goSkill;

    }

    public GOSkill GetSkillByKey(string key)
    {
        return _goSkills.Find(obj => obj.sdSkill.key.Equals(key));
    }


    /// <summary>
    /// A skill matches if its skillGroup shares any bit with g. For example, a skill whose
    /// skillGroup is 3 is returned for g = 1, 2 or 3, and g = 0 returns an empty list.
    /// </summary>
    public List<GOSkill> GetSkillsByGroup(int g)
    {
        return _goSkills.FindAll(obj => (obj.sdSkill.skillGroup & g) != 0);
    }

    public void CalcOfflineBuff()
    {
        List<GOSkill> skills = null;
        foreach (GOSkill skill in skills)
        {
            skill.BeginSkill();
        }
    }


    public void OnStaticDataLoaded()
    {
        CreateSkills();
    }

    public void SetupRelationship()
    {
        foreach (GOSkill skill in _goSkills)
        {
            skill.SetupRelatedObjects();
        }
    }

    public GOSkillTap SkillTap()
    {
        return _goSkills.Find(obj => obj.sdSkill.key.Equals(GOSkillTap.SkillKey)) as GOSkillTap;
    }

    public bool CanUnlock()
    {
        return _goSkills.Exists(obj => ((obj.sdSkill.skillGroup & (int)MDSkill.SkillGroup.Consumable) != 0) && obj.mdSkill.CanUnlock() && obj.CanUnlock());
    }

    public GOSkill GetGoSkillByID(int id)
    {
        return _goSkills.Find(obj => obj.sdSkill.id == id);
    }

    /// <summary>
    /// Sums RemaindCD over the Reusable-group skills, so cooldowns of 10, 0 and 5 give 15. With no
    /// such skills the result is 0.
    /// </summary>
    public double CalcRemaindCD()
    {
        List<GOSkill> skills = _goSkills.FindAll(obj => (obj.sdSkill.skillGroup & (int)MDSkill.SkillGroup.Reusable) != 0);
        double cd = 0;
        foreach (GOSkill skill in skills)
        {
            cd += skill.RemaindCD();
        }
        return cd;
    }

    public void ClearCD()
    {
        // Only skills still cooling down are touched, and each gets readyUnityTime moved to the
        // current Time.time.
        List<GOSkill> skills = _goSkills.FindAll(obj => ((obj.sdSkill.skillGroup & (int)MDSkill.SkillGroup.Reusable) != 0) && obj.RemaindCD() > 0);
        foreach (GOSkill skill in skills)
        {
            skill.readyUnityTime = Time.time;
        }
    }

    /// <summary>
    /// With null json, every skill loads null. Otherwise each skill gets the saved entry whose "id"
    /// equals its sdSkill.id, or null when the save has no entry for it, so a skill absent from the
    /// save still gets loaded.
    /// </summary>
    public void loadJson(JSONObject json)
    {
        foreach (GOSkill skill in _goSkills)
        {
            if (json == null)
            {
                skill.loadJson(null);
            }
            else
            {
                JSONObject skillList = json.GetField("skills");
                JSONObject skillJson = skillList.list.Find(o => skill.sdSkill.id == o.GetField("id").i);
                skill.loadJson(skillJson);
            }
        }
    }

    public JSONObject dumpJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject skillList = new JSONObject(JSONObject.Type.ARRAY);
        for (int i = 0; i < _goSkills.Count; ++i)
        {
            skillList.Add(_goSkills[i].dumpJson());
        }
        json.AddField("skills", skillList);
        return json;
    }

    public void ReturnEarth()
    {
        Escape.Game.skillSys.ReturnEarth();
        foreach (GOSkill skill in _goSkills)
        {
            skill.ReturnEarth();
        }
    }

    public void PauseAllSkill()
    {
        // Global-group skills are skipped and only Casting skills are paused, mirroring
        // ResumeAllSkill, which resumes only Pausing ones.
        foreach (GOSkill skill in _goSkills)
        {
            if ((skill.sdSkill.skillGroup & (int)MDSkill.SkillGroup.Global) != 0)
            {
                continue;
            }
            if (skill.state == GOSkill.State.Casting)
            {
                skill.PauseSkill();
            }
        }
    }

    public void ResumeAllSkill()
    {
        foreach (GOSkill skill in _goSkills)
        {
            if ((skill.sdSkill.skillGroup & (int)MDSkill.SkillGroup.Global) != 0)
            {
                continue;
            }
            if (skill.state == GOSkill.State.Pausing)
            {
                skill.ResumeSkill();
            }
        }
    }

    void OnEnable()
    {
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniEnterStart, this, OnNotifyShipEnterPlanet);
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this, OnNotifyPlanetAniLeaveFinish);
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniAutoPassFinish, this, OnNotifyPlanetAniAutoPassFinish);
    }

    void OnDisable()
    {
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniEnterStart, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this);
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniAutoPassFinish, this);
    }

    public void OnNotifyShipEnterPlanet(object obj)
    {
        PauseAllSkill();
    }
    public void OnNotifyPlanetAniLeaveFinish(object obj)
    {
        ResumeAllSkill();
    }
    public void OnNotifyPlanetAniAutoPassFinish(object obj)
    {
        ResumeAllSkill();
    }

    public void ActiveSkillGoldFinger()
    {
        SkillGoldFinger.mdSkill.Upgrade();
    }
}
