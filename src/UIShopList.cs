/*
 * At start, fills the shop content in a fixed order: video, offerwall and ad-boost rows, then the
 * crazy-group skills, then the powerup pack if still needed, then the store items. Each row is
 * instantiated, bound if it has data, parented under the content and rescaled. The order of
 * creation becomes the display order.
 */
using UnityEngine;
using BrideRia;
using System.Collections.Generic;
using Game = Escape.Game;

public class UIShopList : BrideRia.MonoBehaviour {

	public GameObject skillCellPrefab;

	public GameObject videoCellPrefab;

	public GameObject shopCellPrefab;

	public GameObject offerwallCellPrefab;

	public GameObject adBoostCellPrefab;

	public RectTransform transContent;

	#region MonoController
	//--------------Controller ---------------------

	public override void OnStart(){
		base.OnStart ();
		this.InitList ();
	}

	#endregion

	#region Private Function , internal use
	private void InitList(){
		AddVideoCell ();
		AddOfferwallCell ();

		AddAdBoostCell ();

		List <GOSkill> skills = Game.goSkillRunner.GetSkillsByGroup ((int)MDSkill.SkillGroup.Crazy);

		// Sorted by ascending cost, so the cheapest skill comes first.
		skills.Sort ((a, b) => {
			return a.Cost ().CompareTo (b.Cost () );});

		foreach (var skill in skills) {
			AddCellBySkill (skill);
		}

		TryAddPowerupPackCell ();

		foreach (var item in Game.shopSys.shopListItems) {
			AddCellByShopItem (item);
		}
	}

	private void AddCellBySkill(GOSkill skill){
		var cellObj = Instantiate (skillCellPrefab);
		var cellSelf = cellObj.GetComponent<UIShopSkillCell> ();
		cellSelf.BindData (skill);
		cellObj.transform.SetParent (transContent);
		// Local scale is reset because reparenting keeps world scale.
		var trans = cellObj.GetComponent<RectTransform> ();
		trans.localScale = Vector3.one;
	}

	private void AddCellByShopItem(SDShopItem item){
		var cellObj = Instantiate (shopCellPrefab);
		var cellSelf = cellObj.GetComponent<UIShopItemCell> ();
		cellSelf.BindData (item);
		cellObj.transform.SetParent (transContent);
		var trans = cellObj.GetComponent<RectTransform> ();
		trans.localScale = Vector3.one;
	}

	private void AddVideoCell(){
		CreateCellByPrefab (this.videoCellPrefab);
	}

	private void AddOfferwallCell(){
		CreateCellByPrefab (this.offerwallCellPrefab);
	}

	private void AddAdBoostCell(){
		CreateCellByPrefab (this.adBoostCellPrefab);
	}

	/// <summary>
	/// Used for rows that need no data binding; they set themselves up when enabled.
	/// </summary>
	private void CreateCellByPrefab(GameObject prefab){
		var cellObj = Instantiate (prefab);
		cellObj.transform.SetParent (transContent);
		var trans = cellObj.GetComponent<RectTransform> ();
		trans.localScale = Vector3.one;
	}

	private void TryAddPowerupPackCell(){
		// No pack row when the gold-finger skill is already usable or the shop data has no pack
		// item.
		if (Game.goSkillRunner.SkillGoldFinger.CanUsed) {
			return;
		}

		SDShopItem item = Game.shopDataManager.PowerupPack ();
		if (item == null) {
			return;
		}

		AddCellByShopItem (item);
	}
	#endregion
}
