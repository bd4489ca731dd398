/*
 * Keeps the player's lifetime statistics: running counters, high-water marks, login-day and
 * play-time bookkeeping, and per-id counters for colonised planets, engine max levels and skill
 * use. Game events call the Tap, Pass, On…Changed and ReturnEarth methods, and some of these also
 * push task progress or analytics events. Timestamps are DateTime binary longs, and LogPlayTime
 * compares the last recorded time with _dateLogin, which is set at construction and on
 * ReturnGameFromPause. MultiplierReturnEarth feeds MDSkillTap's tap value. All state round-trips
 * through loadJson and dumpJson, most doubles as strings, and SetupRelationship logs time before
 * uploading the dump.
 */
using System.Collections.Generic;
using System;

public class Statistic : IJsonPersistable
{
    #region 序列化对象定义
    /// <summary>
    /// Int ID对应的计数器
    /// </summary>
    public class Counter : IJsonPersistable
    {
        public int id;
        public double count;
        /// <summary>
        /// Used by the loaders, which fill it afterwards through loadJson.
        /// </summary>
        public Counter() { }
        public Counter(int id, double count)
        {
            this.id = id;
            this.count = count;
        }
        public void AddCount()
        {
            count++;
        }
        public void loadJson(JSONObject json)
        {
            // A null json leaves the fields as they are, so a fresh Counter stays at id 0 and
            // count 0.
            if (json == null)
                return;
            this.id = (int)json.GetField("id").i;
            this.count = double.Parse(json.GetField("count").str);
        }

        public JSONObject dumpJson()
        {
            var jsonCounter = new JSONObject(JSONObject.Type.OBJECT);
            jsonCounter.AddField("id", this.id);
            jsonCounter.AddField("count", this.count.ToString());
            return jsonCounter;
        }
    }
    #endregion

    #region private members
    /// <summary>
    /// Start of this session or of the last resume, as a ToBinary long; LogPlayTime measures up to
    /// it, and dumpJson saves it as dateLastGame.
    /// </summary>
    private long _dateLogin;
    public double realPlayTime; //真实游戏时长
    public double consumeHC;    //消耗的付费货币
    /// <summary>
    /// Both dates are DateTime.ToBinary values taken from UtcNow.
    /// </summary>
    public long dateFirstGame;  //第一次玩的日期
    public long dateLastGame;   //上一次玩的日期
    /// <summary>
    /// Reset or raised by LogPlayTime when the login date moves on.
    /// </summary>
    private long _daysHaveContinues;    //连续天数
    private double _daysHaveLogin;      //累计游戏天数
    public double countShare;   //分享统计
    public double maxDistance;      //最大飞行距离
    public double maxSpeed;         //最大飞行速度
    public double countCoin;        //获得总金币
    public double maxCoin;          //最大拥有的金币数目
    public double countTapScreen;   //屏幕点击次数
    public double countTapFallingStone;     //英雄玩法点击陨石的累计次数
    public double countTapVideoShip;        //英雄玩法隕石:广告船的累计点击
    public double countTapBlackHole;        //英雄玩法点击黑洞的累计次数
    public double countReturnEarth;     //回到地球累计次数
	public double countResearchUpgrade; //科研累计提升等级
    public double maxHistoryPlanetId;  //历史波及星球的最大ID
    private double _countPassPlanet;        //通过行星的累计数，和当前target ID无关，用于计算人类殖民进度
    private double _prestigeHuman;        //当前人类人口数
    private double _totalPrestigeHuman;       //累计人类殖民后人口加成
    /// <summary>
    /// Only ever raised, by ReturnEarth, and starts at the neutral factor 1.0.
    /// </summary>
    private double _multiplierReturnEarth;      //回到地球加成总倍率

    public double countEnginesUpgrade;  //引擎累计升级次数
    /// <summary>
    /// High-water mark of CurAllEngineLevels, raised whenever MaxAllEngineLevels is read.
    /// </summary>
    private double _maxAllEngineLevels;  //引擎曾经最高综合等级
    #endregion

    #region 属性
    public double CountPassPlanet { get { return _countPassPlanet; } }    //通过的行星数量
    public double PrestigeHuman { get { return _prestigeHuman; } set { _prestigeHuman = value; } }        //人类数量
    public double TotalPrestigeHuman { get { return _totalPrestigeHuman; } set { _totalPrestigeHuman = value; } }       //累计人类
    /// <summary>
    /// MDSkillTap multiplies each tap by this value.
    /// </summary>
    public double MultiplierReturnEarth { get { return _multiplierReturnEarth; } }
    public double MaxAllEngineLevels     //最高引擎等级
    {
		get
		{
            // Reading this getter updates the stored maximum: engines at levels 3 and 5 sum to 8,
            // which replaces a stored 6.
            if(CurAllEngineLevels>_maxAllEngineLevels)
              _maxAllEngineLevels = CurAllEngineLevels;
            return _maxAllEngineLevels;
		}
    }

