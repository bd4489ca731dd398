/*
 * Wraps game-server requests in static calls that each send one request and report the outcome
 * through a callback, usually a success flag that is true when the response has no errors.
 * Loading, saving and prestige first go through Authenticate: it returns at once when the SDK is
 * already authenticated, otherwise it signs in with stored credentials or falls back to device
 * authentication. Static fields cache the user name, password, display name and country; responses
 * fill them in and the self-rank builder reads them. Leaderboard responses from both sources are
 * turned into the same flat JSONObject rows.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Escape;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using GameSparks.RT;


/// <summary>
/// Every member except AuthenticateDevice is static, so the cached credentials and profile values
/// are shared by the whole process.
/// </summary>
public class API
{
	public static bool Connected
	{
		get { return GS.Available; }
	}

	public static string UserId
	{
		get { return GS.GSPlatform.UserId; }
	}

	/// <summary>
	/// Takes the last six characters of the user id; a 24-character id gives the characters at
	/// indices 18 to 23. An id shorter than six characters gives an empty string.
	/// </summary>
	public static string UserShortId
	{
		get
		{
			if (UserId.Length >= 6)
				return UserId.Substring(UserId.Length - 6);
			
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Only DeviceAuthentication and ChangeDisplayName set this value, so it stays empty after a
	/// sign-in by user name alone.
	/// </summary>
	public static string UserDisplayName
	{
		get { return _displayName; }
	}

	/// <summary>
	/// Filled only by a successful GetAccountDetail; until then it is empty, and ParseSelfRank uses
	/// it as its default country.
	/// </summary>
	public static string Country
	{
		get { return _country; }
	}

	/// <summary>
	/// The callback gets true plus the JSON text of player_data only when the response has no
	/// errors and carries that entry. A failed authentication reports false and an empty string
	/// without sending the event.
	/// </summary>
	public static void LoadPlayer(Action<bool, string> done)
	{
		Authenticate(result =>
		{
			if (result)
			{
				new GameSparks.Api.Requests.LogEventRequest().SetEventKey("LOAD_PLAYER")
					.Send((response) =>
					{
						if (!response.HasErrors)
						{
							Debug.Log("Recived Player Data From GameSparks...");
						}
						else
						{
							LogResponseFailed("Error Loading Player Data...", response.Errors.JSON);
						}

						// Script data may be absent even on a response without errors, and that
						// case also reports false.
						var res = response.ScriptData != null ? response.ScriptData.GetGSData("player_data") : null;
						done.Invoke(!response.HasErrors && res != null, res != null ? res.JSON : string.Empty);
					});
			}
			else
			{
				done.Invoke(false, string.Empty);
			}
		});
	}

	/// <summary>
	/// Shared by all the Save wrappers: after authentication it sends the key and the serialized
	/// value in one SaveData event, and reports false without sending when authentication fails.
	/// </summary>
	private static void SavePrivateData(string key, string valuedata, Action<bool> done)
	{
		Authenticate(result =>
				{
					if (result)
					{
					new GameSparks.Api.Requests.LogEventRequest()
							.SetEventKey("SaveData")
							.SetEventAttribute("Key", key)
							.SetEventAttribute("Value", new GSRequestData(valuedata))
							.Send(response =>
									{
										if (!response.HasErrors)
										{
											Debug.LogFormat("Player Saved >>{0}<< To GameSparks...", key);
										}
										else
										{
											LogResponseFailed("Error Saving Player Data...>>key:" + key, response.Errors.JSON);
										}

										done.Invoke(!response.HasErrors);
									});
					}
					else
					{
						done.Invoke(false);
					}
				});
	}
	
	/// <summary>
	/// Each Save wrapper differs only in the fixed key it passes, which tells the server which
	/// subsystem the JSON belongs to.
	/// </summary>
	public static void SaveAchievementData(JSONObject data, Action<bool> done)
	{
		SavePrivateData("achievementSys", data.ToString(), done);
	}
	
	public static void SaveAlienData(JSONObject data, Action<bool> done)
	{
		SavePrivateData("alienSys", data.ToString(), done);
	}
	
	public static void SaveBuildingData(JSONObject data, Action<bool> done)
	{
		SavePrivateData("buildingSys", data.ToString(), done);
	}
	
	public static void SavePlanetData(JSONObject data, Action<bool> done)
	{
		SavePrivateData("planetSys", data.ToString(), done);
	}
	
	public static void SavePlayerData(JSONObject data, Action<bool> done)
	{
		SavePrivateData("player", data.ToString(), done);
	}
	
	public static void SaveResearchData(JSONObject data, Action<bool> done)
	{
		SavePrivateData("researchSys", data.ToString(), done);
	}
	
	public static void SaveStatisticData(JSONObject data, Action<bool> done)
	{
		SavePrivateData("statistic", data.ToString(), done);
	}
	
	public static void SaveTaskData(JSONObject data, Action<bool> done)
	{
		SavePrivateData("taskSys", data.ToString(), done);
	}

	/// <summary>
	/// The name and password are cached only on success, so a later Authenticate signs in with them
	/// instead of the device.
	/// </summary>
	public static void RegisterPlayer(string displayName, string password, string userName, Action<bool> done)

	{
		var request = new GameSparks.Api.Requests.RegistrationRequest()
				.SetDisplayName(displayName)
				.SetPassword(password)
				.SetUserName(userName);

		request.Send((response) =>
		{
			if (!response.HasErrors)
			{
				_userName = userName;
				_password = password;
				Debug.Log("Player Registered...");
			}
			else
			{
				LogResponseFailed("Error Registering Player", response.Errors.JSON);
			}

			done.Invoke(!response.HasErrors);
		});
	}

	/// <summary>
	/// Caches the returned display name on success. Authenticate uses this path when no credentials
	/// are stored.
	/// </summary>
	public static void DeviceAuthentication(Action<bool> done)
	{
		
		new GameSparks.Api.Requests.DeviceAuthenticationRequest()
			.Send((response) =>
			{
				if (response.HasErrors)
				{
					LogResponseFailed("DeviceAuthenticationRequest Has Errors!", response.Errors.JSON);
				}
				else
				{
					_displayName = response.DisplayName;
					Debug.Log("DeviceAuthenticationRequest Success!");
				}

				done.Invoke(!response.HasErrors);
			});
	}

	public static void AuthorizePlayer(string userName, string password, Action<bool> done)
	{
		// Skips the request when a session exists for the same user name; a different name always
		// sends a new request.
		if (GS.Authenticated && _userName.Equals(userName))
		{
			done.Invoke(true);
			return;
		}

		// The credentials are cached before the reply arrives, so they stay stored even when this
		// sign-in fails, and Authenticate will retry with them.
		_userName = userName;
		_password = password;
		
		new GameSparks.Api.Requests.AuthenticationRequest()
			.SetUserName(userName)
			.SetPassword(password)
			.Send((response) =>
			{
				if (!response.HasErrors)
				{
					Debug.Log("Player Authenticated...");
				}
				else
				{
					LogResponseFailed("Error Authenticating Player...", response.Errors.JSON);
				}

				done.Invoke(!response.HasErrors);
			});
	}

	/// <summary>
	/// Decides how to sign in: an existing session wins, then the stored name and password, then
	/// the device.
	/// </summary>
	private static void Authenticate(Action<bool> done)
	{
		if (GS.Authenticated)
		{
			done.Invoke(true);
			return;
		}

		// A missing user name or a missing password alone is enough to choose device
		// authentication.
		if (string.IsNullOrEmpty(_userName) || string.IsNullOrEmpty(_password))
		{
			DeviceAuthentication(done);
		}
		else
		{
			AuthorizePlayer(_userName, _password, done);
		}
	}

	/// <summary>
	/// Unlike DeviceAuthentication, this sends the request as durable with a chosen display name
	/// and does not cache that name.
	/// </summary>
	public void AuthenticateDevice(string displayName, Action<bool> done)
	{


		new GameSparks.Api.Requests.DeviceAuthenticationRequest()
			.SetDurable(true)
			.SetDisplayName(displayName)
			.Send((response) =>
			{
				if (!response.HasErrors)
				{
					Debug.Log("Device Authenticated...");
				}
				else
				{
					LogResponseFailed("Error Authenticating Device...", response.Errors.JSON);
				}

				done.Invoke(!response.HasErrors);
			});
	}
	
	/// <summary>
	/// The callback's first flag is success and the second is the tester flag. Country is cached
	/// only on success.
	/// </summary>
	public static void GetAccountDetail(Action<bool, bool> done)
	{
		new GameSparks.Api.Requests.AccountDetailsRequest().Send(response =>
		{
			bool isTester = false;
			if (!response.HasErrors)
			{
				var loc = response.Location;
				_country = loc.Country;

				// The tester flag is read only when the server sends it, and defaults to false. An
				// error response, or one without script data, also reports false.
				if (response.ScriptData != null && response.ScriptData.ContainsKey("tester"))
					isTester = response.ScriptData.GetBoolean("tester") == true;
			}

			done.Invoke(!response.HasErrors, isTester);
		});
	}

	public static void UploadLog(JSONObject log, Action<bool> done)
	{
		new GameSparks.Api.Requests.LogEventRequest()
			.SetDurable(true)
			.SetEventKey("UploadLog")
			.SetEventAttribute("Log", new GSRequestData(log.ToString()))
			.Send((response) =>
			{
				if (!response.HasErrors)
				{
					Debug.Log("[Success]Log Uploaded To GameSparks...");
				}
				else
				{
					LogResponseFailed("[Failed]Log Uploaded To GameSparks...", response.Errors.JSON);
				}

				done.Invoke(!response.HasErrors);
			});
	}

	/// <summary>
	/// A null log becomes a new empty object. Otherwise the action field is added to the caller's
	/// own object before upload.
	/// </summary>
	public static void UploadLogByAction(string action, JSONObject log, Action<bool> done)
	{
		if (log == null)
			log = new JSONObject(JSONObject.Type.OBJECT);

		log.AddField("action", action);

		UploadLog(log, done);
	}

	/// <summary>
	/// Sends hardware, app and data version details as one durable event with no authentication
	/// step.
	/// </summary>
	public static void UploadDeviceInfo(Action<bool> done)
	{
		GSRequestData info = new GSRequestData();

		info.Add("deviceId", BrideRia.Device.Idfa());
		info.Add("deviceOS", BrideRia.Device.OS());
		info.Add("deviceType", BrideRia.Device.Type());
		info.Add("deviceModel", BrideRia.Device.Model());
		info.Add("deviceName", BrideRia.Device.DeviceName());
		info.Add("appVersion", BrideRia.Device.AppVersion());
        info.Add("dataVersion", Global.DATA_VERSION);

		new GameSparks.Api.Requests.LogEventRequest()
			.SetDurable(true)
			.SetEventKey("UploadDeviceInfo")
			.SetEventAttribute("Info", info)
			.Send((response) =>
			{
				if (!response.HasErrors)
				{
					Debug.Log("[Success] Uploaded Device Info To GameSparks...");
				}
				else
				{
					LogResponseFailed("[Failed]Uploaded Device Info To GameSparks...", response.Errors.JSON);
				}

				done.Invoke(!response.HasErrors);
			});
	}

	public static void UploadPlayerInfo(Action<bool> done)
	{
		GSRequestData info = new GSRequestData();

		info.Add("curSC", Escape.Game.player.SC);
		info.Add("curHC", Escape.Game.player.HC);

		// Total hard currency is what was consumed plus what is held: 120 consumed and 30 held
		// report 150.
		info.Add("totalHC", Escape.Game.statistic.consumeHC + Escape.Game.player.HC);
		info.Add("consumeHC", Escape.Game.statistic.consumeHC);
		info.Add("prestigeTimes", Escape.Game.statistic.countReturnEarth);
		info.Add("prestigeHuman", Escape.Game.statistic.PrestigeHuman);
		info.Add("prestigeMultiplier", Escape.Game.statistic.MultiplierReturnEarth);

		info.Add("distance", Escape.Game.ship.distance);
		// Counts the planets passed as the current target's id minus one: a target with id 5
		// reports 4.
		info.Add("planetCount", Escape.Game.ship.currentTarget.id - 1);
		info.Add("planetHistoryCount", Escape.Game.statistic.maxHistoryPlanetId);
		info.Add("alienCount", Escape.Game.alienSys.AlienCount());
		info.Add("researchHistoryCount", Escape.Game.statistic.countResearchUpgrade);
		info.Add("achievementCount", Escape.Game.achievementSys.CountHaveComplete());

		new GameSparks.Api.Requests.LogEventRequest()
			.SetDurable(true)
			.SetEventKey("UploadPlayerInfo")
			.SetEventAttribute("Info", info)
			.Send((response) =>
			{
				if (!response.HasErrors)
				{
					Debug.Log("[Success] Uploaded Player Info To GameSparks...");
				}
				else
				{
					LogResponseFailed("[Failed]Uploaded Player Info To GameSparks...", response.Errors.JSON);
				}

				done.Invoke(!response.HasErrors);
			});
	}

	/// <summary>
	/// Sends the prestige amount as text and waits up to 60 seconds. The callback's number is the
	/// server's human value, or 0 when the response has errors, lacks script data, or
	/// authentication fails.
	/// </summary>
	public static void Prestige(Action<bool, double> done)
	{
		Authenticate(result =>
		{
			if (result)
			{
				new GameSparks.Api.Requests.LogEventRequest()
					.SetMaxResponseTimeInSeconds(60)
					.SetEventKey("Prestige")
					.SetEventAttribute("Human", Escape.Game.ship.AmountOfPrestigeHuman().ToString())
					.Send(response =>
			      {
				      double human = 0;
					  if (!response.HasErrors)
					  {
						  if (response.ScriptData != null)
						  {
							  human = response.ScriptData.GetDouble("human").Value;
						  }

						  Debug.Log("[Success] API.Prestige...");
					  }
					  else
					  {
						  LogResponseFailed("[Failed] API.Prestige...", response.Errors.JSON);
					  }

					  done.Invoke(!response.HasErrors, human);
				  });
			}
			else
			{
				done.Invoke(false, 0);
			}
		});
	}

	/// <summary>
	/// TOTAL reads a stored leaderboard, the two weekly values run server events, and any other
	/// value reports false with null lists without sending anything.
	/// </summary>
	public static void GetLeaderboard(Leaderboard lb, int entryCount, Action<bool, List<JSONObject>, JSONObject> done)
	{
		if (lb == Leaderboard.TOTAL)
		{
			GetNormalLeaderboard(lb, entryCount, done);
		}
		else if (lb == Leaderboard.THIS_WEEK || lb == Leaderboard.LAST_WEEK)
		{
			GetWeekLeaderboard(lb, entryCount, done);
		}
		else
		{
			done.Invoke(false, null, null);
		}
	}

	static void GetNormalLeaderboard(Leaderboard lb, int entryCount, Action<bool, List<JSONObject>, JSONObject> done)
	{
		new GameSparks.Api.Requests.LeaderboardDataRequest()
			.SetLeaderboardShortCode(Enum.GetName(typeof(Leaderboard), lb))
			.SetEntryCount(entryCount)
			.Send((response) =>
			{
				// Both results are created before the error check, so the callback gets an empty
				// list and an empty self-rank object on failure rather than nulls.
				List<JSONObject> entries = new List<JSONObject>();
				JSONObject selfRank = new JSONObject(JSONObject.Type.OBJECT);
				if (!response.HasErrors)
				{
					Debug.Log("Found Leaderboard Data...");

					foreach (GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData data in response.Data)
					{
						JSONObject e = ConvertLBDataToJSONObject(data);
						entries.Add(e);
					}
					
					if (response.ScriptData != null)
						selfRank = ParseSelfRank(response.ScriptData.GetGSDataList("selfEntries"));
				}
				else
				{
					LogResponseFailed("Error Retrieving Leaderboard Data...", response.Errors.JSON);
				}

				done.Invoke(!response.HasErrors, entries, selfRank);
			});
	}

	static void GetWeekLeaderboard(Leaderboard lb, int entryCount, Action<bool, List<JSONObject>, JSONObject> done)
	{
		// LAST_WEEK selects the last-week event; THIS_WEEK, the only other value routed here,
		// selects the current week.
		string eventType = (lb == Leaderboard.LAST_WEEK) ? "LastWeekLeaderboard" : "ThisWeekLeaderboard";

		new GameSparks.Api.Requests.LogEventRequest()
			.SetEventKey(eventType)
			.Send((response) =>
			{
				List<JSONObject> entries = new List<JSONObject>();
				JSONObject selfRank = new JSONObject(JSONObject.Type.OBJECT);
				if (!response.HasErrors)
				{
					Debug.Log("Found Leaderboard Data...");

					if (response.ScriptData != null)
					{
						List<GSData> lbDatas = response.ScriptData.GetGSDataList("entries");
						
						foreach (GSData data in lbDatas)
						{
							// Wraps each raw entry in the SDK's leaderboard type so that both
							// leaderboard paths share one converter.
							var lbdata = new GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData(data);
							JSONObject e = ConvertLBDataToJSONObject(lbdata);
							
							entries.Add(e);
						}
						if (response.ScriptData != null)
							selfRank = ParseSelfRank(response.ScriptData.GetGSDataList("selfEntries"));
					}
				}
				else
				{
					LogResponseFailed("Error Retrieving Leaderboard Data...", response.Errors.JSON);
				}

				done.Invoke(!response.HasErrors, entries, selfRank);
			});
	}

	/// <summary>
	/// Builds one row with string fields. An empty user name falls back to the last six characters
	/// of the user id, and the score is the entry's Human field.
	/// </summary>
	static JSONObject ConvertLBDataToJSONObject(GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData data)
	{
		JSONObject lb = new JSONObject(JSONObject.Type.OBJECT);
						
		string name = data.UserName;
		if (string.IsNullOrEmpty(name))
		{
			if (data.UserId.Length >= 6)
				name = data.UserId.Substring(data.UserId.Length - 6);
		}

		lb.SetField("userId", data.UserId);
		lb.SetField("rank", data.Rank.ToString());
		lb.SetField("country", data.Country);
		lb.SetField("name", name);
		lb.SetField("score", data.JSONData["Human"].ToString());

		return lb;
	}

	/// <summary>
	/// Starts from local defaults: rank "--", the cached country, the display name or else the
	/// short id, and score "0". If the list has an entry, the first one replaces all four, so an
	/// empty or null list yields only the defaults.
	/// </summary>
	static JSONObject ParseSelfRank(List<GSData> datas)
	{
		JSONObject selfRank = new JSONObject(JSONObject.Type.OBJECT);
		string rankText = "--";
		string country = Country;
		string name = !string.IsNullOrEmpty(UserDisplayName)
							? UserDisplayName
							: UserShortId;
		string score = "0";

		if (datas != null && datas.Count > 0)
		{
			int? rank = datas[0].GetInt("rank");

			// A missing rank is a null int?, whose ToString gives an empty string rather than
			// "--".
			rankText = rank.ToString();
			country = datas[0].GetString("country");
			name = datas[0].GetString("userName");
			score = datas[0].GetInt("Human").ToString();
		}

		selfRank.SetField("rank", rankText);
		selfRank.SetField("country", country);
		selfRank.SetField("name", name);
		selfRank.SetField("score", score);

		return selfRank;
	}

	/// <summary>
	/// The cached display name changes only after the server accepts the new one.
	/// </summary>
	public static void ChangeDisplayName(string displayName, Action<bool> done)
	{
		new GameSparks.Api.Requests.ChangeUserDetailsRequest ()
			.SetDurable(true)
			.SetDisplayName(displayName)
			.Send((response) =>
			{
				if (!response.HasErrors)
				{
					_displayName = displayName;
					Debug.Log("[Success] API.ChangeDisplayName...");
				}
				else
				{
					LogResponseFailed("[Failed] API.ChangeDisplayName...", response.Errors.JSON);
				}
				
				done.Invoke(!response.HasErrors);
			});
	}
	
	private static void LogResponseFailed(string log, string error)
	{
		// The error part is wrapped in a rich-text colour tag so it stands out in the console, but
		// it is logged at normal level.
		Debug.LogFormat("{0} [<color=#FF0000FF>{1}</color>]", log, error);
		
	}

	/// <summary>
	/// These fields are written only from response callbacks and the credential methods above, and
	/// are read by Authenticate and ParseSelfRank.
	/// </summary>
	static string _userName = string.Empty;
	static string _password = string.Empty;
	static string _displayName = string.Empty;
	static string _country = string.Empty;

}
