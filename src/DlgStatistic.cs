/*
 * Lists the player's lifetime statistics from the game's statistic object and never writes to it.
 * Every text is rewritten in OnStart and again each frame, so values stay live while the dialog is
 * open.
 */
using System;
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

public class DlgStatistic : Dialog
{
    public Text textFirstGame;
    public Text textLoginDays;
    public Text textMaxSpeed;
    public Text textMaxDistance;
    public Text textCollectCoins;
    public Text textMaxCoins;
    public Text textCollectFallingStone;
    public Text textTapTimes;
    public Text textWatchVideos;
    public Text textBlackHole;
    public Text textAllEngineLevels;
    public Text textReturnEarth;
    public Text textColonizer;
    public Text textRateReturnEarth;

    public override void OnStart()
    {
        base.OnStart();
        RefreshText();
    }

    public void Update()
    {
        RefreshText();
    }

    private void RefreshText()
    {
        // dateFirstGame holds a DateTime packed as a binary long; it is shown as a UTC short date
        // followed by the days played in brackets.
        textFirstGame.text = DateTime.FromBinary(Escape.Game.statistic.dateFirstGame).ToUniversalTime().ToShortDateString()
                + "(" + Escape.Game.statistic.DaysHavePlay + ")";
        textLoginDays.text = Escape.Game.statistic.DaysContinuous.ToString();
        // Speed, distance and coin values go through the shared formatters, while the counters
        // below are plain integers.
        textMaxSpeed.text = Util.FormatSpeed(Escape.Game.statistic.maxSpeed);
        textMaxDistance.text = Util.FormatDistance(Escape.Game.statistic.maxDistance);
        textCollectCoins.text = Util.FormatMoney(Escape.Game.statistic.countCoin);
        textMaxCoins.text = Util.FormatMoney(Escape.Game.statistic.maxCoin);
        textCollectFallingStone.text = Escape.Game.statistic.countTapFallingStone.ToString();
        textTapTimes.text = Escape.Game.statistic.countTapScreen.ToString();
        textWatchVideos.text = Escape.Game.statistic.countTapVideoShip.ToString();
        textBlackHole.text = Escape.Game.statistic.countTapBlackHole.ToString();
        textAllEngineLevels.text = Escape.Game.statistic.CurAllEngineLevels.ToString();

        textReturnEarth.text = Escape.Game.statistic.countReturnEarth.ToString();
        textColonizer.text = Util.FormatAmount(Escape.Game.statistic.PrestigeHuman);
        // The multiplier is shown as a raw double, unlike the formatted values above.
        textRateReturnEarth.text = Escape.Game.statistic.MultiplierReturnEarth.ToString();
   }
}