    public long CurAllEngineLevels     //当前引擎等级
    {
        get
        {
            // This sums the level of every engine on Escape.Game.ship, which must exist; with no
            // engines it returns 0.
            int Lv = 0;
            var engines = Escape.Game.ship.engines;
            foreach(var engine in engines)
            {
                Lv += engine.level;
            }

            return Lv;
        }
    }

    /// <summary>
    /// 技能使用总数
    /// </summary>
    public double CountSkillUsed
    {
        get
        {
            // All per-skill counters are summed; an empty dictionary gives 0.
            double countUsed = 0;
            foreach(var counter in dictSkillUsedCount.Values)
            {
                countUsed += counter.count;
            }
            return countUsed;

        }
    }

    public long DaysHavePlay //第几天玩的
    {
        get
        {
            var dateNow = DateTime.UtcNow;
            // The stored value came from UtcNow, so ToUniversalTime leaves it unchanged; whole
            // days are truncated, so 36 hours counts as 1.
            var span= dateNow.Subtract(DateTime.FromBinary(dateFirstGame).ToUniversalTime());
            return (long)span.TotalDays;
        }
    }

    public long DaysContinuous    //连续游戏天数
    {
        get
        {
            return _daysHaveContinues;
        }
    }

    public double DaysHaveLogin     //已经游戏天数
    {
        get
        {
            return _daysHaveLogin;
        }
    }

    #endregion
    #region 统计的dictionary
    /// <summary>
    /// 历史累计殖民人数
    /// PlanetID-人
    /// </summary>
    public Dictionary<int, Counter> dictPlanetPrestigeCount = new Dictionary<int, Counter>();
    /// <summary>
    /// 各个引擎最高升级等级记录
    /// </summary>
    public Dictionary<int, Counter> dictEngineMaxLevel = new Dictionary<int, Counter>();
    /// <summary>
    /// 各个技能使用计数
    /// </summary>
    public Dictionary<int, Counter> dictSkillUsedCount = new Dictionary<int, Counter>();
#endregion

#region public methods
    public Statistic()
    {
        // The login, first-game and last-game times all start at now, so a first LogPlayTime adds
        // almost no play time and no login day.
        _dateLogin = DateTime.UtcNow.ToBinary();
        realPlayTime = 0;
        consumeHC = 0;
        dateFirstGame = DateTime.UtcNow.ToBinary();
        dateLastGame = DateTime.UtcNow.ToBinary();
        _daysHaveContinues = 0;
        _daysHaveLogin = 0;
        countShare = 0;
        maxDistance = 0;
        // Starting at the ship's initial speed means OnSpeedChanged records only speeds above it.
        maxSpeed = Global.ShipInitSpeed;
        countCoin = 0;
        maxCoin = 0;
        countTapScreen = 0;
        countTapFallingStone = 0;
        countTapVideoShip = 0;
        countTapBlackHole = 0;
        countReturnEarth = 0;
        _countPassPlanet = 0;
        _prestigeHuman = 0;
        _totalPrestigeHuman = 0;
        // 1.0 leaves tap values unscaled until a return to Earth raises it.
        _multiplierReturnEarth = 1.0;
        countResearchUpgrade = 0;
        // Planet ids start at 1, so ArrivedPlanet(1) fires no analytics event.
        maxHistoryPlanetId = 1;
        countEnginesUpgrade = 0;
    }

    /// <summary>
    /// 点击屏幕
    /// </summary>
    public void TapScreen()
    {
        countTapScreen++;
		// Each screen tap also advances TaskTap progress by one.
		Escape.Game.taskSys.UpgradeProgress(SDTask.Class.TaskTap,1);
    }

    /// <summary>
    /// 点击陨石
    /// </summary>
    public void TapFallingStone()
    {
        countTapFallingStone++;
        Escape.Game.taskSys.UpgradeProgress(SDTask.Class.TaskAsteroid, 1);
    }

    /// <summary>
    /// 点击视频船
    /// </summary>
    public void TapVideoShip()
    {
        // Video ship taps are only counted; they push no task progress.
        countTapVideoShip++;
    }

    public void TapBlackHole()
    {
        countTapBlackHole++;
        Escape.Game.taskSys.UpgradeProgress(SDTask.Class.TaskBlackHole, 1);
    }

