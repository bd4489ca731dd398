/*
 * Acts as the hub of the game. Static fields hold the table-driven data managers and the runtime
 * systems, and this MonoBehaviour connects them to Unity. OnAwake fetches sibling components and
 * creates the skill runner. LoadStaticData then fills every data manager from files and lets the
 * systems bind to that data. Saved state enters through loadJson, which gives each system its
 * named JSON field and then calls SetupRelationship to link the systems, settle offline income and
 * set _ready. Update and SaveData both wait for _ready, and dumpJson writes the same keys that
 * loadJson reads.
 */
using UnityEngine;
using System.IO;
using System.Reflection;
using BrideRia;
using GameAnalyticsSDK;
using AVOSCloud;

namespace Escape
{
    /// <summary>
    /// Derives from the BrideRia game base and persists as JSON. The static methods reach this
    /// component through BrideRia.Game.instance cast to this type.
    /// </summary>
    public class Game : BrideRia.Game, IJsonPersistable
    {
        /// <summary>
        /// Prefs key under which SaveData stores the whole dumpJson string and which
        /// ClearDataAndRestart blanks.
        /// </summary>
        public const string KeyGameData = "Key_GameData";

        /// <summary>
        /// Assigned by CreateGOSkillManager during OnAwake, so loadJson, dumpJson and
        /// LoadStaticData can use it only after this component has woken.
        /// </summary>
        public static GOSkillRunner goSkillRunner;
        /// <summary>
        /// These four are components on the same GameObject as Game and are fetched in OnAwake.
        /// GetComponent gives null for any that is missing, and later calls such as
        /// shopSys.OnStaticDataLoaded rely on them.
        /// </summary>
        public static UIPromptManager promptManager;
        public static UINotificationCenter uiNotificationCenter;
        public static TutorialCreater tutCreater;
        public static ShopSystem shopSys;

        /// <summary>
        /// Static data managers are created when the type loads, but they stay empty until
        /// LoadStaticData reads one file into each.
        /// </summary>
        public static SDSkillManager skillManager = new SDSkillManager ();
        public static SDSkillDataManager skillDataManager = new SDSkillDataManager ();
        public static SDEngineDataManager engineDataManager = new SDEngineDataManager ();
        public static SDTargetDataManager targetDataManager = new SDTargetDataManager ();
        public static SDAlienDataManager alienDataManager = new SDAlienDataManager ();
        public static SDAlienFunctionManager alienFunctionManager = new SDAlienFunctionManager ();
        public static SDPlanetDataManager planetDataManager = new SDPlanetDataManager ();
        public static SDSpaceObjectDataManager spaceObjDataManager = new SDSpaceObjectDataManager ();
        public static SDEngineBoostDataManager engineBoostDataManger = new SDEngineBoostDataManager ();
        public static SDUnitDataManager unitDataManager = new SDUnitDataManager ();
        public static SDLootDataManager lootDataManager = new SDLootDataManager ();
        public static SDAlienMarketManager alienMarketManager = new SDAlienMarketManager ();
        public static SDResearchDataManager researchDataManager = new SDResearchDataManager ();
        public static SDBuildingDataManager buildingDataManager = new SDBuildingDataManager ();
        public static SDAchievementDataManager achievementDataManager = new SDAchievementDataManager ();
        public static SDDailyRewardDataManager dailyRewardDataManager = new SDDailyRewardDataManager ();
        public static SDTipsDataManager tipsDataManager = new SDTipsDataManager ();
        public static SDTasksDataManager tasksDataManager = new SDTasksDataManager ();
        public static SDShopDataManager shopDataManager = new SDShopDataManager ();

        /// <summary>
        /// Runtime systems holding progress: loadJson restores them, dumpJson saves them, and
        /// ReturnEarth resets part of them.
        /// </summary>
        public static Statistic statistic = new Statistic ();
        public static Ship ship = new Ship ();
        public static SkillSystem skillSys = new SkillSystem ();
        public static AlienSystem alienSys = new AlienSystem ();
        public static AlienMarketSystem alienMarketSys = new AlienMarketSystem ();
        /// <summary>
        /// Its timeMultiplier scales the game-time delta that Update passes to the ship, the
        /// buildings and the play-time statistic.
        /// </summary>
        public static DebugSystem debugSystem = new DebugSystem ();
        public static Player player = new Player ();
        /// <summary>
        /// Not part of the save; SetupRelationship recomputes its figures on each load from the
        /// player's last save time.
        /// </summary>
        public static OfflineIncome offlineIncome = new OfflineIncome ();
        public static PlanetSystem planetSys = new PlanetSystem ();
        public static ResearchSystem researchSys = new ResearchSystem ();
        public static BuildingSystem buildingSys = new BuildingSystem ();
        public static AchievementSystem achievementSys = new AchievementSystem ();
        public static DailyRewardSystem dailyRewardSys = new DailyRewardSystem ();
        public static TaskSystem taskSys = new TaskSystem ();

