/*
 * Daily reward dialog: lists a cell for every reward definition and shows the next reward, its day
 * number and a collect button. Update polls the reward system every frame, so the button enables
 * itself and the countdown to the next reward appears or hides as time passes. Collecting takes
 * today's reward; HC flies to the currency display, aliens go through the loot manager, and the
 * header texts then move on to the next reward.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgDailyReward : Dialog {
    public GameObject prefabCell;
    public Transform transContent;
    public Image imgIcon;
    public Text textDay;
    public Text textReward;
    public Button btnGetReward;
    public Text textNextReward;
    public LootManager lootManager;

    public override void OnStart() {
        base.OnStart();
        InitDailyReward();

        imgIcon.sprite = Escape.Game.dailyRewardSys.NextDailyReward.ImgSprite;
        // The day shown is one past daysContinuous, which matches the cells treating days up to
        // daysContinuous as collected: 2 collected shows day 3.
        textDay.text = string.Format(L10N.T("TEXT_FORMAT_N_DAYS"), Escape.Game.dailyRewardSys.daysContinuous + 1);
        textReward.text = Escape.Game.dailyRewardSys.NextDailyReward.Desc;
        btnGetReward.interactable = Escape.Game.dailyRewardSys.CanGetReward();
        textNextReward.gameObject.SetActive(!Escape.Game.dailyRewardSys.CanGetReward());
    }

    public void Update() {
        textNextReward.gameObject.SetActive(!Escape.Game.dailyRewardSys.CanGetReward());
        // The countdown text is formatted only while it is visible, which is whenever no reward
        // can be collected.
        if (textNextReward.gameObject.activeSelf) {
            textNextReward.text = string.Format("{0} {1}", L10N.T("TEXT_NEXT_DAILY_REWARD"), Util.FormatTime(Escape.Game.dailyRewardSys.CDForNextReward()));
        }
        btnGetReward.interactable = Escape.Game.dailyRewardSys.CanGetReward();
    }

    void InitDailyReward() {
        foreach (var dailyReward in Escape.Game.dailyRewardDataManager.objects) {
            CreateCellByDailyReward(dailyReward);
        }
    }

    void CreateCellByDailyReward(SDDailyReward dailyReward) {
        GameObject newCell = Instantiate(prefabCell);
        var dailyCell = newCell.GetComponent<DailyRewardCell>();
        dailyCell.BindData(dailyReward);
        newCell.transform.SetParent(transContent);
        RectTransform newTrasform = newCell.GetComponent<RectTransform>();
        newTrasform.localScale = Vector3.one;
    }

    public void OnBtnGetReward() {
        // Handles a click that arrives after the reward stopped being available, disabling the
        // button at once instead of waiting for the next Update.
        if (!Escape.Game.dailyRewardSys.CanGetReward()) {
            btnGetReward.interactable = false;
            return;
        }
        SDDailyReward dailyReward = Escape.Game.dailyRewardSys.CollectTodayReward();
        // A null result or any other reward class only refreshes the labels; alien rewards also
        // need a non-null list before they are shown.
        if (dailyReward != null && dailyReward.objClass == SDDailyReward.Class.HC) {
            CurrencyDisplay.ShowFlyingCurrency(Player.Currency.HC, dailyReward.count, imgIcon.transform.position);
        }
        else if (dailyReward != null && dailyReward.objClass == SDDailyReward.Class.ALIEN && dailyReward.rewardAliens != null) {
            LootManager.parameter = new LootManager.Parameter(0, 0, dailyReward.rewardAliens);
            lootManager.ShowNextLoot();
        }
        btnGetReward.interactable = Escape.Game.dailyRewardSys.CanGetReward();
        textDay.text = string.Format(L10N.T("TEXT_FORMAT_N_DAYS"), Escape.Game.dailyRewardSys.daysContinuous + 1);
        textReward.text = Escape.Game.dailyRewardSys.NextDailyReward.Desc;
    }
}