    /// <summary>
    /// 通过一个星球
    /// </summary>
    public void PassPlanet()
    {
        // This keeps growing across returns to Earth and is not tied to the current target id.
        _countPassPlanet++;
    }

    public void PassNPlanetWhenOffline(int amount)
    {
        // The whole offline amount is added in one step.
        _countPassPlanet += amount;
    }
    /// <summary>
    /// 通过galaxy场景的数据重新校正worldId，因为旧存档文件会存在误差
    /// </summary>
    public void CheckPassPlanetAmount(int curTargetID)
    {
        // This is a lower bound only: with PRESTIGE_PLANET as P, 2 returns and target 5, the floor
        // is 2P + 4, and a larger count is kept.
        double minPassed = Global.PRESTIGE_PLANET * countReturnEarth + curTargetID - 1;
        if (_countPassPlanet < minPassed)
            _countPassPlanet = minPassed;
    }

    /// <summary>
    /// 该行星的累计殖民数
    /// </summary>
    public double PrestigeCountByPlanet(int planetId)
    {
        Counter cPosPlanet;
        // A planet never colonised reports 0.
        if(dictPlanetPrestigeCount.TryGetValue(planetId,out cPosPlanet))
        {
            return cPosPlanet.count;
        }
        return 0;
    }

    /// <summary>
    /// 回到地球产生了人类
    /// </summary>
    public void ReturnEarth(double human)
    {
        // The highest multiplier ever reached is kept, so a weaker trip does not lower it.
        var rate = Escape.Game.ship.MultiplierPrestige();
        if (rate > _multiplierReturnEarth)
            _multiplierReturnEarth = rate;

        // The current population is replaced while the total accumulates.
        _prestigeHuman = human;
        _totalPrestigeHuman += human;
        
        countReturnEarth++;

        Counter cPosPlanet;
        // The planet credited is the one just before the current target.
        int currentID = Escape.Game.ship.currentTarget.id - 1;
        if (dictPlanetPrestigeCount.TryGetValue(currentID, out cPosPlanet))
        {
            cPosPlanet.AddCount();
        }
        else
        {
            // A first colonisation of this planet starts its counter at 1.
            cPosPlanet = new Counter(currentID, 1);
        }
        // Writing back is needed for the new-counter case; for an existing counter it stores the
        // same object again.
        dictPlanetPrestigeCount[currentID] = cPosPlanet;

        // Progression names are the return count and the furthest planet id; the population is
        // truncated to int as the score.
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete,
            countReturnEarth.ToString(),maxHistoryPlanetId.ToString(),String.Empty,(int)PrestigeHuman);
    }

    public void OnDistanceChanged(double newDis)
    {
        // Equal or lower distances leave the record alone; the same high-water rule applies to
        // speed and coins below.
        if (newDis <= maxDistance)
            return;
        maxDistance = newDis;
    }

    public void OnSpeedChanged(double newSpeed)
    {
        if (newSpeed <= maxSpeed)
            return;
        maxSpeed = newSpeed;
    }

    public void OnCoinsChanged(double newCoins)
    {
        if (newCoins <= maxCoin)
            return;
        maxCoin = newCoins;
    }

    public void CollectCoins(double coin)
    {
        // This only adds to the lifetime total; the coin peak is tracked separately by
        // OnCoinsChanged.
        countCoin += coin;
    }
	
	/// <summary>
    /// 开启/进一步升级科技统计
    /// </summary>
    public void ResearchUpgrade(double deltaLevel)
    {
        // One call may add several levels at once.
        countResearchUpgrade += deltaLevel;
    }

    public void ArrivedPlanet(int planetId)
    {
        // Only a new furthest planet raises the record and sends analytics, so revisiting planets
        // sends nothing.
        if(maxHistoryPlanetId<planetId)
        {
            maxHistoryPlanetId = planetId;

            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete,
                countReturnEarth.ToString(), maxHistoryPlanetId.ToString(), string.Empty,(int)PrestigeHuman);
        }

    }

    public void ShareOnce()
    {
        countShare++;
    }
    /// <summary>
    /// 使用过技能
    /// </summary>
    /// <param name="id">Skill type</param>
    public void SkillUsed(int id)
    {
        Counter cSkillUsed;
        // Same counting pattern as planet colonisation: the first use creates a counter at 1, and
        // later uses add 1.
        if (dictSkillUsedCount.TryGetValue(id,out cSkillUsed))
        {
            cSkillUsed.AddCount();
        }
        else
        {
            cSkillUsed = new Counter(id, 1);
        }
        dictSkillUsedCount[id] = cSkillUsed;
    }

    /// <summary>
    /// 某个技能总计使用次数
    /// </summary>
    /// <returns>The used count.</returns>
    /// <param name="id">技能ID</param>
    public double SkillUsedCount(int id)
    {
        Counter cSkillUsed;
        // A skill never used reports 0.
        if (dictSkillUsedCount.TryGetValue(id, out cSkillUsed))
        {
            return cSkillUsed.count;
        }
        return 0;
    }

    /// <summary>
    /// 引擎升级 最高等级统计
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="newLv">New lv.</param>
    public void EngineUpgrade(int id, double newLv)
    {
        Counter cMaxLvEngine;
        // A known engine only raises its stored level; a lower newLv is ignored.
        if (dictEngineMaxLevel.TryGetValue(id, out cMaxLvEngine))
        {
            if (cMaxLvEngine.count < newLv)
                cMaxLvEngine.count = newLv;
        }
        else
        {
            // The first report for an engine stores newLv as it is.
            cMaxLvEngine = new Counter(id, newLv);
        }
        dictEngineMaxLevel[id] = cMaxLvEngine;
    }

    public void SetupRelationship()//发请求之前 设置好相关的数据
    {
        // The order matters: time and day counters are logged first and the engine maximum is
        // frozen, so the uploaded dump is current; the upload result is ignored.
        LogPlayTime();
        _maxAllEngineLevels = MaxAllEngineLevels;
        API.SaveStatisticData(dumpJson(), (reslt) => { return; });
    }

    public void LogPlayTime()
    {
        // Both times are read back from binary as UTC.
        DateTime dateLast = DateTime.FromBinary(dateLastGame).ToUniversalTime();
        DateTime dateLogin = DateTime.FromBinary(_dateLogin).ToUniversalTime();

        // Only calendar dates are compared for the day counters.
        var now = dateLogin.Date;
        var last = dateLast.Date;

        var span = now.Subtract(last);
        // Dates more than one day apart reset the streak, exactly one day apart extend it, and the
        // same day leaves it as it is; last Monday 23:00 and login Tuesday 01:00 add one, while
        // Monday to Thursday resets it.
        if (span.TotalDays > 1) //连续天数计算
           _daysHaveContinues = 0;
        else if (last.AddDays(1) == dateLogin.Date)
            _daysHaveContinues++;

        // Login days grow at most once for each new calendar date.
        if (dateLast.Date < dateLogin.Date) //累积登录天数
            _daysHaveLogin++;
            
        // Play time grows by the gap from the last recorded time to this login, so a second call
        // in the same session adds nothing.
        realPlayTime += dateLogin.Subtract(dateLast).TotalSeconds;
        // The streak, the login days and the play time all measure from this stamp on the next
        // call.
        dateLastGame = _dateLogin;
    }

    /// <summary>
    /// 从后台恢复（上次统计时间）
    /// </summary>
    public void ReturnGameFromPause()
    {
        // On resume, the login time moves to now before logging, so the gap since the last stamp
        // is added.
        _dateLogin = DateTime.UtcNow.ToBinary();
        LogPlayTime();
    }
