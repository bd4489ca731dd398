// Plain stand-in for the GameSparks SDK (GameSparks.Api.Requests): each request is answered at once, without errors unless a test sets GS.Error.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
	public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse, new()
	{
		public TRequest SetDurable(bool durable) { return (TRequest)this; }
		public TRequest SetMaxResponseTimeInSeconds(int seconds) { return (TRequest)this; }

		internal abstract TResponse Answer();

		public void Send(Action<TResponse> callback)
		{
			TResponse response = GS.Error == null ? Answer() : new TResponse { Errors = new GSRequestData().Add("error", GS.Error) };
			if (callback != null)
				callback(response);
		}
	}

	public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
	{
		string key;
		readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

		public LogEventRequest SetEventKey(string eventKey) { key = eventKey; return this; }
		public LogEventRequest SetEventAttribute(string name, string value) { attributes[name] = value; return this; }
		public LogEventRequest SetEventAttribute(string name, GSData value) { attributes[name] = value; return this; }

		/// <summary>
		/// Only Prestige and the two weekly leaderboard events change or return data here; any
		/// other event key gets empty ScriptData, whereas GameSparks runs the event's Cloud Code on
		/// the server.
		/// </summary>
		internal override LogEventResponse Answer()
		{
			var data = new GSRequestData();
			if (key == "Prestige")
			{
				object v;
				double human;
				attributes.TryGetValue("Human", out v);
				double.TryParse(v as string, out human);
				GS.Human = (GS.Human ?? 0) + human;
				data.Add("human", GS.Human.Value);
			}
			else if (key == "ThisWeekLeaderboard" || key == "LastWeekLeaderboard")
			{
				List<GSData> own = key == "ThisWeekLeaderboard" ? GS.OwnEntries() : new List<GSData>();
				data.Add("entries", own).Add("selfEntries", own);
			}
			return new LogEventResponse { ScriptData = data };
		}
	}

	public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
	{
		string displayName;

		public DeviceAuthenticationRequest SetDisplayName(string name) { displayName = name; return this; }

		internal override AuthenticationResponse Answer()
		{
			GS.Authenticated = true;
			if (GS.DisplayName == null)
				GS.DisplayName = displayName;
			return new AuthenticationResponse { DisplayName = GS.DisplayName };
		}
	}

	public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
	{
		public AuthenticationRequest SetUserName(string userName) { return this; }
		public AuthenticationRequest SetPassword(string password) { return this; }

		/// <summary>
		/// Any user name and password sign in here; GameSparks checks the credentials.
		/// </summary>
		internal override AuthenticationResponse Answer()
		{
			GS.Authenticated = true;
			return new AuthenticationResponse { DisplayName = GS.DisplayName };
		}
	}

	public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
	{
		string displayName;

		public RegistrationRequest SetDisplayName(string name) { displayName = name; return this; }
		public RegistrationRequest SetUserName(string userName) { return this; }
		public RegistrationRequest SetPassword(string password) { return this; }

		internal override RegistrationResponse Answer()
		{
			GS.Authenticated = true;
			GS.DisplayName = displayName;
			return new RegistrationResponse();
		}
	}

	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
	{
		internal override AccountDetailsResponse Answer()
		{
			return new AccountDetailsResponse
			{
				DisplayName = GS.DisplayName,
				Location = new AccountDetailsResponse._Location { Country = GS.Country }
			};
		}
	}

	public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
	{
		string displayName;

		public ChangeUserDetailsRequest SetDisplayName(string name) { displayName = name; return this; }

		internal override ChangeUserDetailsResponse Answer()
		{
			GS.DisplayName = displayName;
			return new ChangeUserDetailsResponse();
		}
	}

	public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
	{
		public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode) { return this; }
		public LeaderboardDataRequest SetEntryCount(long count) { return this; }

		/// <summary>
		/// The short code and entry count are ignored: every board answers with the player's own
		/// entry alone, or none before a Prestige event.
		/// </summary>
		internal override LeaderboardDataResponse Answer()
		{
			List<GSData> own = GS.OwnEntries();
			return new LeaderboardDataResponse
			{
				ScriptData = new GSRequestData().Add("selfEntries", own),
				Data = own.ConvertAll(d => new LeaderboardDataResponse._LeaderboardData(d))
			};
		}
	}
}
