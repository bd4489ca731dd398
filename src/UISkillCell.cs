/*
 * A row for one skill: BindData must run first, setting the skill and its data and filling icon,
 * texts, cost and whether unlock or upgrade shows. Every frame it rereads unlock and upgrade
 * availability, cost, level text, the new-content prompt and the tutorial arrow. Upgrading through
 * the button refreshes the row and posts Notify_SkillLevelChanged with the skill data, which skill
 * buttons use to update their level labels. Language changes, newly found aliens and research
 * upgrades also cause a full refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;
using Escape;
using Game = Escape.Game;

public class UISkillCell : BrideRia.MonoBehaviour {

    #region Notify_Define
    /// <summary>
    /// Posted with the upgraded MDSkillBase as its object.
    /// </summary>
    public const string Notify_SkillLevelChanged = "Notify_SkillLevelChanged";
    #endregion

    private GOSkill goSkill;
    private MDSkillBase mdSkill;

    public Image imgIcon;
    public Text textName;
    public Text textDesc;
    public Text textLevel;

    public Transform transButton;
    public Button btnUnlock;
    public Button btnUpgrade;

    public Text textCost;
    public Text textCountLevel;
    public Text textUnlockDesc;

    public override void OnAwake() {
        base.OnAwake();

        // Subscribed in awake and removed in OnDestroy, so destroyed cells stop getting language
        // and notification callbacks.
        L10N.Instance.ActionOnLanguageChanged += OnLanguageChanged;
        NotificationCenter.AddEventListener(AlienSystem.Notify_FindNewAlien, this, OnNotifySkillModifyChanged);
        NotificationCenter.AddEventListener(MDResearch.Notify_ResearchUpgrade, this, OnNotifySkillModifyChanged);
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

    private void UpdateButtonActive() {
        // Level 0 means locked: Unlock shows below level 1 and Upgrade from level 1, so exactly
        // one of them is visible.
        btnUnlock.gameObject.SetActive(mdSkill.level < 1);
        btnUpgrade.gameObject.SetActive(mdSkill.level > 0);
    }
		
	public void Update() {
        // The button block shows only when the skill can be unlocked; otherwise the unlock
        // description text takes its place.
        transButton.gameObject.SetActive(goSkill.CanUnlock());
        textUnlockDesc.gameObject.SetActive(!goSkill.CanUnlock());

        // Both buttons share the CanUpgrade check; only one is visible at a time.
        btnUnlock.interactable = goSkill.CanUpgrade();
        btnUpgrade.interactable = goSkill.CanUpgrade();
        textCost.text = Util.FormatMoney(mdSkill.Cost);
	    
        // Locked skills show the localized unlock label; unlocked ones show "Lv x" plus
        // CountLevel, for example "Lv x3".
        string levelText = mdSkill.level <= 0 ? L10N.T("TEXT_SKILL_BUTTON_UNLOCK") : "Lv x" + mdSkill.CountLevel();
		textCountLevel.text = levelText;

        UpdatePrompt();
        UpdateTutorial();
	}

    private void UpdatePrompt() {
        // The new marker needs both the skill's and its data's unlock checks to pass.
        if (goSkill.CanUnlock() && mdSkill.CanUnlock()) {
            Game.promptManager.AddNewOnCell(transform);
        } else {
            Game.promptManager.RemovePrompt(transform);
        }
    }

    private void UpdateTutorial() {
        // The arrow goes only on the tap skill's cell, while the first-upgrade step is triggered,
        // the tutorial dialog is not on that step, and the skill can be upgraded.
        if (Game.tutCreater.TriggerTutStep(TutStep.TUT_FIRST_UPGRADE) 
            && DlgTutorial.Step != TutStep.TUT_FIRST_UPGRADE
            && mdSkill.id == Game.goSkillRunner.SkillTap().mdSkill.id
            && mdSkill.CanUpgrade()) {
             Game.tutCreater.AddArrow(transButton, TutArrowDirection.Right);   
        } else {
            Game.tutCreater.RemoveArrow(transButton);
        }
    }

	private void RefreshUI() {
		textLevel.enabled = mdSkill.level>0;

		imgIcon.sprite = SpriteByName(goSkill.sdSkill.image);
	    OnLanguageChanged();
		textLevel.text = "Lv "+mdSkill.level;
		//	更新升级花费
        textCost.text = Util.FormatMoney(mdSkill.Cost);
		
        // This literal label is replaced by the localized one on the next Update.
        string levelText = mdSkill.level <= 0 ? "UNLOCK" : "Lv x" + mdSkill.CountLevel();
		textCountLevel.text = levelText;

        UpdateButtonActive();
	}
	
    private Sprite SpriteByName(string name) {
		const string PRELOAD_NAME = "Sprites/Skill/skill_icon_default";
		var path = string.Format("Sprites/Skill/skill_icon_{0}", name);

		var file = Resources.Load(path) as GameObject;
		if (file==null) {
			file = Resources.Load(PRELOAD_NAME) as GameObject;
		}
		
		return file.GetComponent<SpriteRenderer>().sprite;
	}

	/// <summary>
	/// Start and Update read goSkill and mdSkill, so this must be called before the cell's Start
	/// runs.
	/// </summary>
	public void BindData(GOSkill skill) {
		goSkill = skill;
        mdSkill = goSkill.mdSkill;
		RefreshUI();
	}

	public void OnBtnUpgrade() {
        // Upgrade reports success; on false nothing is refreshed, posted or logged.
        if (mdSkill.Upgrade()) {
			RefreshUI();
            NotificationCenter.PostEvent(Notify_SkillLevelChanged, mdSkill);
            OperateLogManager.Instance.LogSkillUpgrade(mdSkill.id, mdSkill.level);       // log

            // Upgrading the tap skill completes the first-upgrade tutorial step.
            if (mdSkill.id == Game.goSkillRunner.SkillTap().mdSkill.id) {
                Game.tutCreater.CompleteTutStep(TutStep.TUT_FIRST_UPGRADE);
            } 
		}
	}
		
	public void OnLanguageChanged() {
		textName.text = goSkill.Name;
		textDesc.text = goSkill.Desc;
        textUnlockDesc.text = goSkill.UnlockDesc;
	}

    public void OnNotifySkillModifyChanged(object obj) {
        RefreshUI();
    }
}
