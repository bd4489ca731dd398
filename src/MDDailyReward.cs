/*
 * Tracks whether one daily reward, looked up by id, has been collected, and grants it.
 * CollectReward sets the flag and then pays hard currency or rolls the loot table into new aliens;
 * the id is saved alongside the flag, while loadJson restores only the flag.
 */
using System;
using System.Collections.Generic;

public class MDDailyReward : IJsonPersistable
{
    public SDDailyReward model;

    public bool haveCollect;

    public MDDailyReward(int id)
    {
        this.model = Escape.Game.dailyRewardDataManager.GetObjectByID(id);
        this.haveCollect = false;
    }

    public void CollectReward()
    {
        this.haveCollect = true;
        switch (model.objClass)
        {
            case SDDailyReward.Class.HC:
                // Unlike DailyRewardSystem, this also passes the reward id to the currency call.
                Escape.Game.player.AddCurrency(Player.Currency.HC, model.count, LogSource.DR, model.id);
                break;
            case SDDailyReward.Class.ALIEN:
                SDLoot loot = Escape.Game.lootDataManager.GetObjectByID(model.objID);
                List<SDAlien> aliens = loot.LootAliens();
                foreach (SDAlien alien in aliens)
                {
                    Escape.Game.alienSys.FindNewAlien(alien.id, LogSource.DR);
                }
                break;
        }
    }

    public void loadJson(JSONObject json)
    {
        if (json != null)
        {
            this.haveCollect = json.GetField("haveCollect").b;
        }
    }
    public JSONObject dumpJson()
    {
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("id", this.model.id);
        data.AddField("haveCollect", this.haveCollect);
        return data;
    }
}
