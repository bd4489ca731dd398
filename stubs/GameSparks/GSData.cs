// Plain stand-in for the GameSparks SDK (GameSparks.Core): connected at once; keeps this run's sign-in, display name and prestige humans.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace GameSparks.Core
{
	public static class GS
	{
		internal const string Country = "US";
		internal static string DisplayName;
		internal static double? Human;

		// For tests: while set, every request is answered with this error, as when the server refuses it.
		public static string Error;

		public static bool Available { get { return true; } }
		public static bool Authenticated { get; internal set; }
		public static readonly GSPlatform GSPlatform = new GSPlatform();

		// For tests: forgets the sign-in, the display name, the humans sent with Prestige and the error.
		public static void Reset()
		{
			Error = null;
			Authenticated = false;
			DisplayName = null;
			Human = null;
		}

		// The player's own leaderboard entry: empty until a Prestige event has been sent.
		internal static List<GSData> OwnEntries()
		{
			var list = new List<GSData>();
			// The entry has a fixed rank of 1 and a fixed country because it is the only entry
			// here; the GameSparks server ranks it among every player on the board.
			if (Human != null)
				list.Add(new GSRequestData().Add("userId", GSPlatform.UserId).Add("userName", DisplayName ?? string.Empty)
					.Add("rank", 1L).Add("country", Country).Add("Human", Human.Value));
			return list;
		}
	}

	public class GSPlatform
	{
		/// <summary>
		/// UserId is one fixed id here, whichever account signed in, while GameSparks gives the
		/// signed-in player's id.
		/// </summary>
		public string UserId { get { return "5a1b2c3d4e5f60718293a4b5"; } }
	}

	public class GSData
	{
		public GSData() : this(new Dictionary<string, object>()) { }
		public GSData(IDictionary<string, object> data) { BaseData = data; }

		public IDictionary<string, object> BaseData { get; private set; }
		public string JSON { get { return JsonSerializer.Serialize(Plain(BaseData)); } }

		public bool ContainsKey(string key) { return BaseData.ContainsKey(key); }

		object Get(string key)
		{
			object v;
			return BaseData.TryGetValue(key, out v) ? v : null;
		}

		public string GetString(string key)
		{
			object v = Get(key);
			return v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		public bool? GetBoolean(string key)
		{
			object v = Get(key);
			return v == null ? (bool?)null : Convert.ToBoolean(v, CultureInfo.InvariantCulture);
		}

		public double? GetDouble(string key)
		{
			object v = Get(key);
			return v == null ? (double?)null : Convert.ToDouble(v, CultureInfo.InvariantCulture);
		}

		public int? GetInt(string key)
		{
			double? d = GetDouble(key);
			return d == null ? (int?)null : (int)Math.Clamp(d.Value, int.MinValue, int.MaxValue);
		}

		public GSData GetGSData(string key)
		{
			object v = Get(key);
			return v as GSData ?? (v is IDictionary<string, object> d ? new GSData(d) : null);
		}

		public List<GSData> GetGSDataList(string key)
		{
			var items = Get(key) as IEnumerable;
			if (items == null || items is string)
				return null;
			var list = new List<GSData>();
			foreach (object o in items)
				list.Add(o as GSData ?? new GSData((IDictionary<string, object>)o));
			return list;
		}

		static object Plain(object v)
		{
			if (v is GSData g)
				return Plain(g.BaseData);
			if (v is IDictionary<string, object> d)
			{
				var o = new Dictionary<string, object>();
				foreach (var kv in d)
					o[kv.Key] = Plain(kv.Value);
				return o;
			}
			if (v is IEnumerable e && !(v is string))
			{
				var l = new List<object>();
				foreach (object x in e)
					l.Add(Plain(x));
				return l;
			}
			return v;
		}
	}

	public class GSRequestData : GSData
	{
		public GSRequestData() { }
		public GSRequestData(string json) : base((IDictionary<string, object>)FromJson(JsonDocument.Parse(json).RootElement)) { }

		public GSRequestData Add(string key, object value)
		{
			BaseData[key] = value;
			return this;
		}

		static object FromJson(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (var p in e.EnumerateObject())
						d[p.Name] = FromJson(p.Value);
					return d;
				case JsonValueKind.Array:
					var l = new List<object>();
					foreach (var x in e.EnumerateArray())
						l.Add(FromJson(x));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

namespace GameSparks.RT
{
	// API.cs imports this namespace; nothing in it is used.
	internal static class Unused { }
}
