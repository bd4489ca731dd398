// Helper for the ad stand-ins (GoogleMobileAds, IronSource): runs their callbacks on later engine frames from a hidden object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds
{
	internal class LaterFrames : MonoBehaviour
	{
		static LaterFrames runner;
		readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

		internal static void Run(int frames, Action action)
		{
			if (runner == null)
			{
				var go = new GameObject("[ads stand-in]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<LaterFrames>();
			}
			runner.queue.Add(new KeyValuePair<int, Action>(Time.frameCount + frames, action));
		}

		void Update()
		{
			List<KeyValuePair<int, Action>> due = queue.FindAll(p => p.Key <= Time.frameCount);
			queue.RemoveAll(p => p.Key <= Time.frameCount);
			foreach (var p in due)
				p.Value();
		}
	}
}
