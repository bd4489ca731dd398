/*
 * Relays an animation-event callback as the guide-story-finished notification to
 * NotificationCenter listeners.
 */
using UnityEngine;

public class UIGuidStory : MonoBehaviour {
	public const string Notify_AniGuideStoryFinish = "Notify_AniGuideStoryFinish";
	public void OnEventAniFinish()
    {
		NotificationCenter.PostEvent (Notify_AniGuideStoryFinish, this);
    }
}
