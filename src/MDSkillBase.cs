/*
 * Shared base for skills: it binds a static SDSkillData record through model or id, copies its
 * costs into the inherited upgrade fields, and derives duration and cooldown from the record and
 * the level. Only id and level are saved as JSON.
 */
using System;

public class MDSkillBase:Upgradable,IJsonPersistable
{
    public MDSkillBase()
    {
		canMultiUpgrade = false;
    }

    protected override Player.Currency CosumeCurrency
    {
		get{
			// The currency is found by enum name from the record's currency text; Enum.Parse
			// throws if no Player.Currency member matches.
			return (Player.Currency)Enum.Parse(typeof(Player.Currency),_model.currency);
		}
    }
    public virtual void ResetData()
    {
		canMultiUpgrade = false;
    }

    public int id
    {
        get
        {
            if (model==null)
                return -1;
            return _model.id;
        }
        set
        {
            // This goes through the model setter, so the costs are refreshed as well.
            model = Escape.Game.skillDataManager.GetObjectByID(value);
        }
    }


    private SDSkillData _model;
    public SDSkillData model
    {
        get { return _model; }
        set
        {
            _model = value;
            base_cost = _model.baseCost;
            cost_inc = _model.costInc;
        }
    }

    public float Duration
    {
        get
        {
            return _model.duration;
        }
    }

    public float CD
    {
        get
        {
            if (level<1) //尚未解锁
              return _model.cd;
            // The cooldown shrinks geometrically: cd 60, cdInc 0.9 and level 3 give 60 × 0.81 =
            // 48.6.
            return _model.cd*(float)Math.Pow(_model.cdInc,level-1);
        }
    }

    public void loadJson(JSONObject json)
    {
        if (json != null)
        {
            // Only the level is restored, so model must already be bound; a null json falls back
            // to the subclass's ResetData defaults.
            level = (int)json.GetField("level").i;
        }
        else
        {
            ResetData();
        }
    }

    public JSONObject dumpJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.AddField("id",model.id);
        json.AddField("level",level);
        return json;
    }
}
