/*
 * Dialog that shows the current task's reward icon, description, amount and progress, and lets the
 * player collect the reward. It fills its views when started and again whenever the task system
 * posts its collect-award notification, which it listens for from awake until destroyed.
 * Collecting hands off to the task system and then plays a flying-currency effect from the button.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;
using Escape;
using Game = Escape.Game;

public class DlgTaskProgress : Dialog {

    [Header("Reward Image")]
    public Image imgIcon;
    public Sprite sprSC;
    public Sprite sprHC;
    
    [Header("Task Info")]
    public Text textDesc;
    public Text textRewardAmount;

    [Header("Progress")] 
    public Image imgProgress;
    public Text textProgress;

    [Header("Button")]
    public Button btnCollect;

    public override void OnAwake() {
        base.OnAwake();
        NotificationCenter.AddEventListener(TaskSystem.Notify_TaskSystemCollectAward, this, OnNotifyTaskChanged);
    }
    
    void OnDestroy() {
        NotificationCenter.RemoveEventListener(TaskSystem.Notify_TaskSystemCollectAward, this);
    }
    
    public override void OnStart() {
        base.OnStart();

        RefreshUI();
    }

    private void RefreshUI() {
        // With no task left, for example when the collect notification arrives after the last
        // reward, the dialog closes itself instead of reading currentTask.
        if (!Game.taskSys.HaveTasks) { Close(); return; }

        // Any reward type other than SC shows the HC sprite.
        imgIcon.sprite = Game.taskSys.currentTask.rewardType == Player.Currency.SC ? sprSC : sprHC;
        textDesc.text = Game.taskSys.currentTask.Desc;
        textRewardAmount.text = Util.FormatMoney(Game.taskSys.currentTask.rewardValue);

        imgProgress.fillAmount = (float)Game.taskSys.CurrentTaskProgress();
        RectTransform rectProgress = imgProgress.GetComponent<RectTransform>();
        // The bar's right anchor is also set to the progress fraction, so a progress of 0.4 puts
        // its right edge at 40% of the parent's width.
        rectProgress.anchorMax = new Vector2((float)Game.taskSys.CurrentTaskProgress(), 1.0f);
        textProgress.text = L10N.T("TEXT_HAVE_COMPLETE") + " " + Game.taskSys.CurrentTaskProgressToString();

        btnCollect.interactable = Game.taskSys.CanCollectCurrentTask();
    }
    
    public void OnBtnCollect() {
        // The task is kept before collecting, so the flying-currency effect uses this task's
        // reward type and amount even if currentTask changes during the collect call.
        var taskSc = Game.taskSys.currentTask;

        Game.taskSys.CollectCurrentTaskReward();
        CurrencyDisplay.ShowFlyingCurrency(taskSc.rewardType, taskSc.rewardValue, btnCollect.transform.position, 20);
    }

    public void OnNotifyTaskChanged(object obj) {
        RefreshUI();
    }
}
