/*
 * Keeps three market alien slots and the time of the next automatic refresh, stored as a DateTime
 * binary value, and persists both as JSON. Each slot is filled by rolling the loot table of the
 * market entry with id 1, 2 or 3 and taking the first alien rolled. Every slot change is announced
 * through NotificationCenter.
 */
using UnityEngine;
using System;

public class AlienMarketSystem : IJsonPersistable
{
	public const string Notify_AlienMarketRefreshed = "Notify_AlienMarketRefreshed";

	public long nextAutoRefreshTime;

	public int alienID1;

	public int alienID2;

	public int alienID3;

	public SDAlien Alien1
	{
		get
		{
			return Escape.Game.alienDataManager.GetObjectByID(this.alienID1);
		}
	}

	public SDAlien Alien2
	{
		get
		{
			return Escape.Game.alienDataManager.GetObjectByID(this.alienID2);
		}
	}

	public SDAlien Alien3
	{
		get
		{
			return Escape.Game.alienDataManager.GetObjectByID(this.alienID3);
		}
	}

	private void RefreshMarketAliens()
	{
		this.RefreshAlienByIndex(0);
		this.RefreshAlienByIndex(1);
		this.RefreshAlienByIndex(2);
	}

	public void AutoRefreshMarket()
	{
		DateTime deadline = System.DateTime.FromBinary(this.nextAutoRefreshTime);
		DateTime now = System.DateTime.Now;
        // Overdue time is reduced modulo the period so the next deadline stays on the original
        // schedule. With a 4 hour period (14400 s) and the deadline passed 20000 s ago, overdue is
        // 5600 s, and the next refresh comes 8800 s from now.
        double overdue = now.Subtract(deadline).TotalSeconds % (Global.ALIENS_MARKET_REFRESH_TIME * 3600.0);
		this.nextAutoRefreshTime = System.DateTime.Now.AddSeconds(Global.ALIENS_MARKET_REFRESH_TIME * 3600.0 - overdue).ToBinary();
		this.RefreshMarketAliens();
	}

	public void RefreshAlienByIndex(int index)
	{
		switch (index)
		{
		case 0:
			this.alienID1 = Escape.Game.alienMarketManager.GetObjectByID(1).Loot.LootAliens()[0].id;
			break;
		case 1:
			this.alienID2 = Escape.Game.alienMarketManager.GetObjectByID(2).Loot.LootAliens()[0].id;
			break;
		case 2:
			this.alienID3 = Escape.Game.alienMarketManager.GetObjectByID(3).Loot.LootAliens()[0].id;
			break;
		}
		NotificationCenter.PostEvent(Notify_AlienMarketRefreshed, index);
	}

	public void loadJson(JSONObject json)
	{
		if (json != null)
		{
			this.nextAutoRefreshTime = json.GetField("nextAutoRefreshTime").i;
			this.alienID1 = (int)json.GetField("alienID1").i;
			this.alienID2 = (int)json.GetField("alienID2").i;
			this.alienID3 = (int)json.GetField("alienID3").i;
		}
	}

	public JSONObject dumpJson()
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("nextAutoRefreshTime", this.nextAutoRefreshTime);
		json.AddField("alienID1", this.alienID1);
		json.AddField("alienID2", this.alienID2);
		json.AddField("alienID3", this.alienID3);
		return json;
	}

	public void SetupRelationship()
	{
		// Rerolls the slots once the deadline has passed but leaves nextAutoRefreshTime unchanged,
		// so HaveAutoRefreshed stays true until AutoRefreshMarket moves it.
		if (System.DateTime.FromBinary(this.nextAutoRefreshTime).CompareTo(System.DateTime.Now) < 0)
		{
			this.RefreshMarketAliens();
		}
	}

	public bool HaveAutoRefreshed()
	{
		return System.DateTime.FromBinary(this.nextAutoRefreshTime).CompareTo(System.DateTime.Now) <= 0;
	}
}
