/*
 * Shows or hides the activity buttons for the powerup pack, beginner pack, daily reward and tasks.
 * Their state is recomputed at start and every frame from the pack controllers and game systems;
 * the two pack notifications, heard only while enabled, switch a pack button on at once, and the
 * next Update then sets it from the controller's IsPackShowing again.
 */
using UnityEngine;
using Escape;

public class UIActivity : BrideRia.MonoBehaviour {
    
    public GameObject goPowerupPack;
    public GameObject goBeginnerPack;

    public GameObject goDailyReward;
    public GameObject goTask;

    private void OnEnable() {
        // Listeners are added on enable and removed on disable, so a disabled bar gets no pack
        // notifications.
        NotificationCenter.AddEventListener(BeginnerPackController.Notify_ShowBeginnerPackButton, this, OnNotifyShowBeginnerPack);
        NotificationCenter.AddEventListener(PowerupPackController.Notify_ShowPowerupPackButton, this, OnNotifyShowPowerupPack);
    }

    private void OnDisable() {
        NotificationCenter.RemoveEventListener(BeginnerPackController.Notify_ShowBeginnerPackButton, this);
        NotificationCenter.RemoveEventListener(PowerupPackController.Notify_ShowPowerupPackButton, this);
    }

    public override void OnStart() {
        base.OnStart();

        UpdateChildrenActive();
    }

    public void Update() {
        UpdateChildrenActive();
    }

    private void UpdateChildrenActive() {
        goPowerupPack.SetActive(PowerupPackController.instance.IsPackShowing);
        goBeginnerPack.SetActive(BeginnerPackController.instance.IsPackShowing);

        // The daily reward button also needs at least one passed planet, so it stays hidden before
        // the first pass.
        goDailyReward.SetActive(Game.dailyRewardSys.CanGetReward() && Game.statistic.CountPassPlanet > 0);
        goTask.SetActive(Game.taskSys.HaveTasks);
    }

    public void OnNotifyShowBeginnerPack(object obj) {
        goBeginnerPack.SetActive(true);
    }

    public void OnNotifyShowPowerupPack(object obj) {
        goPowerupPack.SetActive(true);
    }
}
