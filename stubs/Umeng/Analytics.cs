// Plain stand-in for the Umeng analytics SDK (Umeng): each call is written with Debug.Log.
using UnityEngine;

namespace Umeng
{
	public static class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Debug.LogFormat("[Umeng] start {0} {1}", appKey, channelId);
		}

		public static void onPause() { Debug.Log("[Umeng] pause"); }
		public static void onResume() { Debug.Log("[Umeng] resume"); }
		public static void onKillProcess() { Debug.Log("[Umeng] kill process"); }
	}
}