        public override void OnAwake ()
        {
            base.OnAwake ();

            //Init System
            promptManager = GetComponent<UIPromptManager> ();
            uiNotificationCenter = GetComponent<UINotificationCenter> ();
            tutCreater = GetComponent<TutorialCreater> ();
            shopSys = GetComponent<ShopSystem> ();

            //Init Skill Manager
            CreateGOSkillManager ();

            // Sets the frame-rate target; game progress in Update follows Time.deltaTime, so it
            // does not depend on this rate.
            UnityEngine.Application.targetFrameRate = 45;

            // Routes Unity log entries to HandleLog for GameAnalytics. OnDestroy removes the
            // handler so a destroyed Game is not called back.
            UnityEngine.Application.logMessageReceived += HandleLog;
        }

        void OnDestroy ()
        {
            UnityEngine.Application.logMessageReceived -= HandleLog;
        }

        /// <summary>
        /// Puts the runner on a child GameObject, so it is destroyed along with this object and is
        /// reachable through the static goSkillRunner.
        /// </summary>
        private void CreateGOSkillManager ()
        {
            GameObject objectGOSkillRunner = new GameObject ("GOSkillRunner");
            goSkillRunner = objectGOSkillRunner.AddComponent<GOSkillRunner> ();
            objectGOSkillRunner.transform.SetParent (this.transform);
        }

        /// <summary>
        /// Gives each system its own field of the save, under the same keys dumpJson writes.
        /// Player.loadJson treats a null field as a new game. This path also runs on the new
        /// JSONObject from ClearDataAndRestart.
        /// </summary>
        public void loadJson (JSONObject json)
        {
            statistic.loadJson (json.GetField ("statistic"));
            ship.loadJson (json.GetField ("ship"));
            skillSys.loadJson (json.GetField ("skillSys"));
            alienSys.loadJson (json.GetField ("alienSys"));
            alienMarketSys.loadJson (json.GetField ("alienMarketSys"));
            player.loadJson (json.GetField ("player"));
            goSkillRunner.loadJson (json.GetField ("skillRunner"));
            planetSys.loadJson (json.GetField ("planetSys"));
            researchSys.loadJson (json.GetField ("researchSys"));
            buildingSys.loadJson (json.GetField ("buildingSys"));
            achievementSys.loadJson (json.GetField ("achievementSys"));
            dailyRewardSys.loadJson (json.GetField ("dailyRewardSys"));
            taskSys.loadJson (json.GetField ("taskSys"));

            //Must after loadJson player component
            SetupRelationship ();
        }

        /// <summary>
        /// Builds one object keyed per system. SaveData stores it as a string, and calling it also
        /// stamps Player.dateLastSave through Player.dumpJson.
        /// </summary>
        public JSONObject dumpJson ()
        {
            JSONObject json = new JSONObject (JSONObject.Type.OBJECT);

            json.AddField ("statistic", statistic.dumpJson ());
            json.AddField ("ship", ship.dumpJson ());
            json.AddField ("skillSys", skillSys.dumpJson ());
            json.AddField ("alienSys", alienSys.dumpJson ());
            json.AddField ("alienMarketSys", alienMarketSys.dumpJson ());
            json.AddField ("player", player.dumpJson ());
            json.AddField ("skillRunner", goSkillRunner.dumpJson ());
            json.AddField ("planetSys", planetSys.dumpJson ());
            json.AddField ("researchSys", researchSys.dumpJson ());
            json.AddField ("buildingSys", buildingSys.dumpJson ());
            json.AddField ("achievementSys", achievementSys.dumpJson ());
            json.AddField ("dailyRewardSys", dailyRewardSys.dumpJson ());
            json.AddField ("taskSys", taskSys.dumpJson ());

            return json;
        }

        /// <summary>
        /// Runs after a load and again at the end of ReturnEarth. It links the systems, computes
        /// offline income, which reads isNewGame, dateLastSave and the ship status left by the
        /// load, and only then marks the game ready.
        /// </summary>
        public void SetupRelationship ()
        {
            //Setup Relationship between data
            goSkillRunner.SetupRelationship ();
            alienSys.SetupRelationship ();
            alienMarketSys.SetupRelationship ();
            ship.SetupRelationship ();
            buildingSys.SetupRelationship ();
            researchSys.SetupRelationship ();
            statistic.SetupRelationship ();
            dailyRewardSys.SetupRelationship ();

            // Runs after the linking steps because CalcIncome calls into the ship and the building
            // system to credit the offline gains.
            offlineIncome.CalcIncome ();

            // From here Update advances the game and SaveData is allowed to write.
            _ready = true;
        }

