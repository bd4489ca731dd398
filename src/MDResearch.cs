/*
 * Models one research item that levels up by spending Science, with a reachable level capped by
 * its owning building's level. Assigning Model copies the model's cost base and increment into the
 * inherited cost fields. Value derives the research effect from the current level, and Desc
 * formats that effect as a percentage. A successful Upgrade notifies the research system, updates
 * statistics and posts Notify_ResearchUpgrade.
 */
using UnityEngine;

public class MDResearch : Upgradable, IJsonPersistable
{
    public const string Notify_ResearchUpgrade = "Notify_ResearchUpgrade"; // upgrade to new level
    
    SDResearch      _model;
    
    MDBuilding      _building;      // building owns this research
    
    public MDResearch()
    {
        canMultiUpgrade = false;
    }
    
    public MDResearch(SDResearch research)
    {
        Model = research;
        canMultiUpgrade = false;
    }
    
    protected override Player.Currency CosumeCurrency
    {
        get
        {
            return Player.Currency.Science;
        }
    }
    
    
    public SDResearch Model
    {
        get { return _model; }
        set
        {
            _model = value;
            base_cost = _model.costBase;
            cost_inc = _model.costInc;
        }
    }
    
    public MDBuilding Building
    {
        get
        {
            if (_building == null)
            {
                // The building is looked up once and then cached; if the lookup returns null, it
                // is retried on the next access.
                _building = Escape.Game.buildingSys.GetBuildingByID(Model.buildingID);
            }
            return _building;
        }
    }
    
    public int id
    {
        get { return _model.id; }
    }
    
    /// <summary>
    /// summary of this research
    /// </summary>
    /// <value>The desc.</value>
    public string Desc
    {
        get
        {
            if (level < MaxLevel)
            {
                double value = Value;
                if (Model.IsDecrease)
                {
                    // Decreasing research shows the remaining fraction, so a Value of 0.8 is shown
                    // as 0.2.
                    value = 1 - Value;
                }
                return string.Format(Model.Desc, Util.FormatToPercent(value));
            }
            
            return string.Format(BrideRia.L10N.T("DESC_RESEARCH_FULL"), Building.Name);
        }
    }
    
    /// <summary>
    /// value after research
    /// </summary>
    public double Value
    {
        get
        {
            double ret = 0;
            if (level < 1)
            {
                // Levels 0 and 1 both yield valueBase.
                ret = _model.valueBase;
            }
            else if (Model.IsDecrease)
            {
                // Each level multiplies by valueInc, computed in float precision: base 0.9, inc
                // 0.9, level 3 gives 0.9 * 0.81 = 0.729.
                ret = _model.valueBase * Mathf.Pow((float)_model.valueInc, level-1);
            }
            else
            {
                // Linear growth: base 0.1, inc 0.05, level 3 gives 0.2.
                ret = _model.valueBase + _model.valueInc * (level-1);
            }
            return ret;
        }
    }
    
    public bool IsActive
    {
        get
        {
            return Building.level > 0;
        }
    }
    
    public int MaxLevel
    {
        get
        {
            // A building at level 2 allows level 10, while a level-0 building allows none.
            return Building.level * 5;
        }
    }
    
    public override bool Upgrade()
    {
        // Kept so the statistic receives the number of levels gained rather than the new level.
        int oldLevel = level;
        bool ret = base.Upgrade();
        if (ret)
        {
            Escape.Game.researchSys.UpgradeResearch(this);
            Escape.Game.statistic.ResearchUpgrade(level - oldLevel);

            NotificationCenter.PostEvent(Notify_ResearchUpgrade, this);
        }
        
        return ret;
    }
    
    public override bool CanUpgrade()
    {
        // the upgrade of research are limited by its building's level
        return level < MaxLevel && base.CanUpgrade();
    }
    #region persistence

    public void loadJson(JSONObject json)
    {
        // Only the level is restored, so Model must be assigned separately, since id, Value and
        // Desc read it.
        this.level = (int)json.GetField("level").i;
    }
    
    public JSONObject dumpJson()
    {
        //model id
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.AddField("id", this.id);
        json.AddField("level", this.level);
        return json;
    }
    
    public JSONObject JSONForModifier()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.AddField("cost", modifyCost.DumpJSON());
        return json;
    }
    #endregion
}
