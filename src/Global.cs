/*
 * Holds game-wide tuning values as static fields, with defaults in code that LoadWithPath replaces
 * from a key/value CSV table. LoadWithPath reads the rows into a dictionary, and parseFromDict
 * then assigns each field from its key in order. The skill ids and ShipInitSpeed/ShipSCRate are
 * not read from the table, so they keep their code values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
/// <summary>
/// globals.csv数据表
/// </summary>
public class Global {
	// The notifications that AchievementSystem, AlienSystem and GOPlanet post.
	public const string Notify_CollectAward = AchievementSystem.Notify_CollectAward;
	public const string Notify_FindNewAlien = AlienSystem.Notify_FindNewAlien;
	public const string Notify_PlanetAniLeaveFinish = GOPlanet.Notify_PlanetAniLeaveFinish;
	public const string Notify_PlanetAniAutoPassFinish = GOPlanet.Notify_PlanetAniAutoPassFinish;

	// skills
	public static int SkillID_Tap = 1; public static double ShipInitSpeed = 100.0;
    /// <summary>
    /// ShipInitSpeed and ShipSCRate are separate from SHIP_INIT_SPEED and SHIP_SC_RATE below; only
    /// the upper-case pair is loaded from the table.
    /// </summary>
    public static double ShipSCRate = 0.001;
	
	/// <summary>
	/// These skill ids are not loaded from any table; the shop entries use ids 6 to 8.
	/// </summary>
	public static int SkillID_AutoTap = 2;
	public static int SkillID_SpeedBoost = 3;
	public static int SkillID_TimeShift = 4;
	public static int SkillID_TapBoost = 5;
	
	public static int SkillID_ShopClearCD = 8;
	public static int SkillID_ShopTimeShift = 6;
	public static int SkillID_ShopTapBoost = 7;	
	
	//data
	public static int DATA_VERSION = 80701;
	/// <summary>
	/// Every field from DATA_VERSION down is overwritten by parseFromDict; these initial values
	/// apply only until a table is loaded.
	/// </summary>
	public static double SHIP_INIT_SPEED = 100.0; 
	public static double SHIP_SC_RATE = 0.01;
	public static double PLANET_SC_RATE_MULTIPLIER = 0.1;
	public static double PLAYER_INIT_SC = 0;
	public static double PLAYER_INIT_HC = 10;
	public static double DAILY_AWARDS_INTERVAL = 20;
	public static string RESOURCES_SERVER_PATH = "http://game-server.example/resources/";
	public static string TIME_SERVER_PATH = "http://game-server.example/time/";
	public static double OFFLINE_MIN_TIME = 5.0;
	public static double OFFLINE_MAX_TIME = 36.0;
	public static double TAP_LEVEL_THRESHOLD = 15.0;
	public static double TAP_VALUE_MULTIPLIER = 1.066;
	public static double ALIENS_MARKET_REFRESH_TIME = 4.0;
	public static int PRESTIGE_PLANET = 15;
	/// <summary>
	/// Has no initializer, so it is 0 until the table is loaded.
	/// </summary>
	public static double PRESTIGE_MULT_X;
	public static double PRESTIGE_MULT_P = 0.85;
	public static double PRESTIGE_MULT_C = 1.5;
	public static double PRESTIGE_MULT_Q = 0.5;
	public static double PRESTIGE_MULT_B = 2.0;
	public static int RANK_WEEKLY_TOP_COUNT = 50;
	public static int RANK_ALLTIME_TOP_COUNT = 100;
	public static double VIDEO_REWARD_HC_PROB = 0.15;
	public static double VIDEO_REWARD_HC_COUNT = 5.0;
	public static double VIDEO_REWARD_SC_TIME = 1000.0;
	public static int RATING_MIN_PLANET = 6;
	public static int FREE_DM_COUNT = 3;
	public static double FREE_DM_COOLDOWN = 300;
	public static int BEGINNER_PACK_PLANET = 9;
	public static double BEGINNER_PACK_TIME = 48;
	public static int BEGINNER_PACK_ALIEN = 31100;
	public static int BEGINNER_PACK_HC = 500;
	public static string BEGINNER_PACK_IAP = "sciap.beginner";
	public static double POWERUP_PACK_ICON_TIME = 72;
	public static int NO_POPUP_RATE_AFTER_CLOSE_N = 3;

	/// <summary>
	/// Takes a file path for BrideRia.CSVParser.parseFile, such as a globals.csv written to
	/// persistentDataPath by CSVDownloader.
	/// </summary>
	public static void LoadWithPath(string file) {
		ArrayList list = BrideRia.CSVParser.parseFile(file);
		Dictionary<string,string> dict = new Dictionary<string,string>();
		// Each row must have "key" and "value" columns; a key that appears twice makes
		// Dictionary.Add throw before any field is assigned.
		foreach (NameValueCollection nvc in list) {
			string key = nvc["key"];
			string val = nvc["value"];
			dict.Add(key, val);
		}
		
		parseFromDict(dict);
	}
	
	/// <summary>
	/// Every key read below must be present: a missing one throws KeyNotFoundException and a
	/// malformed number throws FormatException, leaving fields earlier in the list updated and the
	/// rest unchanged.
	/// </summary>
	public static void parseFromDict(Dictionary<string,string> dict) {
		//data
		DATA_VERSION = int.Parse(dict["DATA_VERSION"]);
		// int.Parse and double.Parse here use the current culture's number format, so the decimal
		// separator expected in the table follows the device locale.
		SHIP_INIT_SPEED = double.Parse(dict["SHIP_INIT_SPEED"]);
		SHIP_SC_RATE = double.Parse(dict["SHIP_SC_RATE"]);
		PLANET_SC_RATE_MULTIPLIER = double.Parse(dict["PLANET_SC_RATE_MULTIPLIER"]);
		PLAYER_INIT_SC = double.Parse(dict["PLAYER_INIT_SC"]);
		PLAYER_INIT_HC = double.Parse(dict["PLAYER_INIT_HC"]);
		DAILY_AWARDS_INTERVAL = double.Parse(dict["DAILY_AWARDS_INTERVAL"]);
		// The two server paths and BEGINNER_PACK_IAP are copied as raw strings, with no parsing or
		// checks.
		RESOURCES_SERVER_PATH = dict["RESOURCES_SERVER_PATH"];
		TIME_SERVER_PATH = dict["TIME_SERVER_PATH"];
		OFFLINE_MIN_TIME = double.Parse(dict["OFFLINE_MIN_TIME"]);
		OFFLINE_MAX_TIME = double.Parse(dict["OFFLINE_MAX_TIME"]);
		TAP_LEVEL_THRESHOLD = double.Parse(dict["TAP_LEVEL_THRESHOLD"]);
		TAP_VALUE_MULTIPLIER = double.Parse(dict["TAP_VALUE_MULTIPLIER"]);
		ALIENS_MARKET_REFRESH_TIME = double.Parse(dict["ALIENS_MARKET_REFRESH_TIME"]);
		PRESTIGE_PLANET = int.Parse(dict["PRESTIGE_PLANET"]);
		PRESTIGE_MULT_X = double.Parse(dict["PRESTIGE_MULT_X"]);
		PRESTIGE_MULT_P = double.Parse(dict["PRESTIGE_MULT_P"]);
		PRESTIGE_MULT_C = double.Parse(dict["PRESTIGE_MULT_C"]);
		PRESTIGE_MULT_Q = double.Parse(dict["PRESTIGE_MULT_Q"]);
		PRESTIGE_MULT_B = double.Parse(dict["PRESTIGE_MULT_B"]);
		RANK_WEEKLY_TOP_COUNT = int.Parse(dict["RANK_WEEKLY_TOP_COUNT"]);
		RANK_ALLTIME_TOP_COUNT = int.Parse(dict["RANK_ALLTIME_TOP_COUNT"]);
		VIDEO_REWARD_HC_PROB = double.Parse(dict["VIDEO_REWARD_HC_PROB"]);
		VIDEO_REWARD_HC_COUNT = double.Parse(dict["VIDEO_REWARD_HC_COUNT"]);
		VIDEO_REWARD_SC_TIME = double.Parse(dict["VIDEO_REWARD_SC_TIME"]);
		RATING_MIN_PLANET = int.Parse(dict["RATING_MIN_PLANET"]);
		FREE_DM_COUNT = int.Parse(dict["FREE_DM_COUNT"]);
		FREE_DM_COOLDOWN = double.Parse(dict["FREE_DM_COOLDOWN"]);
		BEGINNER_PACK_PLANET = int.Parse(dict["BEGINNER_PACK_PLANET"]);
		BEGINNER_PACK_TIME = double.Parse(dict["BEGINNER_PACK_TIME"]);
		BEGINNER_PACK_ALIEN = int.Parse(dict["BEGINNER_PACK_ALIEN"]);
		BEGINNER_PACK_HC = int.Parse(dict["BEGINNER_PACK_HC"]);
		BEGINNER_PACK_IAP = dict["BEGINNER_PACK_IAP"];
		POWERUP_PACK_ICON_TIME = double.Parse(dict["POWERUP_PACK_ICON_TIME"]);
		NO_POPUP_RATE_AFTER_CLOSE_N = int.Parse(dict["NO_POPUP_RATE_AFTER_CLOSE_N"]);
	}
}
