/*
 * Holds one MDBuilding per static building entry and earns science from their combined output,
 * both each frame and for offline time. OnStaticDataLoaded must build the list before loadJson,
 * because loading only sets levels on buildings already present.
 */
using System.Collections.Generic;
using System;
using BrideRia;

public class BuildingSystem : IJsonPersistable
{
	/// <summary>
	/// Offline bonuses combine as a * (1 + b) from a base of 1, so a bonus of 0.5 makes offline
	/// income 1.5 times the normal rate.
	/// </summary>
	public Modifiable<double> modifierOfflineSceneceRate = new Modifiable<double>(1.0, (a, b) => a * (1.0+b));
	public List<MDBuilding> buildings = new List<MDBuilding>();

    public BuildingSystem()
    {
    }

	public MDBuilding GetBuildingByID(int id)
	{
		return buildings.Find(obj => obj.id == id);
	}
	public void OnUpdate(float deltaTime)
	{
		// Total output is a rate, scaled here by the frame's deltaTime.
		Escape.Game.player.AddCurrency(Player.Currency.Science, TotalProduce()*deltaTime, LogSource.DEBUG);
	}

	public bool HaveCanUnlockBuilding()
	{
		foreach(MDBuilding md in buildings)
		{
			if(md.CanUnlock())
			{
				return true;
			}
		}
		return false;
	}

	public void OnStaticDataLoaded()
	{
		buildings.Clear();
		for(int i = 0; i < Escape.Game.buildingDataManager.objects.Count; i++)
		{
			MDBuilding md = new MDBuilding(Escape.Game.buildingDataManager.objects[i]);
			buildings.Add(md);
		}
	}

	public void loadJson(JSONObject json)
	{
		if(json == null)
		{
			return;
		}
		JSONObject jbuild = json.GetField("buildings");
		// Saved ids are matched to the buildings created from static data; an id that is no longer
		// there is skipped.
		foreach(JSONObject jobj in jbuild.list)
		{
			int id = (int)jobj.GetField("id").i;
			MDBuilding md = buildings.Find(obj => obj.id == id);
			if(md != null)
				md.loadJson(jobj);
		}
	}
	public JSONObject dumpJson()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject buildingData = new JSONObject(JSONObject.Type.ARRAY);
		for(int i = 0; i < buildings.Count; i++)
		{
			buildingData.Add(buildings[i].dumpJson());
		}
		data.AddField("buildings", buildingData);
		return data;
	}

	public void ReturnEarth()
    {
		foreach (MDBuilding building in buildings) {
			building.ReturnEarth ();
		}
	}

	public void SetupRelationship()
	{
        API.SaveBuildingData(dumpJson(), (result) => 
		{
		});
    }

	public double TotalProduce()
	{
		double produce = 0.0;
		foreach(MDBuilding building in buildings)
		{
			// Locked buildings at level 0 add nothing, even though MDBuilding.Produce still
			// returns a base value for them.
			if(building.level < 1)
			{
				continue;
			}
			produce += building.Produce;
		}
		return produce;
	}

	public double AddOfflineIncome(double time)
	{
		// For example 10 per second over 60 seconds with a multiplier of 1.5 adds 900 science,
		// which is also returned.
		double income = TotalProduce()*time*this.modifierOfflineSceneceRate.ModifiedValue;
		Escape.Game.player.AddCurrency(Player.Currency.Science, income, LogSource.DEBUG);
		return income;
	}

	public JSONObject JSONForBuildingsModifier()
	{
		JSONObject data = new JSONObject(JSONObject.Type.ARRAY);
		
		foreach(MDBuilding building in buildings)
		{
			// Only unlocked buildings are listed, so array positions do not line up with building
			// ids or the buildings list.
			if(building.level > 0)
			{
				data.Add(building.JSONForModifier());
			}
		}
		
		return data;
	}

}
