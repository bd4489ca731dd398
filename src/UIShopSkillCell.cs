/*
 * Shop row for one skill bought with HC. BindData sets the skill and icon. Update then redraws
 * every 0.2 seconds, showing the cost when the skill is ready and the remaining duration or
 * cooldown otherwise. BindData must come before the first Update.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;
using Game = Escape.Game;

public class UIShopSkillCell : UnityEngine.MonoBehaviour {

	private GOSkill goSkill;

	public Image imgIcon;

	public Text textName;

	public Text textDesc;

	public Button btnBuy;

	//更新时间间隔
	float timeSinceLastCalled;
	float delay = 0.2f;

	public Text textCost;

	public Text textCD;

	public GameObject goCost;

	public GameObject prefabHCNotEnough;

	#region MonoController

	void Start () {
	
	}

	void Update () {
		timeSinceLastCalled += Time.deltaTime;
		if(timeSinceLastCalled > delay){
			RefreshUI ();
			timeSinceLastCalled = 0;
		}
	}
	#endregion

	#region Protected function internal use
	private void RefreshUI(){
		this.textName.text = goSkill.Name;
		this.textDesc.text = goSkill.Desc;

		this.goCost.SetActive (goSkill.state == GOSkill.State.Ready);
		// Only one of cost and countdown is visible at a time: cost shows only in Ready.
		this.textCD.gameObject.SetActive (!goCost.activeSelf);
		switch (goSkill.state) {
		case GOSkill.State.Casting:
		case GOSkill.State.Pausing:
			this.btnBuy.interactable = false;
			double duration = goSkill.RemaindDuration ();

			this.textCD.text = Util.FormatTime (duration);
			break;

		case GOSkill.State.Cooling:
			this.btnBuy.interactable = false;
			double cd = goSkill.RemaindCD ();
			this.textCD.text = Util.FormatTime (cd);
			break;
		case GOSkill.State.Ready:
			// A zero or negative cost leaves the button disabled.
			this.btnBuy.interactable = goSkill.Cost () > 0;
			this.textCost.text = Util.FormatMoney(goSkill.Cost ());
			break;
		}

	}
	#endregion


	#region Public
	public void BindData(GOSkill skill){
		this.goSkill = skill;
		this.imgIcon.sprite = SpriteHelper.SpriteForShopSkill (goSkill.sdSkill.image);
		this.RefreshUI ();
	}
	#endregion

	#region UI CallBack function
	public void OnBtnBuy(){
		// Time-shift skills can start only while the ship is going straight.
		if (Game.ship.status != Ship.State.Straight && goSkill.sdSkill.key.Contains ("TIMESHIFT")) {
			return;
		}

		// Cost deducts HC only when the player can afford it and reports success; the skill starts
		// only then.
		if (Game.player.Cost (Player.Currency.HC, goSkill.Cost (), LogSource.SKL, goSkill.mdSkill.id)) {
			goSkill.BeginSkill ();
		} else {
			// Shortfall example: a cost of 150 with 100 HC gives 50, and the dialog offers the
			// nearest shop item for that amount.
			double deltaHC = goSkill.Cost () - Game.player.HC;
			DlgNotEnoughDM dlgNotEnoughDM = (DlgNotEnoughDM)UI.ShowDialog (prefabHCNotEnough);
			dlgNotEnoughDM.BindData (Game.shopDataManager.GetShopNearlyItemByHC (deltaHC));
		}
	}
	#endregion
}
