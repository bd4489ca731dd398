/*
 * Row for one research item. BindData stores the model and fills in the icon, texts, level and
 * buttons. Every frame it re-evaluates button interactivity, cost, prompt and tutorial arrow from
 * the model. Language changes and research-upgrade notifications trigger a full refresh. Listeners
 * added in OnAwake are removed in OnDestroy. BindData must run before the first Update, because
 * Update reads the model without a null check.
 */
using UnityEngine;
using SmartLocalization;
using BrideRia;
using UnityEngine.UI;
using Game = Escape.Game;

public class UIResearchCell : BrideRia.MonoBehaviour {

	private MDResearch mdResearch;

	public Image imgIcon;

	public Text textName;

	public Text textDesc;

	public Text textLevel;

	//教程显示用Transform
	public Transform transButton;

	public Button btnUnlock;

	public Button btnUpgrade;

	public Text textCost;

	public Text textCountLevel;

	public int ResearchID{
		get{ return mdResearch.id; }
	}

	public int BuildingID{
		get{return mdResearch.Model.buildingID;}
	}

	#region MonoContrller
	//--------------Controller ---------------------

	public override void OnAwake(){
		base.OnAwake ();
		L10N.Instance.ActionOnLanguageChanged += OnLanguageChanged;
		NotificationCenter.AddEventListener (MDResearch.Notify_ResearchUpgrade, this, this.OnNotifyResearchModifierChanged);
	}

	void OnDestroy(){
		L10N.Instance.ActionOnLanguageChanged -= OnLanguageChanged;
		NotificationCenter.RemoveEventListener (MDResearch.Notify_ResearchUpgrade, this);
	}

	public override void OnStart(){
		base.OnStart ();
		UpdateButtonActive ();
	}

	void OnEnable(){
		// OnEnable can fire before BindData, for example while an active prefab is being
		// instantiated, so the refresh waits until a model is bound.
		if (mdResearch != null) {
			this.RefreshUI ();
		}
	}

	void UpdateButtonActive(){
		btnUnlock.gameObject.SetActive (mdResearch.level < -1);
		btnUpgrade.gameObject.SetActive (mdResearch.level > -1);
	}

	public void Update(){
		btnUnlock.interactable = mdResearch.CanUpgrade ();
		btnUpgrade.interactable = mdResearch.CanUpgrade ();
		textCost.text = Util.FormatMoney(mdResearch.Cost);
		this.textCountLevel.text = "Lv x" + this.mdResearch.CountLevel ().ToString();
		UpdatePrompt ();
		UpdateTutorial ();
	}

	private void UpdatePrompt(){
		if (mdResearch.CanUnlock ()) {
			Game.promptManager.AddNewOnCell (this.transform);
		} else {
			Game.promptManager.RemovePrompt (this.transform);
		}
	}

	private void UpdateTutorial(){
		// The arrow shows only on the first research in the system's list, and only while this
		// tutorial step is pending, the tutorial dialog is not already on it, and the player can
		// afford the cost in Science.
		if (Game.tutCreater.TriggerTutStep (TutStep.TUT_FIRST_RESEARCH) &&
			DlgTutorial.Step != TutStep.TUT_FIRST_RESEARCH &&
			mdResearch.Model.id == Game.researchSys.researches [0].Model.id &&
			Game.player.Afford (Player.Currency.Science, mdResearch.Cost)) {
			Game.tutCreater.AddArrow (this.transButton,TutArrowDirection.Right);
		} else {
			Game.tutCreater.RemoveArrow (this.transButton);
		}
	}

	#endregion

	#region Protected Function , internal use
	private void RefreshUI(){
		imgIcon.sprite = mdResearch.Model.SprIcon;
		this.OnLanguageChanged ();
		// Shows the current and maximum level, e.g. Lv 3/10.
		textLevel.text = string.Format ("Lv {0}/{1}", mdResearch.level, mdResearch.MaxLevel);
		textCost.text = Util.FormatMoney (mdResearch.Cost);
		UpdateButtonActive ();
	}

	#endregion

	public void BindData(MDResearch research){
		mdResearch = research;
		this.RefreshUI ();
	}

	public void OnBtnUpgrade(){
		// Refresh, logging and tutorial completion happen only when the upgrade succeeds.
		if (mdResearch.Upgrade ()) {
			this.RefreshUI ();
			OperateLogManager.Instance.LogResearchUpgrade (mdResearch.id, mdResearch.level);
			Game.tutCreater.CompleteTutStep (TutStep.TUT_FIRST_RESEARCH);
		}
	}

	public void OnLanguageChanged(){
		textName.text = mdResearch.Model.Name;
		textDesc.text = mdResearch.Desc;
	}


	#region NotifyFunction
	public void OnNotifyResearchModifierChanged(object obj){
		this.RefreshUI ();
	}
	#endregion
}
