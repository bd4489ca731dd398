/*
 * Holds one skill object per static skill record and creates each from the class name stored in
 * the record. OnStaticDataLoaded must build the list before loadJson can apply saved levels by id.
 * dumpJson writes the list back in the same order. ReturnEarth rebuilds every skill at its
 * constructor level and keeps only the gold finger level.
 */
using System.Collections.Generic;

/// <summary>
/// 技能系统
/// </summary>
public class SkillSystem : IJsonPersistable
{
    /// <summary>
    /// The order follows skillDataManager.objects and is the order dumpJson writes.
    /// </summary>
    private List<MDSkillBase> _skills = new List<MDSkillBase>();

#region public function
    public MDSkillBase GetSkillByID(int id)
    {
        return _skills.Find(obj=> obj.id == id);
    }

    /// <summary>
    /// 点击技能
    /// </summary>
    /// <returns>The tap.</returns>
    public MDSkillTap SkillTap()
    {
		// The match is by the record's skillClass name, not the runtime type; if nothing matches,
		// the result is null.
		return _skills.Find(obj=> obj.model.skillClass.Equals(typeof(MDSkillTap).Name)) as MDSkillTap;
    }

    /// <summary>
    /// 金手指技能
    /// </summary>
    /// <returns></returns>
    public MDSkillGoldFinger SkillGoldFinger()
    {
        return _skills.Find(obj => obj.model.skillClass.Equals(typeof(MDSkillGoldFinger).Name)) as MDSkillGoldFinger;
    }
#endregion

#region JSON 持久化
    public void OnStaticDataLoaded()
    {
        _skills.Clear();
        foreach (var skillData in Escape.Game.skillDataManager.objects)
        {
            // Type.GetType gets the bare class name from the record; an unknown name yields null,
            // and CreateInstance then throws.
            var skill = System.Activator.CreateInstance(System.Type.GetType(skillData.skillClass)) as MDSkillBase;
            // Assigning model also copies the record's costs into the skill.
            skill.model = skillData;

            _skills.Add(skill);
        }
    }

    public void loadJson(JSONObject json)
    {
        foreach (var skill in _skills)
        {
            // Skills are matched by id against the saved array; a skill absent from the save gets
            // null and so resets to its defaults.
            if (json == null)
            {
                skill.loadJson(null);
            }else
            {
                JSONObject skillsJson = json.GetField("skills");

                JSONObject jsonAsset = skillsJson.list.Find(o => skill.id == o.GetField("id").i);

                skill.loadJson(jsonAsset);
            }
        }
    }

    public JSONObject dumpJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);

        JSONObject jsons = new JSONObject(JSONObject.Type.ARRAY);
        for (int i=0;i<_skills.Count;i++)
        {
            jsons.Add(_skills[i].dumpJson());
        }
        json.AddField("skills",jsons);
        return json;
    }
#endregion


    /// <summary>
    /// 因为回到地球 技能必须全部清零
    /// </summary>
    public void ReturnEarth()
    {
        // The level is read before the list is cleared, because the old skill object is discarded
        // here.
        int lv = SkillGoldFinger().level;

        _skills.Clear();
        foreach(var skillData in Escape.Game.skillDataManager.objects)
        {
            var skill = System.Activator.CreateInstance(System.Type.GetType(skillData.skillClass)) as MDSkillBase;
            skill.model = skillData;
            if (skill.model.skillClass.Equals(typeof(MDSkillGoldFinger).Name))
                skill.level = lv;
            _skills.Add(skill);
        }
    }
}
