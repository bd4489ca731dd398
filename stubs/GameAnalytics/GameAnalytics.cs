// Plain stand-in for the GameAnalytics SDK (GameAnalyticsSDK): each event is written with Debug.Log.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity { Undefined, Debug, Info, Warning, Error, Critical }
	public enum GAResourceFlowType { Source, Sink }
	public enum GAProgressionStatus { Complete }

	public static class GameAnalytics
	{
		public static void NewErrorEvent(GAErrorSeverity severity, string message)
		{
			Debug.LogFormat("[GameAnalytics] error {0}: {1}", severity, message);
		}

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Debug.LogFormat("[GameAnalytics] resource {0} {1} {2} {3}/{4}", flowType, currency, amount, itemType, itemId);
		}

		public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
		{
			Debug.LogFormat("[GameAnalytics] progression {0} {1}/{2}/{3} score {4}", status, progression01, progression02, progression03, score);
		}
	}
}
