/*
 * Models one engine's upgrade level and speed on top of Upgradable, taking base cost, cost growth
 * and speed figures from its SDEngine row. Speed combines the level-based speed with four
 * Modifiable factors and the return-Earth multiplier from statistic. Upgrade raises the level
 * through the base class, applies single-engine boosts for each boost level crossed, and adds
 * all-engine boosts when the ship's lowest engine level rises. It posts install, upgrade and boost
 * notifications along the way. loadJson restores only the level, and SetupRelationship rebuilds
 * the single-engine boost modifiers from it.
 */
using UnityEngine;
using BrideRia;

public class MDEngine : Upgradable, IJsonPersistable
{
    public const string Notify_EngineUpgradeBoost = "Notify_EngineUpgradeBoost";

    /// <summary>
    /// Payload of Notify_EngineUpgradeBoost. A value of zero or less means that kind of boost did
    /// not happen, and Upgrade sends -1 in that case.
    /// </summary>
    [System.Serializable]
    public class Boost
    {
        int _engineID = -1;
        double _singleBoost = -1;
        double _allBoost = -1;

        public Boost (int engineID, double singleBoost, double allBoost)
        {
            _engineID = engineID;
            _singleBoost = singleBoost;
            _allBoost = allBoost;
        }

        public int EngineID { get { return _engineID; } }

        /// <summary>
        /// Multiplies the boosts that are present and treats an absent one as 1. For example,
        /// single 2 with all -1 gives 2, and single 2 with all 3 gives 6.
        /// </summary>
        public double CurEngineBoost {
            get {
                double boost = HaveSingleBoost ? _singleBoost : 1;

                if (HaveAllBoost) {
                    boost *= _allBoost;
                }
                return boost;
            }
        }

        public double AllBoost { get { return _allBoost; } }

        public bool HaveSingleBoost { get { return _singleBoost > 0; } }

        public bool HaveAllBoost { get { return _allBoost > 0; } }
    }

    private SDEngine _model;

    /// <summary>
    /// Each factor starts at 1. modifyResearch's combine function adds one to the modifier before
    /// multiplying, while the others multiply by the modifier as given.
    /// </summary>
    public Modifiable<double> modifyAlien = new Modifiable<double> (1, (x, y) => x * y);
    public Modifiable<double> modifyBoost = new Modifiable<double> (1, (x, y) => x * y);
    public Modifiable<double> modifyResearch = new Modifiable<double> (1, (x, y) => x * (1 + y));
    public Modifiable<double> modifySkillBoost = new Modifiable<double> (1, (x, y) => x * y);

    /// <summary>
    /// The next boost row above the current level. LevelsToNext and CurBoostProgress handle null as
    /// no further boost.
    /// </summary>
    public SDEngineBoost nextBoost;

    /// <summary>
    /// Leaves model unset, so id, Name, cost and speed all need model assigned before use; loadJson
    /// does not assign it.
    /// </summary>
    public MDEngine ()
    {
        nextBoost = Escape.Game.engineBoostDataManger.NextBoostByLevel (level);
    }

    public MDEngine (SDEngine engine)
    {
        model = engine;
        nextBoost = Escape.Game.engineBoostDataManger.NextBoostByLevel (level);
    }

    public int id { get { return _model.id; } }

    /// <summary>
    /// Assigning a model also copies its base cost and cost growth into the Upgradable fields.
    /// </summary>
    public SDEngine model {
        get { return _model; }
        set { 
            _model = value; 
            base_cost = _model.baseCost; 
            cost_inc = _model.costInc;
        }
    }

    /// <summary>
    /// Below level 1 the engine uses its base speed without boost modifiers. From level 1, speed
    /// grows by speedInc per extra level and boosts apply. For example, speed 10 and speedInc 2 at
    /// level 4 give 16 before the multipliers.
    /// </summary>
    public double SpeedWithoutSkill {
        get {
            if (level < 1) {
                return model.speed * modifyAlien.ModifiedValue
                * Escape.Game.statistic.MultiplierReturnEarth 
                    * modifyResearch.ModifiedValue;
            }
            return (model.speed + model.speedInc * (level - 1)) 
            * modifyAlien.ModifiedValue * modifyBoost.ModifiedValue
            * Escape.Game.statistic.MultiplierReturnEarth
            * modifyResearch.ModifiedValue;
        }
    }

    /// <summary>
    /// Adds the skill boost factor on top of SpeedWithoutSkill.
    /// </summary>
    public double Speed {
        get {
            return SpeedWithoutSkill * modifySkillBoost.ModifiedValue;
        }
    }

