/*
 * Plays a rewarded video for the offline reward. Music is paused and a waiting indicator is shown
 * while it plays. Success opens a reward dialog and failure posts a notification.
 */
using BrideRia;
using UnityEngine;

public class AdVideoController : MonoSingleton<AdVideoController>
{
    public const string Notify_OfflineADSuccess = "Notify_OfflineADSuccess";
    public const string Notify_OfflineADFailed = "Notify_OfflineADFailed";

    public GameObject prefabOfflineReward;
    public GameObject prefabOfflineRewardSC;

    public void WathOfflineVideo(double sc, double science)
    {
        var wait = BrideRia.UI.ShowIndicator(null);
        Game.audioManager.PauseMusic();
        Game.adManager.ShowVideo((bool success) =>
        {
            Game.audioManager.UnPauseMusic();
            if ((bool)wait)
            {
                wait.Close();
            }
            
            if (success)
            {
                DlgOfflineADReward.PrepareReward(sc, science);
                // A science reward of 1 or more uses the full reward dialog; for example, 0.5
                // science gets the soft-currency-only dialog.
                var prefab = (science >= 1 ? prefabOfflineReward : prefabOfflineRewardSC);
                BrideRia.UI.ShowDialog(prefab, null);
                NotificationCenter.PostEvent(Notify_OfflineADSuccess, this);
            }
            else
            {
                NotificationCenter.PostEvent(Notify_OfflineADFailed, this);
            }
        });
    }

}
