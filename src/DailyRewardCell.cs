/*
 * Displays one entry in the daily reward grid. BindData fills in the icon, count and day, then
 * marks the cell collected or highlighted from the reward system's state. A collect notification
 * re-runs that check, so every cell updates together.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DailyRewardCell : BrideRia.MonoBehaviour {
    private SDDailyReward dailyReward;
    public Image imgIcon;
    public Image imgHaveCollect;
    public Image imgNextReward;
    public Text textAmount;
    public Text textDay;

    public override void OnAwake() {
        base.OnAwake();

        // Registered in OnAwake and removed in OnDestroy so that a destroyed cell gets no further
        // notifications.
        NotificationCenter.AddEventListener(DailyRewardSystem.Notify_CollectDailyReward, this, OnNotifyCollectDailyReward);
    }

    void OnDestroy() {
        NotificationCenter.RemoveEventListener(DailyRewardSystem.Notify_CollectDailyReward, this);
    }

    public override void OnStart() {
        base.OnStart();		
    }

    public void BindData(SDDailyReward dailyReward) {
        this.dailyReward = dailyReward;
        imgIcon.sprite = dailyReward.ImgSprite;
        textAmount.text = "x" + dailyReward.count.ToString();
        textDay.text = dailyReward.day.ToString();
        OnDailyRewardChanged();
    }

    void OnDailyRewardChanged() {
        // With daysContinuous 3, for example, days 1 to 3 show the collected mark and have their
        // day number hidden.
        imgHaveCollect.enabled = Escape.Game.dailyRewardSys.daysContinuous >= dailyReward.day;
        imgNextReward.enabled = Escape.Game.dailyRewardSys.NextDailyReward.day == dailyReward.day;
        textDay.enabled = !imgHaveCollect.enabled;
    }

    public void OnNotifyCollectDailyReward(object obj) {
        OnDailyRewardChanged();
    }

    public void OnBtnClick() {
    }

    public void OnBtnCollect() {
        // A tap does nothing unless the reward system allows this particular reward to be
        // collected.
        if (Escape.Game.dailyRewardSys.CanCollect(dailyReward) == false) {
            return;
        }
        Escape.Game.dailyRewardSys.CollectReward(dailyReward);
    }
}
