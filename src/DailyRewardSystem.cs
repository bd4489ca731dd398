/*
 * Runs a daily login reward chain: a reward can be taken once DAILY_AWARDS_INTERVAL hours have
 * passed since the last collection, and only if it is the next day in sequence. Collecting grants
 * hard currency or aliens from a loot table, records the time, advances daysContinuous and posts
 * Notify_CollectDailyReward.
 */
using System;
using System.Collections.Generic;

public class DailyRewardSystem : IJsonPersistable
{
    public const string Notify_CollectDailyReward = "Notify_CollectDailyReward";

    /// <summary>
    /// Stored as DateTime.ToBinary output so the local time round-trips through the save as a
    /// single integer.
    /// </summary>
    public long dateLastCollectReward;

    public int daysContinuous;

    public DailyRewardSystem()
    {
		// Starting one interval in the past makes the first reward available straight away.
		this.dateLastCollectReward = (DateTime.Now.AddHours(-Global.DAILY_AWARDS_INTERVAL)).ToBinary() ;
        this.daysContinuous = 0;
    }

    public SDDailyReward NextDailyReward
    {
        get
        {
            // The day after the last collected one, held at the table size if already there; after
            // day 3 it asks for day 4.
            int newDays = this.daysContinuous < Escape.Game.dailyRewardDataManager.objects.Count ? this.daysContinuous + 1 : this.daysContinuous;
            return Escape.Game.dailyRewardDataManager.GetDailyRewardByDay(newDays);
        }
    }

    public SDDailyReward CollectTodayReward()
    {
        return this.CollectReward(this.NextDailyReward);
    }
    
    public SDDailyReward CollectReward(SDDailyReward dailyReward)
    {
        if (!this.CanCollect(dailyReward))
        {
            return null;
        }
        switch (dailyReward.objClass)
        {
            case SDDailyReward.Class.HC:
                Escape.Game.player.AddCurrency(Player.Currency.HC, dailyReward.count, LogSource.DR);
                break;
            case SDDailyReward.Class.ALIEN:
                SDLoot loot = Escape.Game.lootDataManager.GetObjectByID(dailyReward.objID);
                List<SDAlien> aliens = loot.LootAliens();
                foreach (SDAlien alien in aliens)
                {
                    Escape.Game.alienSys.FindNewAlien(alien.id, LogSource.DR);
                }
                // The rolled aliens are kept on the reward object so whoever receives it or the
                // notification can show them.
                dailyReward.rewardAliens = aliens;
                break;
        }
        this.dateLastCollectReward = DateTime.Now.ToBinary();
        // Wraps to 0 after the last day: with 7 rewards, collecting day 7 sets 0 and the next
        // reward is day 1 again.
        this.daysContinuous = dailyReward.day % Escape.Game.dailyRewardDataManager.objects.Count;
        NotificationCenter.PostEvent(Notify_CollectDailyReward, dailyReward);

        return dailyReward;
    }

    public bool CanCollect(SDDailyReward dailyReward)
    {
        if (!this.CanGetReward())
        {
            return false;
        }
        return (this.daysContinuous + 1 == dailyReward.day);
    }

    public bool CanGetReward()
    {
        return DateTime.FromBinary(dateLastCollectReward).AddHours(Global.DAILY_AWARDS_INTERVAL) < DateTime.Now;
    }

    public bool IsToday(SDDailyReward dailyReward)
    {
        // Matches the reward already taken while the wait is running, or the one that can be taken
        // now.
        bool have = !this.CanGetReward() && daysContinuous == dailyReward.day;
        return have || this.CanCollect(dailyReward);
    }

    public double CDForNextReward()
    {
		DateTime dt = DateTime.FromBinary(dateLastCollectReward).AddHours(Global.DAILY_AWARDS_INTERVAL);
		// Seconds left until the next reward; negative once it is available.
		return dt.Subtract(DateTime.Now).TotalSeconds;
    }

	public void SetupRelationship()
	{
		DateTime lastTime = DateTime.FromBinary(dateLastCollectReward);
		DateTime curTime = DateTime.Now;
	}

    #region loadDump 函数

    public void loadJson(JSONObject json)
    {
        if (json != null)
        {
            this.dateLastCollectReward = json.GetField("dateLastCollectReward").i;
            this.daysContinuous = (int)json.GetField("daysContinuous").i;
        }
    }

    public JSONObject dumpJson()
    {
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("dateLastCollectReward", this.dateLastCollectReward);
        data.AddField("daysContinuous", this.daysContinuous);
        return data;
    }
    #endregion
}
