// Plain stand-in for the GameSparks SDK (GameSparks.Api.Responses): answers, with errors only when a test sets GS.Error.
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class GSTypedResponse
	{
		public bool HasErrors { get { return Errors != null; } }
		public GSData Errors { get; internal set; }
		public GSData ScriptData { get; internal set; }
	}

	public class LogEventResponse : GSTypedResponse { }
	public class RegistrationResponse : GSTypedResponse { }
	public class ChangeUserDetailsResponse : GSTypedResponse { }

	public class AuthenticationResponse : GSTypedResponse
	{
		public string DisplayName { get; internal set; }
	}

	public class AccountDetailsResponse : GSTypedResponse
	{
		public string DisplayName { get; internal set; }
		public _Location Location { get; internal set; }

		public class _Location
		{
			public string Country { get; internal set; }
		}
	}

	public class LeaderboardDataResponse : GSTypedResponse
	{
		public IEnumerable<_LeaderboardData> Data { get; internal set; }

		public class _LeaderboardData : GSData
		{
			public _LeaderboardData(GSData data) : base(data.BaseData) { }

			public string UserName { get { return GetString("userName"); } }
			public string UserId { get { return GetString("userId"); } }
			public long? Rank { get { return GetInt("rank"); } }
			public string Country { get { return GetString("country"); } }
			public IDictionary<string, object> JSONData { get { return BaseData; } }
		}
	}
}