        /// <summary>
        /// Stays false until SetupRelationship has run, and again after ClearDataAndRestart, so no
        /// frame ticks and no save overwrites the stored data with unloaded or cleared values.
        /// </summary>
        private bool _ready = false;
        /// <summary>
        /// Update feeds this the unscaled frame time.
        /// </summary>
        private AutoSave autoSave = new AutoSave (10);

        public void Update ()
        {
            if (!_ready) {
                return;
            }

            // Game time is the real frame time times debugSystem.timeMultiplier. For example, a
            // 0.02 s frame with a multiplier of 3 advances the ship, buildings and realPlayTime by
            // 0.06 s.
            var deltaTime = UnityEngine.Time.deltaTime * debugSystem.timeMultiplier;

            ship.OnUpdate (deltaTime);

            // Takes the unscaled delta, so the debug multiplier does not change the time AutoSave
            // counts.
            autoSave.OnUpdate (UnityEngine.Time.deltaTime);

            //Statistic time
            statistic.realPlayTime += deltaTime;

            buildingSys.OnUpdate (deltaTime);
        }

        /// <summary>
        /// Reads from the persistent data folder when globals.csv exists there, and otherwise from
        /// Data/ with the bare name. For example, "skills" becomes persistentDataPath/skills.csv or
        /// Data/skills. Only globals is checked, and the chosen folder is then used for every file.
        /// </summary>
        public static void LoadStaticData ()
        {
            string fileStructure = Application.persistentDataPath + "/{0}.csv";
            if (!File.Exists (string.Format (fileStructure, "globals")))
                fileStructure = "Data/{0}";

            Global.LoadWithPath (string.Format (fileStructure, "globals"));
            L10N.Instance.LoadWithPath (string.Format (fileStructure, "texts"));

            skillManager.LoadWithPath (string.Format (fileStructure, "skills"));
            skillDataManager.LoadWithPath (string.Format (fileStructure, "skill_data"));
            engineDataManager.LoadWithPath (string.Format (fileStructure, "engines"));
            alienFunctionManager.LoadWithPath (string.Format (fileStructure, "alien_functions"));
            alienDataManager.LoadWithPath (string.Format (fileStructure, "aliens"));
            targetDataManager.LoadWithPath (string.Format (fileStructure, "distances"));
            planetDataManager.LoadWithPath (string.Format (fileStructure, "planets"));
            spaceObjDataManager.LoadWithPath (string.Format (fileStructure, "space_objects"));
            engineBoostDataManger.LoadWithPath (string.Format (fileStructure, "engines_boost"));
            unitDataManager.LoadWithPath (string.Format (fileStructure, "units"));
            lootDataManager.LoadWithPath (string.Format (fileStructure, "loots"));
            alienMarketManager.LoadWithPath (string.Format (fileStructure, "alien_market"));
            researchDataManager.LoadWithPath (string.Format (fileStructure, "researches2"));
            buildingDataManager.LoadWithPath (string.Format (fileStructure, "buildings"));
            achievementDataManager.LoadWithPath (string.Format (fileStructure, "achievements"));
            dailyRewardDataManager.LoadWithPath (string.Format (fileStructure, "daily_rewards"));
            tipsDataManager.LoadWithPath (string.Format (fileStructure, "tips"));
            tasksDataManager.LoadWithPath (string.Format (fileStructure, "tasks"));
            shopDataManager.LoadWithPath (string.Format (fileStructure, "shop"));

            //Make sure relationship after create object
            goSkillRunner.OnStaticDataLoaded ();
            // These calls need the managers above already filled. shopSys is fetched in OnAwake,
            // so this method must run after OnAwake.
            ship.OnStaticDataLoaded ();
            skillSys.OnStaticDataLoaded ();
            achievementSys.OnStaticDataLoaded ();
            buildingSys.OnStaticDataLoaded ();
            researchSys.OnStaticDataLoaded ();
            taskSys.OnStaticDataLoaded ();
            shopSys.OnStaticDataLoaded ();
        }

