/*
 * Records player actions as OperateLog entries, each taking a snapshot of ship and player values
 * when it is created. Each entry is appended to a local JSON file and uploaded through
 * API.UploadLog. OperateLogManager is a single lazily created instance whose Log methods map game
 * events to an action code plus up to three string fields. The local file is kept as an unclosed
 * JSON array that ReadJSonData closes on read, and UploadLog posts that array along with the
 * player's name.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using BrideRia;
using UnityEngine;

public class OperateLog
{
	public LogAction 	logAction;
	public string 		obj;
	public string 		p1;
	public string		p2;
	public JSONObject	status;
	public double 		gameTime;
	public double 		dateLog;

	/// <summary>
	/// The status snapshot is read from the game at construction, so a log holds the values at the
	/// moment of the action, not at the time it is dumped.
	/// </summary>
	public OperateLog(LogAction action, string obj, string p1 = "", string p2 = "")
	{
		this.logAction = action;
		this.obj = obj;
		this.p1 = p1;
		this.p2 = p2;

		this.status = new JSONObject(JSONObject.Type.OBJECT);

		status.AddField("distance", Escape.Game.ship.distance.ToString());
		status.AddField("sc", Escape.Game.player.SC.ToString());
		status.AddField("hc", Escape.Game.player.HC.ToString());
		status.AddField("speed", Escape.Game.ship.SpeedWithoutSkill.ToString());
		status.AddField("targetId", Escape.Game.ship.currentTarget.id.ToString());
		status.AddField("multiplier", Escape.Game.statistic.MultiplierReturnEarth.ToString());

		this.gameTime = Time.time;
		// dateLog is the number of seconds since the Unix epoch, taken from UTC.
		this.dateLog = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
	}

	public JSONObject DumpJSON()
	{
		var json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("action", Enum.GetName(typeof(LogAction), logAction));
		json.AddField("object", obj);
		json.AddField("p1", p1);
		json.AddField("p2", p2);
		json.AddField("status", status);
		json.AddField("gameTime", (gameTime).ToString());
		json.AddField("dateLog", (dateLog).ToString());
		// dateTime is taken each time DumpJSON runs, so the local copy and the uploaded copy can
		// differ by the gap between the two calls.
		json.AddField("dateTime", DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
		return json;
	}
}

public class OperateLogManager
{
	static OperateLogManager  _instance;

	private string FilePath = Application.persistentDataPath + "/Escape_OperateLogs.json";

	/// <summary>
	/// Created on first access; later accesses return the same object.
	/// </summary>
	public static OperateLogManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new OperateLogManager();
			}
			return _instance;
		}
	}

	private void LogUpgrade(LogAction action, int id, int level)
	{
		// The level goes into p1, and p2 stays empty.
		OperateLog log = new OperateLog(action, id.ToString(), level.ToString());
		SaveAndUploadLog(log);	
	}

	// 升级引擎
	public void LogEngineUpgrade(int id, int level)
	{
		LogUpgrade(LogAction.UPE, id, level);
	}

	//升级技能
	public void LogSkillUpgrade(int id, int level)
	{
		LogUpgrade(LogAction.UPS, id, level);
	}

	//升级设施
	public void LogBuildingUpgrade(int id, int level)
	{
		LogUpgrade(LogAction.BLD, id, level);
	}

	//升级科研
	public void LogResearchUpgrade(int id, int level)
	{
		LogUpgrade(LogAction.RSC, id, level);
	}

	//完成一个任务
	public void LogTaskCompleted(int id)
	{
		OperateLog log = new OperateLog(LogAction.TSK, id.ToString());
		SaveAndUploadLog(log);
	}

	//获得外星人 外星人ID， 外星人进化等级， 获取外星人的来源
	public void LogGetAlien(int id, int count, LogSource source)
	{
		OperateLog log = new OperateLog(LogAction.ALN, id.ToString(), count.ToString(), Enum.GetName(typeof(LogSource), source));
		SaveAndUploadLog(log);
	}

	//返回地球
	public void LogReturnEarth()
	{
		OperateLog log = new OperateLog(LogAction.PRT, Escape.Game.statistic.countReturnEarth.ToString(),Escape.Game.statistic.PrestigeHuman.ToString(),Escape.Game.statistic.MultiplierReturnEarth.ToString());
		SaveAndUploadLog(log);
	}

	//获得珍珠 数量， 珍珠来源
	public void LogGetHC(double amount, LogSource source, int sourceId)
	{
		OperateLog log = new OperateLog(LogAction.GHC, amount.ToString(), Enum.GetName(typeof(LogSource), source), sourceId.ToString());
		SaveAndUploadLog(log);
	}

	//消费珍珠 数量， 珍珠来源， 消费的ID（如果是消费外星人就记录外星人ID，如果是消费一次性功能就记录功能的ID）
	public void LogConsumeHC(double amount, LogSource source, int sourceId)
	{
		OperateLog log = new OperateLog(LogAction.CHC, amount.ToString(), Enum.GetName(typeof(LogSource), source), sourceId.ToString());
		SaveAndUploadLog(log);
	}

	//在某个界面看广告领取， 广告类型 1） 体力 2） 珍珠，被看过或者没看过，为看过奖励为0 也要上报， 疑似增加的体力数量
	public void LogWatchAD(ResourceType type, bool watched, double amount)
	{
		// Watched becomes "1" or "0" in p1, and the amount goes into p2.
		OperateLog log = new OperateLog(LogAction.AD, Enum.GetName(typeof(ResourceType),type), watched == false ? "0" : "1", amount.ToString());
		SaveAndUploadLog(log);
	}

	public void LogOWReward(double credits, double totalCredits)
	{
		// The object field holds the HC currency's name, and credits and the total go into p1 and
		// p2.
		OperateLog log = new OperateLog(LogAction.OW, Player.Currency.HC.ToString(), credits.ToString(), totalCredits.ToString());
		SaveAndUploadLog(log);
	}

	//第一次玩
	public void LogFirstGame()
	{
		OperateLog log = new OperateLog(LogAction.PLY, "1");
		SaveAndUploadLog(log);
	}
	//每次打开，Open
	public void LogOpenGame()
	{
	}

	//后台进入前台
	public void LogEnterFromBackground()
	{
	}

	//使用技能
	public void LogUseSkill(int id)
	{
		OperateLog log = new OperateLog(LogAction.SKL, id.ToString());
		SaveAndUploadLog(log);
	}

	public void LogOpenDialog(int id, LogSource source)
	{
		OperateLog log = new OperateLog(LogAction.OPN, id.ToString(), Enum.GetName(typeof(LogSource), source));
		SaveAndUploadLog(log);
	}

	public void LogTapScreenOrSpaceObj()
	{
	}

	//到达星球
	public void LogArrivedPlanet(int planetId)
	{
		OperateLog log = new OperateLog(LogAction.PLT, planetId.ToString());
		SaveAndUploadLog(log);
	}

	public void LogCompleteAchievement(int achId, int level)
	{
		OperateLog log = new OperateLog(LogAction.AHC, achId.ToString(), level.ToString());
		SaveAndUploadLog(log);
	}

	public void LogIAP(string productID, string info)
	{
		OperateLog log = new OperateLog(LogAction.IAP, Application.platform.ToString(), productID, info);
		SaveAndUploadLog(log);
	}

	public void LogModifier(JSONObject log)
	{
		// Modifier logs go straight to the upload, with the result ignored, and are not written to
		// the local file.
		API.UploadLogByAction("Modifier", log, (result) => { });
	}
		
	public void SaveAndUploadLog(OperateLog log)
	{
		// The local save comes first, so a record is on disk before its upload starts.
		SaveToLocal(log);
		UploadToGS(log);
	}

	public void SaveToLocal(OperateLog log)
	{
		if(!File.Exists(FilePath))
		{
			// A new file starts with an opening bracket, and each record is then appended on its
			// own line followed by a comma.
			File.WriteAllText(FilePath, "[");
		}

		File.AppendAllText(FilePath, Environment.NewLine + log.DumpJSON().ToString() + ",");
	}

	public void UploadToGS(OperateLog log)
	{
		// The callback is empty, so the upload's result is not checked.
		API.UploadLog(log.DumpJSON(), (result) => { });
	}

	public string ReadJSonData()
	{
		// When there is no file, the result is an empty string rather than an empty array.
		if(!File.Exists(FilePath)) return string.Empty;
			
		string content = File.ReadAllText(FilePath);
		// Dropping the last comma and adding the closing bracket turns "[ {a}, {b}," into "[ {a},
		// {b} ]", and turns a file holding only "[" into an empty array.
		if(content.EndsWith(","))
		{
			content = content.Substring(0, content.Length - 1);
		}

		return string.Format("{0}\n{1}", content, "]");
	}

	public void ClearLocalJSon()
	{
		// Deleting the file makes the next save start a new array.
		if(File.Exists(FilePath))
		{
			File.Delete(FilePath);
		}
	}

	public void UploadLog(BrideRia.MonoBehaviour mono)
	{
		string url = "http://config.example/uploadlog.php";
		HTTPClient client = new HTTPClient(mono, url);
		var args = new System.Collections.Generic.Dictionary<string, string>();
		args.Add("username", Escape.Game.player.Name);
		// The posted log is the closed array from ReadJSonData, or an empty string when no file
		// exists.
		args.Add("log", ReadJSonData());
		client.POST(string.Empty, args);
	}
}
