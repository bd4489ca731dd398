/*
 * One row in the engine list. BindData binds an MDEngine, loads its icon and refreshes the row; it
 * must run before Start and the first Update, which read the engine without a null check. While
 * enabled, the cell fully refreshes on language changes and alien or research notifications, and
 * plays a boost animation on engine boost notifications; it drops all of these on disable. Each
 * frame it recomputes button state, cost and level text, then updates its prompt and tutorial
 * arrow.
 */
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

public class UIEngineCell : BrideRia.MonoBehaviour
{
    MDEngine mdEngine;

    public GameObject prefabEngineInfo;

    public Image imgIcon;
	public Image imgBoostProgress;
    public Text textName;
    public Text textLevel;
    public Text textSpeed;
    public Text textSC;
    public Transform transButton;
    public Button btnUnlock;
    public Button btnUpgrade;
    public Text textCost;
    public Text textCountLevel;

    public UIEngineBoost engineBoost;

    public override void OnStart()
    {
        base.OnStart();
        UpdateButtonActive();
    }

    void OnEnable()
    {
        L10N.Instance.ActionOnLanguageChanged += OnLanguageChanged;
        // Runs at once so a re-enabled cell shows current names; it returns early while no engine
        // is bound.
        OnLanguageChanged();

        NotificationCenter.AddEventListener(AlienSystem.Notify_FindNewAlien, this, OnNotifyEngineModifyChanged);
        NotificationCenter.AddEventListener(MDResearch.Notify_ResearchUpgrade, this, OnNotifyEngineModifyChanged);

        NotificationCenter.AddEventListener(MDEngine.Notify_EngineUpgradeBoost, this, OnNotifyEngineGetBoost);

        // OnEnable can run before BindData, so the refresh waits for a bound engine.
        if (mdEngine != null)
        {
            RefreshUI();
        }
    }

    void OnDisable()
    {
        L10N.Instance.ActionOnLanguageChanged -= OnLanguageChanged;

        NotificationCenter.RemoveEventListener(AlienSystem.Notify_FindNewAlien, this);
        NotificationCenter.RemoveEventListener(MDResearch.Notify_ResearchUpgrade, this);

        NotificationCenter.RemoveEventListener(MDEngine.Notify_EngineUpgradeBoost, this);
    }

    void UpdateButtonActive()
    {
        // Level 0 shows the unlock button and any level from 1 shows the upgrade button, so
        // exactly one is visible.
        btnUnlock.gameObject.SetActive(mdEngine.level < 1);
        btnUpgrade.gameObject.SetActive(mdEngine.level > 0);
    }

    public void Update()
    {
        // Both buttons use CanUpgrade, so unlocking follows the same check as upgrading.
        btnUnlock.interactable = mdEngine.CanUpgrade();
        btnUpgrade.interactable = mdEngine.CanUpgrade();

        textCost.text = Util.FormatMoney(mdEngine.Cost);
        // This runs every frame, so the localized unlock label here replaces the text RefreshUI
        // writes.
        string strLevel = mdEngine.level <= 0 ? L10N.T("TEXT_ENGINE_BUTTON_UNLOCK") : "Lv x" + mdEngine.CountLevel();
        textCountLevel.text = strLevel;

        UpdatePrompt();
        UpdateTutorial();
    }

    void UpdatePrompt()
    {
        if (mdEngine.CanUnlock())
        {
            // The prompt is added while the engine can be unlocked and removed otherwise,
            // re-checked every frame.
            Escape.Game.promptManager.AddNewOnCell(transform);
        }
        else
        {
            Escape.Game.promptManager.RemovePrompt(transform);
        }
    }

    void UpdateTutorial()
    {
        // The arrow needs the first-engine tutorial step triggered while the tutorial dialog is
        // not on that step; otherwise any arrow on this cell is removed.
        if (Escape.Game.tutCreater.TriggerTutStep(TutStep.TUT_FIRST_ENGINE) && DlgTutorial.Step != TutStep.TUT_FIRST_ENGINE)
        {
            // Only the cell for engine 1 points the arrow, and only while that engine can unlock
            // or upgrade.
            if (mdEngine.id == 1 && (mdEngine.CanUnlock() || mdEngine.CanUpgrade()))
            {
                Escape.Game.tutCreater.AddArrow(transButton, TutArrowDirection.Right);
            }
            else
            {
                Escape.Game.tutCreater.RemoveArrow(transButton);
            }
        }
        else
        {
            Escape.Game.tutCreater.RemoveArrow(transButton);
        }
    }

    public void RefreshUI()
    {
        textLevel.enabled = mdEngine.level > 0;
        OnLanguageChanged();
        textSpeed.text = string.Format("+{0}", Util.FormatSpeed(mdEngine.Speed));
        textSC.text = string.Format("+{0}/s", Util.FormatMoney(Escape.Game.ship.CalcMoneyByDistance(mdEngine.Speed)));
        textCost.text = Util.FormatMoney(mdEngine.Cost);
        string strLevel = mdEngine.level <= 0 ? "Unlock" : "Lv x" + mdEngine.CountLevel();
        textCountLevel.text = strLevel;

		// Shows progress toward this engine's next boost; Unity clamps fillAmount to 0..1.
		imgBoostProgress.fillAmount = mdEngine.CurBoostProgress();

        UpdateButtonActive();
   }

    public void BindData(MDEngine engine)
    {
        mdEngine = engine;

        string strPath = string.Format("Sprites/Engine/engine_icon_{0}", mdEngine.id);
        // The path uses the engine id, so id 3 loads "Sprites/Engine/engine_icon_3"; the resource
        // must be a prefab with a SpriteRenderer.
        imgIcon.sprite = Resources.Load<GameObject>(strPath).GetComponent<SpriteRenderer>().sprite;

        RefreshUI();
    }

    public void OnBtnInfo()
    {
        var dlg = UI.ShowDialog(prefabEngineInfo);
        UIEngineInfo engInfo = dlg.gameObject.GetComponent<UIEngineInfo>();
        engInfo.BindData(mdEngine);
    }

    public void OnBtnUpgrade()
    {
        // When Upgrade returns false, nothing is refreshed or logged and the tutorial step stays
        // open.
        if (mdEngine.Upgrade())
        {
            RefreshUI();
            OperateLogManager.Instance.LogEngineUpgrade(this.mdEngine.id, this.mdEngine.level);
            // Any engine's successful upgrade completes the first-engine step.
            Escape.Game.tutCreater.CompleteTutStep(TutStep.TUT_FIRST_ENGINE);
        }
    }

    public void OnLanguageChanged()
    {
        if (mdEngine == null) return;
        textName.text = mdEngine.Name;
        textLevel.text = "Lv." + mdEngine.level;
    }

    public void OnNotifyEngineModifyChanged(object obj)
    {
        RefreshUI();
    }

    public void OnNotifyEngineGetBoost(object obj)
    {
        MDEngine.Boost boost = (MDEngine.Boost)obj;
        // The matching engine plays its own boost; other cells play the all-engine boost only when
        // the event carries one, and otherwise nothing.
        if(mdEngine.id == boost.EngineID)
        {
            engineBoost.PlayAniBoost(boost.CurEngineBoost);
        }
        else if(boost.HaveAllBoost)
        {
            engineBoost.PlayAniBoost(boost.AllBoost);
        }
    }
}
