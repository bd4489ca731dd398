/*
 * A science-producing building whose level and cost come from Upgradable and whose output comes
 * from its static model scaled by three multipliers. It upgrades one level at a time, posting
 * Notify_BuildingUnlock on reaching level 1 and Notify_BuildingUpgrade after that.
 */
using System;
using BrideRia;

public class MDBuilding : Upgradable, IJsonPersistable {
	public const string Notify_BuildingUnlock = "Notify_BuildingUnlock";
    public const string Notify_BuildingUpgrade = "Notify_BuildingUpgrade";

	SDBuilding _model;

    /// <summary>
    /// Alien and skill boosts multiply directly, while research combines as a bonus, a * (1 + b).
    /// </summary>
    public Modifiable<double> modifyAlien = new Modifiable<double>(1, (a, b) => a * b);

    public Modifiable<double> modifyResearch = new Modifiable<double>(1, (a, b) => a * (1 + b));

    public Modifiable<double> modifySkillBoost = new Modifiable<double>(1, (a, b) => a * b);

	public MDBuilding()
	{
		canMultiUpgrade = false;
	}

	public MDBuilding(SDBuilding building)
	{
		Model = building;
		canMultiUpgrade = false;
	}

	public int id
	{
		get{
			return _model.id;
		}
	}

	public SDBuilding Model {
		get {
			return _model;
		}
		set {
			// Copying the model's cost base and increment is what makes Upgradable's cost formulas
			// apply to this building.
			_model = value;
			base_cost = _model.costBase;
			cost_inc = _model.costInc;
		}
	}

    public override double Cost
    {
        get
        {
			if(level < 1)
			{
				// A locked building costs its fixed unlock price instead of the growing upgrade
				// cost.
				return Model.unlockPrice;
			}
			else
			{
				return base.Cost;
			}
        }
    }


    public string Desc
    {
		get{
			return Model.Desc;
		}
    }

    public double ProduceWithoutSkill
    {
        get
        {
            if (level < 1)
            {
				return Model.produce * modifyAlien.ModifiedValue * modifyResearch.ModifiedValue;
            }
            else
            {
				// Output grows linearly per level: produce 5 and produceInc 2 at level 3 give 5 +
				// 2*2 = 9 before multipliers.
				return (Model.produce + Model.produceInc * (level - 1)) * modifyAlien.ModifiedValue * modifyResearch.ModifiedValue;
            }
        }
    }

	public double Produce
	{
		get
		{
			if(level < 1)
			{
				return ProduceWithoutSkill;
			}
			else
			{
				// The skill boost applies only to unlocked buildings.
				return ProduceWithoutSkill * modifySkillBoost.ModifiedValue;
			}
		}
	}

	public override bool Upgrade()
	{
		bool result = base.Upgrade ();
		if(result == false)
			return result;
		// With one level per upgrade, level 1 here means the building was just unlocked.
		if(level == 1)
		{
			NotificationCenter.PostEvent(Notify_BuildingUnlock, this);
		}
		else
		{
			NotificationCenter.PostEvent(Notify_BuildingUpgrade, this);
		}
		return result;
	}

	public string Name
	{
		get{
			return Model.Name;
		}
	}

	public void loadJson(JSONObject json)
	{
		level = (int)json.GetField("level").i;
    }

	public JSONObject dumpJson()
	{
		JSONObject building = new JSONObject(JSONObject.Type.OBJECT);
		building.AddField("id", Model.id);
		building.AddField("level", level);
		
		return building;
	}

	public void SetupRelationship()
	{
	}

    public void ReturnEarth()
    {
		level = 0;
		modifyAlien.ClearModifiers();
		modifyResearch.ClearModifiers();
		modifySkillBoost.ClearModifiers();
    }

	public JSONObject JSONForModifier()
	{
		JSONObject modifier = new JSONObject(JSONObject.Type.OBJECT);
		modifier.AddField("alien", modifyAlien.DumpJSON());
		modifier.AddField("research", modifyResearch.DumpJSON());
		modifier.AddField("skill", modifySkillBoost.DumpJSON());
		modifier.AddField("cost", modifyCost.DumpJSON());
		
		return modifier;
	}
}