        /// <summary>
        /// Returns without writing until SetupRelationship has set _ready. After that it stores the
        /// full dump under KeyGameData and the player name under its own key, then logs the JSON.
        /// </summary>
        public static void SaveData ()
        {
            Game game = (BrideRia.Game.instance as Game);
            if (!game._ready) {
                return;
            }

            // dumpJson stamps dateLastSave with the current UTC time, and CalcIncome measures
            // offline time from that stamp on the next load.
            string jsonString = (BrideRia.Game.instance as Game).dumpJson ().ToString ();
            ObscuredPrefs.SetString (KeyGameData, jsonString);
            ObscuredPrefs.SetString (Player.KeyPlayerName, player.Name);

            Debug.Log (">>> Save Data <<<" + jsonString);
        }

        /// <summary>
        /// Erases all stored prefs but the player name, which is read before the reset and written
        /// back, and quits.
        /// </summary>
        public static void ClearDataAndRestart ()
        {
            // Read before DeleteAll, because the Name getter always reloads the value from prefs.
            var name = player.Name;
            ObscuredPrefs.SetString (KeyGameData, string.Empty);
            (BrideRia.Game.instance as Game).loadJson (new JSONObject ());
            (BrideRia.Game.instance as Game)._ready = false;
            ObscuredPrefs.DeleteAll ();
            // The Name setter writes straight back to prefs, so the name survives the wipe.
            player.Name = name;
            UnityEngine.Application.Quit();
        }

        /// <summary>
        /// Unity passes true when the app is paused, such as on going to the background. A pause
        /// saves, and a resume lets statistic account for the return.
        /// </summary>
        void OnApplicationPause (bool paused)
        {
            if (paused) {
                SaveData ();
            } else {
                statistic.ReturnGameFromPause ();
            }
        }

        #region ReturnEarth
        /// <summary>
        /// Logs the run and its modifiers, then resets statistic (given human), ship, skill runner,
        /// research, buildings, player and offline income. It then relinks the systems and reloads
        /// the play scene.
        /// </summary>
        public static void ReturnEarth (double human)
        {
            OperateLogManager.Instance.LogReturnEarth ();

            // The modifier snapshot is taken here, before the resets below clear the engines'
            // modifiers.
            OperateLogManager.Instance.LogModifier ((BrideRia.Game.instance as Game).JSONForModifier ());

            statistic.ReturnEarth (human);
            ship.ReturnEarth ();
            goSkillRunner.ReturnEarth ();
            researchSys.ReturnEarth ();
            buildingSys.ReturnEarth ();
            player.ReturnEarth ();
            offlineIncome.ReturnEarth ();

            //Should be last
            (BrideRia.Game.instance as Game).SetupRelationship ();
            // Set before the scene load so the reloaded PlayScene can see that it follows a return
            // to Earth.
            PlayScene.IsReturnEarth = true;
            // The scene is loaded by the PlayScene class name, so the scene asset must carry that
            // name.
            UnityEngine.SceneManagement.SceneManager.LoadScene (typeof(PlayScene).Name);
        }

        #endregion

        /// <summary>
        /// Forwards Error, Exception and Assert entries to GameAnalytics as error events, with the
        /// log text and stack trace joined into one message. Plain logs and warnings return early.
        /// </summary>
        private void HandleLog (string logString, string stackTrace, LogType logType)
        {
            if (logType == LogType.Log || logType == LogType.Warning) {
                return;
            }

            GAErrorSeverity severity = GAErrorSeverity.Undefined;
            switch (logType) {
            case LogType.Log:
                severity = GAErrorSeverity.Info;
                break;
            case LogType.Assert:
                severity = GAErrorSeverity.Debug;
                break;
            case LogType.Error:
                severity = GAErrorSeverity.Error;
                break;
            case LogType.Exception:
                severity = GAErrorSeverity.Critical;
                break;
            case LogType.Warning:
                severity = GAErrorSeverity.Warning;
                break;
            }
            string message = string.Format ("logString:{0}  stackTrace:{1}", logString, stackTrace);
            GameAnalytics.NewErrorEvent (severity, message);
        }

        #region JSON
        /// <summary>
        /// Builds a snapshot of ship, engine, building and research modifiers, plus the
        /// return-Earth multiplier as a string. ReturnEarth sends it to the operate log.
        /// </summary>
        public JSONObject JSONForModifier ()
        {
            JSONObject json = new JSONObject (JSONObject.Type.OBJECT);
            
            json.AddField ("ship", ship.JSONForShipModifier ());

            json.AddField ("engine", ship.JSONForEnginesModifier ());

            json.AddField ("building", buildingSys.JSONForBuildingsModifier ());

            json.AddField ("reasearch", researchSys.JSONForResearchesModifier ());
            
            json.AddField ("prestige_multiplier", statistic.MultiplierReturnEarth.ToString ());
            
            return json;
        }

        #endregion
    }
}
