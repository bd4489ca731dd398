/*
 * Return-to-Earth dialog. OnStart fills the texts with the current and next prestige humans and
 * multipliers, taken from the game state. The return button opens a connecting dialog whose retry
 * reruns TryPrestige. TryPrestige schedules ConnectServer three seconds later. ConnectServer
 * blocks overlapping requests with _connectingServer; on success it applies the server's human
 * count and closes, and on failure it tells the connecting dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgReturnEarth : Dialog {

    #region UI
    public Parameter testParameter;
    public Text textHavePrestigeHuman;

    public Text textCurPrestigeHuman;
    public Text textNextPrestigeHuman;

    public Text textHaveMultiplier;
    public Text textCurMultiplier;
    public Text textNextMultiplier;

    public Text textTargetPlanet;
    //提示什么时候能返回到地球
    [Tooltip("到达第n个星球可返回地球")]public Text textPrestigeCondition;

    public GameObject prefabConnectEarth;
    #endregion
    private DlgConnectEarth _dlgConnectEarth;

    #region state
    /// <summary>
    /// Set while a prestige request is in flight, so repeated retries or taps cannot send a second
    /// one.
    /// </summary>
    public bool _connectingServer;
    #endregion

    public bool canReturnEarth = true;

    /// <summary>
    /// Static, so it can be assigned before the dialog starts; OnStart falls back to testParameter
    /// while it is still null.
    /// </summary>
    public static Parameter parameter;

    public override void OnStart()
    {
        base.OnStart();
        if (parameter == null)
        {
            parameter = testParameter;
        }

        // 人类
        // Current
        string fmt1 = "{0} <color=#fbb747ff>+{1}</color>";
        string fmt2 = "{0}%";
        string fmt3 = "<color=#fbb747ff>+{0}%</color>";
        // When returning is not allowed, the bonus figures use a second color instead of the
        // highlight color.
        if (!canReturnEarth)
        {
            fmt1 = "{0} <color=#5e7ea0ff>+{1}</color>";
            fmt3 = "<color=#5e7ea0ff>+{0}%</color>";
        }

        textHavePrestigeHuman.text = Util.FormatAmount(Escape.Game.statistic.PrestigeHuman);

        textCurPrestigeHuman.text = string.Format(fmt1,
            string.Empty,
            Util.FormatAmount(parameter.prestigeHuman));

        // Endless targets show "--". A target beyond the furthest planet reached shows its base
        // humans plus "+?". Otherwise the text shows the planet's prestige humans.
        if (Escape.Game.ship.currentTarget.IsEndless)
        {
            textNextPrestigeHuman.text = "--";
        }
        else if (Escape.Game.ship.currentTarget.id > Escape.Game.statistic.maxHistoryPlanetId)
        {
            textNextPrestigeHuman.text = string.Format("+{0}+?", Util.FormatAmount(Escape.Game.ship.currentTarget.baseHuman));
        }
        else
        {
            textNextPrestigeHuman.text = string.Format("+{0}", Util.FormatAmount(Escape.Game.ship.currentTarget.PrestigeHuman));
        }

        // 倍率

        double currentMult = Escape.Game.statistic.MultiplierReturnEarth < 1 ? 0 : Escape.Game.statistic.MultiplierReturnEarth -1;
        // The owned bonus is the multiplier minus one, floored at zero: 1.25 gives 0.25, passed on
        // as 25, while 0.8 gives 0.
        textHaveMultiplier.text = string.Format(fmt2, Util.FormatAmount(currentMult *100));

        // The gain is the award minus the current multiplier, in percent: an award of 1.5 against
        // 1.25 passes 25.
        textCurMultiplier.text = string.Format(fmt3,
            Util.FormatAmount((parameter.award - Escape.Game.statistic.MultiplierReturnEarth)*100));

        if (Escape.Game.ship.currentTarget.IsEndless)
        {
            textNextMultiplier.text = "--";
        }
        else
        {
            double mult = Escape.Game.ship.MultiplierByPlanetId(Escape.Game.ship.currentTarget.id);
            textNextMultiplier.text = string.Format(fmt3,
                Util.FormatAmount((mult - Escape.Game.statistic.MultiplierReturnEarth) * 100));
        }

        if (Escape.Game.ship.lastCanLiveTarget != null)
        {
            textTargetPlanet.text = string.Format(L10N.T("PRESTIGE_TARGET_NOT_ARRIVED_DESC"), Escape.Game.planetDataManager.FirstCanLivePlanet().Name);
        }

        if (textPrestigeCondition != null)
        {
            // Takes the larger of the constant and the furthest planet reached: a history of 8
            // against a constant of 5 shows 8.
            int planetCanPrestige = Global.PRESTIGE_PLANET < Escape.Game.statistic.maxHistoryPlanetId ? (int)Escape.Game.statistic.maxHistoryPlanetId : Global.PRESTIGE_PLANET;
            textPrestigeCondition.text = string.Format(L10N.T("PRESTIGE_TOO_EARLY"), planetCanPrestige);
        }
    }
   
    public void OnBtnReturnEarth()
    {
        _dlgConnectEarth = UI.ShowDialog(prefabConnectEarth) as DlgConnectEarth;
        _dlgConnectEarth.actionRetry = () => {
            TryPrestige();
        };
        _dlgConnectEarth.actionCancel = () => {
        };

        TryPrestige();
    }

    public void TryPrestige()
    {
        // Invoke looks up ConnectServer by its name string, so the name must match; each retry
        // waits another three seconds.
        Invoke("ConnectServer", 3);
    }

    private void ConnectServer()
    {
        if (_connectingServer)
        {
            return;
        }
        _connectingServer = true;
        // 从服务器端获取相应的人类数量
        API.Prestige((success, human) =>
        {
            // Cleared before branching, so a failed attempt can be retried through the connecting
            // dialog.
            _connectingServer = false;
            if (success)
            {
                Escape.Game.ReturnEarth(human);
                Close();
            }
            else
            {
                _dlgConnectEarth.ConnectFailed();
            }
        });
    }

    public void DebugSimulateConnectServer()
    {
        // 客户端模拟服务器端给应答
        // 服务器传来的值
        double fromServer = Escape.Game.statistic.PrestigeHuman + Escape.Game.ship.AmountOfPrestigeHuman();
        // 应用
        Escape.Game.ReturnEarth(fromServer);
        // 关闭界面
        Close();
    }

    /// <summary>
    /// Serializable, so Unity can store testParameter's values on the dialog.
    /// </summary>
    [System.Serializable]
	public class Parameter
	{
        public double prestigeHuman;
        public double award;

        public Parameter()
        {
        }

        public Parameter(double human,double award)
        {
            this.prestigeHuman = human;
            this.award = award;
        }

	}
}
