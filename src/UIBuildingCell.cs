/*
 * Renders one building row with its icon, texts, production rate, cost and an unlock or upgrade
 * button. BindData must run before OnStart, because OnStart and Update read the bound building.
 * Update refreshes the button state, cost and level text every frame and keeps the list prompt and
 * the first-building tutorial arrow in step. The static texts are rebuilt on bind, after an
 * upgrade, on a language change, and on new-alien or research-upgrade notifications.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class UIBuildingCell : BrideRia.MonoBehaviour {
    private MDBuilding mdBuilding;
    public Image imgIcon;
    public Text textName;
    public Text textLevel;
    public Text textDesc;
    public Text textProduce;

    public Button btnUnlock;
    public Button btnUpgrade;
    public Text textCost;
    public Text textCountLevel;
    public Transform transButton;

    public override void OnAwake() {
        base.OnAwake();

        // Every subscription made here is removed in OnDestroy, so a destroyed cell is never
        // called back.
        L10N.Instance.ActionOnLanguageChanged += OnLanguageChanged;
        NotificationCenter.AddEventListener(AlienSystem.Notify_FindNewAlien, this, OnNotifyBuildingModifyChanged);
        NotificationCenter.AddEventListener(MDResearch.Notify_ResearchUpgrade, this, OnNotifyBuildingModifyChanged);
    }

    void OnDestroy() {
        L10N.Instance.ActionOnLanguageChanged -= OnLanguageChanged;
        NotificationCenter.RemoveEventListener(AlienSystem.Notify_FindNewAlien, this);
        NotificationCenter.RemoveEventListener(MDResearch.Notify_ResearchUpgrade, this);
    }

    public override void OnStart() {
        base.OnStart();
        UpdateButtonActive();
    }
            
    void UpdateButtonActive() {
        // For whole-number levels exactly one button shows: unlock at level 0, upgrade from level
        // 1 on.
        btnUnlock.gameObject.SetActive(mdBuilding.level < 1);
        btnUpgrade.gameObject.SetActive(mdBuilding.level > 0);
    }

    public void Update() {
        // Both buttons take their interactable state from the same CanUpgrade test.
        btnUnlock.interactable = mdBuilding.CanUpgrade();
        btnUpgrade.interactable = mdBuilding.CanUpgrade();
        textCost.text = Util.FormatMoney(mdBuilding.Cost);
        // A level at or below 0 shows the localized unlock label; otherwise a CountLevel of 3, for
        // example, shows "Lv x3".
        string strLevel = mdBuilding.level <= 0 ? L10N.T("TEXT_BUILDING_BUTTON_UNLOCK") : "Lv x" + mdBuilding.CountLevel();
        textCountLevel.text = strLevel;
        UpdatePrompt();
        UpdateTutorial();
    }

    void UpdatePrompt() {
        // The prompt on this cell is added or removed every frame to follow CanUnlock.
        if (mdBuilding.CanUnlock() == true) {
            Escape.Game.promptManager.AddNewOnCell(transform);
        }
        else {
            Escape.Game.promptManager.RemovePrompt(transform);
        }
    }

    void UpdateTutorial() {
        // The arrow shows only for building id 1 when the first-building step is triggered, the
        // tutorial dialog is not already on that step, and the building can be unlocked or
        // upgraded; in every other case it is removed.
        if (Escape.Game.tutCreater.TriggerTutStep(TutStep.TUT_FIRST_BUILDING) 
            && DlgTutorial.Step != TutStep.TUT_FIRST_BUILDING
            && mdBuilding.id == 1
            && (mdBuilding.CanUnlock() || mdBuilding.CanUpgrade())) {
            Escape.Game.tutCreater.AddArrow(transButton, TutArrowDirection.Right);
        }
        else {
            Escape.Game.tutCreater.RemoveArrow(transButton);
        }
    }
    
    public void RefreshUI() {
        textLevel.enabled = mdBuilding.level > 0;
        imgIcon.sprite = mdBuilding.Model.SprIcon;
        OnLanguageChanged();
        textProduce.text = "+" + string.Format("{0}/s", Util.FormatMoney(mdBuilding.Produce));
        textCost.text = Util.FormatMoney(mdBuilding.Cost);
        string strLevel = mdBuilding.level <= 0 ? "Unlock" : "Lv x" + mdBuilding.CountLevel();
        textCountLevel.text = strLevel;
        UpdateButtonActive();
    }

    public void BindData(MDBuilding building) {
        mdBuilding = building;
        RefreshUI();
    }

    public void OnBtnUpgrade() {
        // The UI, log and tutorial update only when Upgrade reports success; a successful upgrade
        // of any building completes the first-building step.
        if (mdBuilding.Upgrade() == true) {
            RefreshUI();

            // Log
            OperateLogManager.Instance.LogBuildingUpgrade(mdBuilding.id, mdBuilding.level);
            Escape.Game.tutCreater.CompleteTutStep(TutStep.TUT_FIRST_BUILDING);
        }
    }

    /// <summary>
    /// Also called from RefreshUI, so name, level and description share one code path for binding
    /// and language changes.
    /// </summary>
    public void OnLanguageChanged() {
        textName.text = mdBuilding.Name;
        textLevel.text = "Lv." + mdBuilding.level.ToString();
        textDesc.text = mdBuilding.Desc;
    }

    public void OnNotifyBuildingModifyChanged(object obj) {
        RefreshUI();
    }
}
