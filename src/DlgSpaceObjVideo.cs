/*
 * Offers a reward for watching a video ad. OnStart rolls once between a fixed HC amount and SC
 * worth a set stretch of ship earnings, then shows the matching icon and amount. Watching plays
 * the ad, grants the reward through an add-currency alert on success, and logs the outcome;
 * cancelling logs a refusal.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgSpaceObjVideo : Dialog
{
    private Player.Currency _currency = Player.Currency.SC;
    private double _rewardAmount;

    private ResourceType _logResourceType;

    public Image imgIcon;
    public Text textAmount;
    public Sprite sprSC;
    public Sprite sprHC;

    public GameObject prefabAlertAddCurrency;

    public override void OnStart()
    {
        base.OnStart();
        var rand = new MTRandom();
        // With a probability of 0.1, rolls up to 0.1 give HC and higher rolls give SC.
        if (rand.Range(0.0f, 1.0f) <= Global.VIDEO_REWARD_HC_PROB)
        {
            _currency = Player.Currency.HC;
            _rewardAmount = Global.VIDEO_REWARD_HC_COUNT;
            _logResourceType = ResourceType.HC;
        }
        else
        {
            _currency = Player.Currency.SC;
            // The SC reward equals what the ship earns over VIDEO_REWARD_SC_TIME, computed without
            // skill bonuses.
            _rewardAmount = Escape.Game.ship.CalcMoneyWithoutSkill(Global.VIDEO_REWARD_SC_TIME);
            _logResourceType = ResourceType.SC;
        }

        imgIcon.sprite = _currency == Player.Currency.SC ? sprSC : sprHC;
        textAmount.text = string.Format("+{0}", Util.FormatMoney(_rewardAmount));
    }

    public void OnBtnWatch()
    {
        var indicator = UI.ShowIndicator();

        Game.audioManager.PauseMusic();
        Game.adManager.ShowVideo((bool success) =>
        {
            Game.audioManager.UnPauseMusic();
            // Destroyed Unity objects test false, so an indicator already removed is skipped.
            if (indicator) { indicator.Close(); }

            var logValue = _rewardAmount;
            if (success)
            {
                AlertAddCurrency.SetParameter(_currency, _rewardAmount, LogSource.AD);
                UI.ShowDialog(prefabAlertAddCurrency);

                Escape.Game.statistic.TapVideoShip();
            }
            else
            {
                // A failed ad is still logged as watched, but with an amount of 0.
                logValue = 0;
            }

            OperateLogManager.Instance.LogWatchAD(_logResourceType, true, logValue);
        });

        // The dialog closes as soon as the ad is requested; the callback only uses the fields
        // stored in OnStart.
        Close();
    }

    public void OnBtnCancel()
    {
        OperateLogManager.Instance.LogWatchAD(_logResourceType, false, 0);
        Close();
    }
}
