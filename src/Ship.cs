/*
 * Models the ship's run along an ordered series of targets and the SC it earns. OnUpdate
 * dispatches on State each frame. Straight advances distance by speed and pays SC; arrival clamps
 * distance and switches to Looping or AutoPassing, which pay at the planet rate without moving;
 * AheadToNextTarget returns to Straight. OnStaticDataLoaded must run before loadJson, which finds
 * engines by id, and SetupRelationship then rebuilds the boost and human modifiers that are not
 * saved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BrideRia;

public class Ship : IJsonPersistable
{
	/// <summary>
	/// Event names posted through NotificationCenter. The enter, leave and launch-complete events
	/// pass this ship, and the skill-boost event passes the modifier key.
	/// </summary>
	public const string Notify_ShipEnterPlanet = "Notify_ShipEnterPlanet";
	public const string Notify_ShipLeavePlanet = "Notify_ShipLeavePlanet";
	public const string Notify_EnginesSkillBoostChanged = "Notify_EnginesSkillBoostChanged";
	public const string Notify_ShipLaunchComplete = "Notify_ShipLaunchComplete";

	public enum State
	{
		Stopped,        // 停止,等待发射
		Setup = Stopped, // on the launch pad
		Launching,		// 正在发射,正在减速
		Straight,		// 直线前进,SC产生中
		Looping,		// 正在在星球内运行,应该在此时进行探索,SC产生间隔时间为0
		AutoPassing,	// 自动冲刺中, SC产生间隔时间为0
	}

	public List<MDEngine> engines = new List<MDEngine> ();

	/// <summary>
	/// SC earned per unit of distance before multipliers; it is reset to Global.SHIP_SC_RATE on
	/// each static data load.
	/// </summary>
	public double scRate;
	/// <summary>
	/// Unlike distance, totalDistance is never reset by ReturnEarth; distance is the position
	/// within the current run that targets are compared against.
	/// </summary>
	public double totalDistance;
	public double distance;
	public State status;
	public SDTarget currentTarget;
	public bool haveExploreCurPlanet;
	public SDTarget lastCanLiveTarget;

	/// <summary>
	/// SC and skill multiply their entries starting from 1, while human adds its entries starting
	/// from 0.
	/// </summary>
	public Modifiable<double> modifySCMultiplier = new Modifiable<double> (1, (a, b) => a * b);
	public Modifiable<double> modifyHumanMultiplier = new Modifiable<double> (0, (a, b) => a + b);
	public Modifiable<double> modifySkillMultiplier = new Modifiable<double> (1, (a, b) => a * b);

	/// <summary>
	/// Bonus speeds of taps in progress, added unscaled to CurrentSpeed.
	/// </summary>
	private Queue<double> _tapSpeed = new Queue<double>();

	/// <summary>
	/// Each entry b scales the running value by 1 + b, so entries 0.1 and 0.2 give 1 × 1.1 × 1.2 =
	/// 1.32.
	/// </summary>
	public Modifiable<double> modifyOfflineSpeed = new Modifiable<double>(1, (a,b)=>a*(1+b));
	public Modifiable<double> modifyOfflineSCRate = new Modifiable<double>(1, (a,b)=>a*(1+b));

	public Ship ()
	{
		status = State.Stopped;
		totalDistance = 0;
		distance = 0;
	}

	public double CurrentSpeed {
		get {
			return CalcTotalSpeed ();
		}
	}

	public double SpeedWithoutSkill {
		get { 
			return CalcSpeedWithoutSkill ();
		}
	}

	public void OnUpdate (float deltaTime)
	{
		switch (status) {
		case State.Stopped:
		case State.Launching:
			break;
		case State.Straight:
			Update_Straight (deltaTime);
			break;
		case State.Looping:
		case State.AutoPassing:
			Update_Looping (deltaTime);
			break;
		}
		Escape.Game.statistic.OnDistanceChanged (totalDistance);
		Escape.Game.statistic.OnSpeedChanged (CurrentSpeed);
	}

	public void Advance (double distance)
	{
		// Only Straight moves the ship, and this path does no arrival check, so callers must
		// handle crossing a target.
		if (status == State.Stopped || status == State.Launching) {
			return;
		}
		if (status == State.Looping || status == State.AutoPassing) {
			return;
		}
		totalDistance += distance;
		this.distance += distance;
	}

	// 计算行进速度
	public double CalcTotalSpeed ()
	{
		// Only the base term is scaled by the skill multiplier, because engine speed carries its
		// own skill boost and tap speed is added as is. With base 10, return multiplier 2, skill
		// 1.5, engines 5 and taps 3, speed is 10 × 2 × 1.5 + 5 + 3 = 38.
		double speed = Global.SHIP_INIT_SPEED * Escape.Game.statistic.MultiplierReturnEarth * modifySkillMultiplier.ModifiedValue;

		speed += CalcEnginesSpeed ();

		speed += CalcSkillTapSpeed ();

		return speed;
	}

	public double CalcSpeedWithoutSkill()
	{
		// Drops the skill multiplier and tap speeds; offline and time-shift income use this path.
		double speed = Global.SHIP_INIT_SPEED * Escape.Game.statistic.MultiplierReturnEarth;
		speed += CalcEnginesSpeedWithoutSkill ();
		return speed;
	}

	public double CalcDistance (double deltaTime)
	{
		return CurrentSpeed * deltaTime;
	}

	public double CalcDistanceWithoutSkill (double deltaTime)
	{
		return SpeedWithoutSkill * deltaTime;
	}

	// 计算挣钱数额
	public double CalcMoney (double deltaTime)
	{
		double distance = CalcDistance (deltaTime);
	
		return CalcMoneyByDistance (distance);
	}

	public double CalcMoneyWithoutSkill (double deltaTime)
	{
		double dis = CalcDistanceWithoutSkill (deltaTime);
		return CalcMoneyByDistanceWithouthSkill (dis);
	}

	public double CalcMoneyByDistance (double distance)
	{
		// Travelling 100 at scRate 0.5 with SC multiplier 2 pays 100.
		return distance * scRate * modifySCMultiplier;
	}

	private double CalcMoneyByDistanceWithouthSkill (double distance)
	{
		return distance * scRate;
	}

	private double CalcMoneyInPlanet(double distance)
	{
		return CalcMoneyByDistance (distance) * Global.PLANET_SC_RATE_MULTIPLIER;
	}

	private double CalcMoneyInPlanetWithoutSkill (double distance)
	{
		return CalcMoneyByDistanceWithouthSkill(distance) * Global.PLANET_SC_RATE_MULTIPLIER;
	}

	private void Update_Straight (double deltaTime)
	{
		double deltaDistance = CalcDistance (deltaTime);
		// Remembers the position before moving so that a clamped arrival pays only the distance
		// actually covered.
		double last = distance;

		totalDistance += deltaDistance;
		distance += deltaDistance;

		bool arrived = CheckArriveTarget ();
		if (arrived) {// 到目标点
			// CheckArriveTarget has pulled distance back to the target, so only distance - last is
			// paid. Starting at 90 with target 100 and a step of 15, 10 units are paid, not 15.
			Escape.Game.player.AddCurrency (Player.Currency.SC, CalcMoneyByDistance (distance - last), LogSource.DEBUG, -1);
		} else {
			Escape.Game.player.AddCurrency (Player.Currency.SC, CalcMoney (deltaTime), LogSource.DEBUG, -1);
		}
	}
		
	private void Update_Looping (double deltaTime)
	{
		double money = CalcMoneyInPlanet (CalcDistance (deltaTime));

		Escape.Game.player.AddCurrency (Player.Currency.SC, money, LogSource.DEBUG, -1);
	}

	#region implemented abstract members of IJsonPersistable

	public void OnStaticDataLoaded ()
	{
		// scRate由多种因素决定,在加载静态数据时初始化一部分
		// 但它仍然是可变的.
		scRate = Global.SHIP_SC_RATE;
		engines.Clear ();

		for (int i = 0; i < Escape.Game.engineDataManager.objects.Count; i++) {
			MDEngine engine = new MDEngine (Escape.Game.engineDataManager.objects [i]);
			engines.Add (engine);
		}
	}

	public void loadJson (JSONObject json)
	{
		// Without save data the fields keep their values, but the current target is still derived
		// from distance below.
		if (json != null) {
			JSONObject engines = json.GetField ("engines");
			foreach (JSONObject jsonEngine in engines.list) {
				int engineId = (int)jsonEngine.GetField ("id").i;
				MDEngine engine = this.engines.Find (md => md.id == engineId);
				engine.loadJson (jsonEngine);
			}

			totalDistance = double.Parse (json.GetField ("totalDistance").str);
			distance = double.Parse (json.GetField ("distance").str);
			// Status is stored by name, and dumpJson never writes Launching or AutoPassing.
			status = (State)System.Enum.Parse (typeof(State), json.GetField ("status").str);
			haveExploreCurPlanet = json.GetField ("haveExplored").b;
			lastCanLiveTarget = Escape.Game.targetDataManager.GetObjectByID ((int)json.GetField ("lastCanLiveTarget").i);

		}

		// The current target is not saved; each load looks it up from the restored distance.
		currentTarget = Escape.Game.targetDataManager.GetTargetByDistance (distance);
		Escape.Game.statistic.CheckPassPlanetAmount (this.currentTarget.id);
	}

	public JSONObject dumpJson ()
	{
		JSONObject enginesJson = new JSONObject (JSONObject.Type.ARRAY);
		for (int i = 0; i < engines.Count; i++) {
			enginesJson.Add (engines [i].dumpJson ());
		}
		JSONObject root = new JSONObject (JSONObject.Type.OBJECT);
		root.AddField ("engines", enginesJson);
		root.AddField ("totalDistance", totalDistance.ToString ());
		root.AddField ("distance", distance.ToString ());
		root.AddField ("haveExplored", haveExploreCurPlanet);
		root.AddField ("lastCanLiveTarget", lastCanLiveTarget != null ? lastCanLiveTarget.id : -1);

		State dumpState = status;
		// Launching and AutoPassing are saved as Straight, so a reloaded ship resumes normal
		// travel.
		if (status == State.AutoPassing || status == State.Launching) {
			dumpState = State.Straight;
		}
		root.AddField ("status", System.Enum.GetName (typeof(State), dumpState));


		return root;
	}

	public void SetupRelationship ()
	{
		foreach (MDEngine engine in engines) {
			engine.SetupRelationship ();
		}

		// 根据最低引擎等级查找对应的提升比例.
		List<SDEngineBoost> minLevelBoosts = Escape.Game.engineBoostDataManger.GetBoostsByLevel (CurMinEngineLevel ());
		foreach (SDEngineBoost boost in minLevelBoosts) {
			foreach (MDEngine engineMD in engines) {
				engineMD.modifyBoost.SetModifier ("All" + boost.level, boost.allBoost);
			}
		}

		// Restores a human multiplier entry for each livable planet up to the last one reached,
		// using the same "Planet" plus id key as ExploreCurPlanet.
		if (lastCanLiveTarget != null) {
			List<SDPlanet> livePlanets = Escape.Game.planetDataManager.GetCanLivePlanetsBeforeTarget (lastCanLiveTarget);
			foreach (SDPlanet planet in livePlanets) {
				modifyHumanMultiplier.SetModifier ("Planet" + planet.id, planet.live);
			}
		}

	}

	public double CalcSkillTapSpeed ()
	{
		double val = 0;
		foreach (double speed in _tapSpeed) {
			val += speed;
		}
		return val;
	}

	public void StartOneTapWithSpeed (double speed)
	{
		_tapSpeed.Enqueue (speed);
	}

	public void FinishOneTap()
	{
		// Removes the oldest queued speed, whichever tap ended; an empty queue is left alone.
		if (_tapSpeed.Count > 0) {
			_tapSpeed.Dequeue ();
		}
	}

	public void SetSkillModifier (string key, double modifier)
	{
		// One key drives both the ship's base-speed multiplier and each engine's skill boost, so
		// Set and Remove must use the same key.
		modifySkillMultiplier.SetModifier (key, modifier);

		foreach (MDEngine engine in engines) {
			engine.modifySkillBoost.SetModifier (key, modifier);
		}

		NotificationCenter.PostEvent (Notify_EnginesSkillBoostChanged, key);
	}

	public void RemoveSkillModifier (string key)
	{
		modifySkillMultiplier.RemoveModifier (key);

		foreach (MDEngine engine in engines) {
			engine.modifySkillBoost.RemoveModifier (key);
		}

		NotificationCenter.PostEvent (Notify_EnginesSkillBoostChanged, key);
	}

	#endregion


	public void AddIncomeBySkillTimeShift (double time)
	{
		// Converts time with skill-free speed, scales it by the offline speed modifier, then
		// settles it like offline travel.
		double dis = CalcDistanceWithoutSkill (time) * modifyOfflineSpeed;

		AddOfflineIncome (dis);
	}

	// 以下是引擎相关的内容

	public double CalcEnginesSpeed ()
	{
		double speedSum = 0;

		foreach (MDEngine engine in engines) {
			if (engine.level < 1) {
				continue;
			}
			speedSum += engine.Speed;
		}
		return speedSum;
	}

	public double CalcEnginesSpeedWithoutSkill()
	{
		double speedSum = 0;

		foreach (MDEngine engine in engines) {
			if (engine.level < 1) {
				continue;
			}
			speedSum += engine.SpeedWithoutSkill;
		}
		return speedSum;
	}

	public MDEngine GetEngineByID (int id)
	{
		return engines.Find (obj => obj.model.id == id);
	}

	public int CurMinEngineLevel ()
	{
		// With no engines, the result stays Int32.MaxValue.
		int minLevel = System.Int32.MaxValue;
		foreach (MDEngine md in engines) {
			if (md.level < minLevel) {
				minLevel = md.level;
			}
		}
		return minLevel;
	}

	// 计算当前的星球
	// 如当前星球距离已经超过setTarget的距离,则进入目标星球并停止探索
	public bool CheckArriveTarget ()
	{
		if (currentTarget.IsEndless) {
			return false;
		}
		if (distance >= currentTarget.distance) {
			// 初始化准备探索
			double arriveOffset = distance - currentTarget.distance;
			distance = currentTarget.distance;
			totalDistance -= arriveOffset;

			// 判定是否需要探索
			SDPlanet planet = Escape.Game.planetDataManager.GetPlanetByTarget (currentTarget);
			// Planets that need exploring switch to Looping; all others go to AutoPassing.
			bool needExplore = Escape.Game.planetSys.JudgeNeedExplore (planet);
			if (needExplore) {
				status = State.Looping;
			} else {
				status = State.AutoPassing;
			}

			NotificationCenter.PostEvent (Notify_ShipEnterPlanet, this);
			OperateLogManager.Instance.LogArrivedPlanet (this.currentTarget.id);

			Escape.Game.statistic.ArrivedPlanet (currentTarget.id);
			return true;
		}
		return false;
	}

	public List<SDAlien> ExploreCurPlanet ()
	{
		if (currentTarget.IsEndless) {
			return null;
		}
		haveExploreCurPlanet = true;
		SDPlanet planet = Escape.Game.planetDataManager.GetPlanetByTarget (currentTarget);

		// A livable planet replaces the last livable target only if none is set or its distanceID
		// is above that target's id. Its live value is then added as a human multiplier entry.
		if (planet.live > 0) {
			if ((lastCanLiveTarget != null && planet.distanceID > lastCanLiveTarget.id) || lastCanLiveTarget == null) {
				lastCanLiveTarget = currentTarget;
				modifyHumanMultiplier.SetModifier ("Planet" + planet.id, planet.live);
			}
		}
		return planet.Loot.LootAliens ();
	}

	public void ShipBeginLeavePlanet ()
	{
		NotificationCenter.PostEvent (Notify_ShipLeavePlanet, this);
	}

	public void AheadToNextTarget ()
	{
		SDTarget target = Escape.Game.targetDataManager.GetNextTarget (currentTarget);
		currentTarget = target;
		status = State.Straight;
		haveExploreCurPlanet = false;

		Escape.Game.statistic.PassPlanet ();
	}

	public bool CanPrestige ()
	{
		// Prestige needs an endless target, or a target beyond both Global.PRESTIGE_PLANET and
		// statistic.maxHistoryPlanetId.
		return currentTarget.IsEndless || (currentTarget.id > Global.PRESTIGE_PLANET && currentTarget.id > Escape.Game.statistic.maxHistoryPlanetId);
	}

	public void ReturnEarth ()
	{
		// Resets engines, position, state, target, the three run modifiers and taps.
		// totalDistance, lastCanLiveTarget and the offline modifiers are kept.
		foreach (MDEngine engine in engines) {
			engine.ReturnEarth ();
		}
		distance = 0;
		status = State.Stopped;
		haveExploreCurPlanet = false;
		currentTarget = Escape.Game.targetDataManager.GetTargetByDistance (distance);

		modifySCMultiplier.ClearModifiers ();
		modifyHumanMultiplier.ClearModifiers ();
		modifySkillMultiplier.ClearModifiers ();
		_tapSpeed.Clear ();
	}

	//计算当前可飞升的人类数量
	public double AmountOfPrestigeHuman ()
	{
		// Uses the PrestigeHuman of the target that GetLastTarget returns, or 0 when there is
		// none.
		SDTarget lastPlanet = Escape.Game.targetDataManager.GetLastTarget (currentTarget);
		if (lastPlanet != null) {
			return lastPlanet.PrestigeHuman;
		} else {
			return 0;
		}
	}

	public double MultiplierPrestige ()
	{
		return MultiplierByPlanetId(currentTarget.id -1);
	}

	public double MultiplierByPlanetId(int planetId)
	{
		// 计算倍率
		if (currentTarget.id < Global.PRESTIGE_PLANET) {
			return 1;
		}

		double count = Escape.Game.statistic.PrestigeCountByPlanet (planetId);

		double b = System.Math.Pow (Global.PRESTIGE_MULT_B, planetId - Global.PRESTIGE_PLANET);

		// This is the closed form of 1 + b × (1 + q + ... + q^count) with q =
		// Global.PRESTIGE_MULT_Q. With b = 1, q = 0.5 and count 1 it gives 1 + (1 - 0.25) / 0.5 =
		// 2.5.
		return 1 + b * (1 - System.Math.Pow (Global.PRESTIGE_MULT_Q, count + 1)) / (1 - Global.PRESTIGE_MULT_Q);
	}

	public double MultiplerByPlanetCount (double count)
	{
		// Subtracts PRESTIGE_PLANET - 1 planets per run, the current run included, so with
		// PRESTIGE_PLANET 10 and one earlier return, 18 are taken off.
		count -= (Global.PRESTIGE_PLANET - 1) * (Escape.Game.statistic.countReturnEarth + 1);
		if (count <= Global.PRESTIGE_MULT_X) {
			return 1;
		}

		// Above the threshold, the multiplier grows as C × (count - X)^P.
		return System.Math.Pow (count - Global.PRESTIGE_MULT_X, Global.PRESTIGE_MULT_P) * Global.PRESTIGE_MULT_C;
	}

	// 添加离线前进距离
	// 不计算技能倍率
	public double AddOfflineIncome (double dis)
	{
		// Advance only moves the ship in Straight, so in Looping or AutoPassing distance - oriDis
		// is 0.
		double oriDis = distance;
		Advance (dis);

		// 计算此时是否已经飞越星球
		// 添加到最后需要探索的星球位置
		SDPlanet latestNeedExplorePlanet = Escape.Game.planetSys.LatestNeedExplorePlanet (oriDis);
		// Applies when planetSys reports a planet needing exploration from the starting position
		// and the new distance is still short of its target. The current target then moves to the
		// one containing the new distance, and the id difference is counted as planets passed.
		if (latestNeedExplorePlanet != null) {
			SDTarget latestTarget = Escape.Game.targetDataManager.GetObjectByID (latestNeedExplorePlanet.distanceID);
			// 如果最新的时间已经飞行越过
			if (distance < latestTarget.distance) {
				int oriTargetIndex = currentTarget.id;
				currentTarget = Escape.Game.targetDataManager.GetTargetByDistance (distance);

				int passCount = currentTarget.id - oriTargetIndex;

				Escape.Game.statistic.PassNPlanetWhenOffline (passCount);
			}
		}

		double money = 0;
		if (currentTarget.IsEndless) {
			money = CalcMoneyByDistanceWithouthSkill (distance - oriDis);
		} else {
		// 飞越了星球
			if (distance >= currentTarget.distance) {
				// Travel up to the target pays the travel rate, and the overshoot pays the planet
				// rate.
				double arriveOffset = distance - currentTarget.distance;
				distance = currentTarget.distance;
				totalDistance -= arriveOffset;

				money = CalcMoneyByDistanceWithouthSkill (distance - oriDis);;
				money += CalcMoneyInPlanetWithoutSkill (arriveOffset);
			} else {
				money = CalcMoneyByDistanceWithouthSkill (distance - oriDis);
			}
			// While Looping no distance was added, so money is 0, and the whole offline distance
			// is paid at the planet rate instead.
			if (money < 1 && status == State.Looping) {
				money = CalcMoneyInPlanetWithoutSkill (dis); 
			}
		}

		Escape.Game.player.AddCurrency (Player.Currency.SC, money * modifyOfflineSCRate, LogSource.DEBUG, -1);
		return money * modifyOfflineSCRate;
	}

	public void Launch ()
	{
		// Only a stopped ship can launch, and launching also marks the game as no longer new.
		if (status != State.Stopped) {
			return;
		} else {
			status = State.Launching;
			Escape.Game.player.isNewGame = false;
		}
	}

	public void LaunchComplete ()
	{
		if (status != State.Launching) {
			return;
		}
		status = State.Straight;
		NotificationCenter.PostEvent (Notify_ShipLaunchComplete, this);
	}

	public bool HaveCanUnlockEngine ()
	{
		foreach (MDEngine md in engines) {
			if (md.CanUnlock ()) {
				return true;
			}
		}
		return false;
	}

	public bool IsRealLooping ()
	{
		return Escape.Game.ship.status == Ship.State.Looping;
	}

	public void DebugGoPlanet(int id)
	{
		SDTarget target = Escape.Game.targetDataManager.GetObjectByID (id);

		// Places the ship five time units of current-speed travel before the target, clamped at 0;
		// totalDistance and status are left as they are.
		double offset = CurrentSpeed * 5;

		distance = target.distance - offset;
		if (distance < 0) {
			distance = 0;
		}
		currentTarget = target;
	}

	public JSONObject JSONForShipModifier()
	{
		JSONObject json = new JSONObject (JSONObject.Type.OBJECT);
		json.AddField ("human", modifyHumanMultiplier.DumpJSON ());
		json.AddField ("sc",modifySCMultiplier.DumpJSON ());
		json.AddField ("skill", modifySkillMultiplier.DumpJSON ());
		json.AddField ("offline_speed",modifyOfflineSpeed.DumpJSON ());
		json.AddField ("offline_sc",modifyOfflineSCRate.DumpJSON ());
		return json;
	}

	public JSONObject JSONForEnginesModifier()
	{
		JSONObject json = new JSONObject (JSONObject.Type.OBJECT);
		JSONObject aryJSON = new JSONObject (JSONObject.Type.ARRAY);
		foreach (var md in engines) 
		{
			// Only engines at level 1 or above are listed, but min_engine_lv is taken over all
			// engines.
			if (md.level > 0) 
			{
				aryJSON.Add (md.JSONForModifier ());
			}
		}
		json.AddField ("min_engine_lv", CurMinEngineLevel ().ToString());
		json.AddField ("engines", aryJSON);
		return json;
	}
}