#endregion

#region JSON序列化
    public void loadJson(JSONObject json)
    {
        // A null json keeps the constructor defaults; apart from totalColonizer and
        // dictPlanetPrestigeCount, every field is read without a presence check.
        if (json == null)
            return;
        realPlayTime = double.Parse(json.GetField("realPlayTime").str);
        consumeHC = double.Parse(json.GetField("consumeHC").str);
        countShare = double.Parse(json.GetField("countShare").str);
        // The dates and the streak are read as integer fields, matching how dumpJson writes them
        // as numbers rather than strings.
        dateFirstGame = json.GetField("dateFirstGame").i;
        dateLastGame = json.GetField("dateLastGame").i;
        _daysHaveContinues = json.GetField("daysHaveContinues").i;
        _daysHaveLogin = double.Parse(json.GetField("daysHaveLogin").str);
        maxDistance = double.Parse(json.GetField("maxDistance").str);
        maxSpeed = double.Parse(json.GetField("maxSpeed").str);
        countCoin = double.Parse(json.GetField("countCoin").str);
        maxCoin = double.Parse(json.GetField("maxCoin").str);
        countTapScreen = double.Parse(json.GetField("countTapScreen").str);
        countTapFallingStone = double.Parse(json.GetField("countTapFallingStone").str);
        countTapVideoShip = double.Parse(json.GetField("countTapVideoShip").str);
        countTapBlackHole = double.Parse(json.GetField("countTapBlackHole").str);
        countReturnEarth = double.Parse(json.GetField("countReturnEarth").str);
        _countPassPlanet = double.Parse(json.GetField("countPassPlanet").str);
        _prestigeHuman = double.Parse(json.GetField("colonizer").str);
        // If totalColonizer is missing or does not parse, it falls back to the current population.
        if (!json.HasField("totalColonizer") || !double.TryParse(json.GetField("totalColonizer").str, out _totalPrestigeHuman))
            _totalPrestigeHuman = _prestigeHuman;
        _multiplierReturnEarth = double.Parse(json.GetField("rateReturnEarth").str);
        countResearchUpgrade = double.Parse(json.GetField("countHistoryResearch").str);
        maxHistoryPlanetId = double.Parse(json.GetField("maxHistoryPlanetId").str);
		
		if(json.HasField("dictPlanetPrestigeCount"))
		{
			JSONObject jsonPrestige = json.GetField("dictPlanetPrestigeCount");
			foreach (var item in jsonPrestige.list)
			{
				var cs = new Counter();
				cs.loadJson(item);
				// Dictionary.Add throws if an id repeats or is already present, so this expects a
				// fresh object loaded once; the same holds for the two lists below.
				dictPlanetPrestigeCount.Add(cs.id, cs);
			}
		}
        
        countEnginesUpgrade = double.Parse(json.GetField("countEngineUpgrade").str);
        _maxAllEngineLevels = double.Parse(json.GetField("maxAllEngineLevels").str);

        JSONObject jsonMaxLv = json.GetField("dictEngineMaxLevel");
        foreach (var item in jsonMaxLv.list)
        {
            var cs = new Counter();
            cs.loadJson(item);
            dictEngineMaxLevel.Add(cs.id, cs);
        }

        JSONObject jsonSkills = json.GetField("dictSkillUsedCount");
        foreach (var item in jsonSkills.list)
        {
            var cSkills = new Counter();
            cSkills.loadJson(item);
            dictSkillUsedCount.Add(cSkills.id, cSkills);
        }

    }

    /// <summary>
    /// Doubles are written as strings, the dates and streak as numbers, and each dictionary as an
    /// array of Counter objects.
    /// </summary>
    public JSONObject dumpJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.AddField("realPlayTime", realPlayTime.ToString());
        json.AddField("consumeHC", consumeHC.ToString());
        json.AddField("countShare", countShare.ToString());
        json.AddField("dateFirstGame", dateFirstGame);          //统计的真实时间
        // The session start is saved as the last game time, so the next load measures from this
        // login.
        json.AddField("dateLastGame", _dateLogin);
        json.AddField("daysHaveContinues", DaysContinuous);
        json.AddField("daysHaveLogin", _daysHaveLogin.ToString());
        json.AddField("maxDistance", maxDistance.ToString());
        json.AddField("maxSpeed", maxSpeed.ToString());
        json.AddField("countCoin", countCoin.ToString());
        json.AddField("maxCoin", maxCoin.ToString());
        json.AddField("countTapScreen", countTapScreen.ToString());
        json.AddField("countTapFallingStone", countTapFallingStone.ToString());
        json.AddField("countTapVideoShip", countTapVideoShip.ToString());
        json.AddField("countTapBlackHole", countTapBlackHole.ToString());
        json.AddField("countReturnEarth", countReturnEarth.ToString());
        json.AddField("countPassPlanet", _countPassPlanet.ToString());
        json.AddField("colonizer", _prestigeHuman.ToString());
        json.AddField("totalColonizer", _totalPrestigeHuman.ToString());
        json.AddField("rateReturnEarth", _multiplierReturnEarth.ToString());
        json.AddField("countHistoryResearch", countResearchUpgrade.ToString());
        json.AddField("maxHistoryPlanetId", maxHistoryPlanetId.ToString());
		
		var jsonPrestige = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var item in dictPlanetPrestigeCount.Values)
            jsonPrestige.Add(item.dumpJson());
        json.AddField("dictPlanetPrestigeCount",jsonPrestige);
		

        json.AddField("countEngineUpgrade", countEnginesUpgrade.ToString());
        // Writing through the property also raises _maxAllEngineLevels to the current engine
        // total.
        json.AddField("maxAllEngineLevels", MaxAllEngineLevels.ToString());

        var jsonEngine = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var item in dictEngineMaxLevel.Values)
            jsonEngine.Add(item.dumpJson());
        json.AddField("dictEngineMaxLevel",jsonEngine);

        var jsonSkills = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var item in dictSkillUsedCount.Values)
            jsonSkills.Add(item.dumpJson());
        json.AddField("dictSkillUsedCount",jsonSkills);

        return json;
    }
#endregion
}