    public override bool Upgrade ()
    {
        bool haveBoost = false;
        int oldLv = level;
        // Taken before the upgrade so that a rise in the ship's lowest engine level can be
        // detected afterwards.
        int oldMinEngineLv = Escape.Game.ship.CurMinEngineLevel ();

        var upgraded = base.Upgrade ();

        // A failed base upgrade returns at once, with no events, boosts or statistics.
        if (!upgraded)
            return upgraded;

        // Reaching level 1 posts the install event; any higher level posts the upgrade event.
        if (level == 1) {
            NotificationCenter.PostEvent (MDEngineEventInstall, this);
        } else {
            NotificationCenter.PostEvent (MDEngineEventUpgrade, this);
        }

        //Check And Add Engine Boost
        int engineBoostInc = 1;
        // Boost rows between the old and new levels become modifiers keyed "Single" plus the boost
        // level. engineBoostInc collects their product for the notification, so boosts of 2 and 3
        // give 6.
        var boosts = Escape.Game.engineBoostDataManger.GetBoostsBetweenLevel (oldLv, level);
        foreach (var boost in boosts) {
            modifyBoost.SetModifier ("Single" + boost.level, boost.BoostByID (id));
            engineBoostInc *= (int)boost.BoostByID (id);
        }

        if (boosts.Count > 0) {
            nextBoost = Escape.Game.engineBoostDataManger.NextBoostByLevel (level);
        }

        haveBoost = boosts.Count > 0;

        //Check And Add All Engine Boost if need
        int allEngineBoostInc = 1;
        // When this upgrade raised the ship's lowest engine level, every engine receives the
        // all-engine boosts for the crossed levels under "All" plus the level.
        int minEngineLevel = Escape.Game.ship.CurMinEngineLevel ();
        if (minEngineLevel > oldMinEngineLv) {
            var allEngineBoost = Escape.Game.engineBoostDataManger.GetBoostsBetweenLevel (oldMinEngineLv, minEngineLevel);
            foreach (var boost in allEngineBoost) {
                foreach (var engine in Escape.Game.ship.engines) {
                    engine.modifyBoost.SetModifier ("All" + boost.level, boost.allBoost);
                }

                allEngineBoostInc *= (int)boost.allBoost;
            }

            haveBoost = haveBoost || allEngineBoost.Count > 0;
        }

        if (haveBoost) {
            // A product of 1 becomes -1, so Boost reports that kind as absent; HaveSingleBoost and
            // HaveAllBoost test for values above zero.
            engineBoostInc = engineBoostInc == 1 ? -1 : engineBoostInc;
            allEngineBoostInc = allEngineBoostInc == 1 ? -1 : allEngineBoostInc;
            NotificationCenter.PostEvent (Notify_EngineUpgradeBoost, new Boost (id, engineBoostInc, allEngineBoostInc));
        }

        Escape.Game.statistic.EngineUpgrade (id, level);

        // Adds the levels gained in this call rather than a fixed one.
        Escape.Game.statistic.countEnginesUpgrade += (level - oldLv);
        return upgraded;
    }

    public static string MDEngineEventInstall = "MDEngineEventInstall";
    public static string MDEngineEventUpgrade = "MDEngineEventUpgrade";

    public string Name { get { return L10N.T (model.name); } }

    #region JSON

    /// <summary>
    /// Restores the level only. The model must come from whoever builds the engine, and
    /// SetupRelationship then rebuilds the boost modifiers.
    /// </summary>
    public void loadJson (JSONObject json)
    {
        level = (int)json.GetField ("level").i;
    }

    public JSONObject dumpJson ()
    {
        JSONObject json = new JSONObject (JSONObject.Type.OBJECT);
        
        json.AddField ("id", model.id);
        json.AddField ("level", level);

        return json;
    }

    /// <summary>
    /// Refreshes nextBoost and reapplies the single-engine boosts that GetBoostsByLevel returns for
    /// the current level. All-engine modifiers are not set here.
    /// </summary>
    public void SetupRelationship ()
    {
        //Boost
        nextBoost = Escape.Game.engineBoostDataManger.NextBoostByLevel (level);

        var boosts = Escape.Game.engineBoostDataManger.GetBoostsByLevel (level);
        foreach (var boost in boosts) {
            modifyBoost.SetModifier ("Single" + boost.level, boost.BoostByID (id));
        }
    }

    #endregion

    #region For UI

    /// <summary>
    /// Gives the fraction of the way from the previous boost level to the next one. For example,
    /// last boost 25, next 50 and level 30 give 5/25 = 0.2. With no previous boost it counts from
    /// 0, and with no next boost it returns 1.
    /// </summary>
    public float CurBoostProgress ()
    {
        if (nextBoost == null) {
            return 1;
        }

        int lastBoostLevel = 0;
        int nextBoostLevel = nextBoost.level;
        var lastBoost = Escape.Game.engineBoostDataManger.LastBoostByBoost (nextBoost);

        if (lastBoost != null) {
            lastBoostLevel = lastBoost.level;
        }

        int distance = nextBoostLevel - lastBoostLevel;
        int cur = level - lastBoostLevel;

        return (cur * 1.0f / distance);
    }

    #endregion

    #region ReturnEarth

    /// <summary>
    /// Returns the engine to level 0 and clears all four modifier sets; nextBoost is not changed
    /// here.
    /// </summary>
    public void ReturnEarth ()
    {
        level = 0;

        modifyAlien.ClearModifiers ();
        modifyBoost.ClearModifiers ();
        modifyResearch.ClearModifiers ();
        modifySkillBoost.ClearModifiers ();
    }

    #endregion

    #region Override Upgradable

    /// <summary>
    /// Counts the levels to the next boost while one exists; otherwise it defers to Upgradable.
    /// </summary>
    public override int LevelsToNext ()
    {
        if (nextBoost == null) {
            return base.LevelsToNext ();     
        }

        return nextBoost.level - level;
    }

    #endregion

    #region JSON

    /// <summary>
    /// A string-valued snapshot for the operate log that includes the cost modifiers inherited as
    /// modifyCost.
    /// </summary>
    public JSONObject JSONForModifier ()
    {
        JSONObject json = new JSONObject (JSONObject.Type.OBJECT);

        json.AddField ("id", id.ToString ());
        json.AddField ("lv", level.ToString ());
        json.AddField ("alien", modifyAlien.DumpJSON ());
        json.AddField ("research", modifyResearch.DumpJSON ());
        json.AddField ("skill", modifySkillBoost.DumpJSON ());
        json.AddField ("cost", modifyCost.DumpJSON ());
        json.AddField ("boost", modifyBoost.ModifiedValue.ToString ());
        
        return json;
    }

    #endregion
}
