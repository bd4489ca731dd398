/*
 * At start, creates one cell per research and hides the cells whose research is not yet active.
 * Cells are revealed when their building unlocks.
 */
using UnityEngine;
using System.Collections.Generic;
using BrideRia;
using Game = Escape.Game;

public class UIResearchList : BrideRia.MonoBehaviour {

	public GameObject prefabCell;

	public RectTransform transContent;

	List<UIResearchCell> allCells = new List<UIResearchCell> ();

	#region MonoController
	//--------------Controller ---------------------

	public override void OnAwake(){
		base.OnAwake ();
		NotificationCenter.AddEventListener (MDBuilding.Notify_BuildingUnlock, this, OnNotifyBuildingUnlock);
	}

	void OnDestroy(){
		NotificationCenter.RemoveEventListener (MDBuilding.Notify_BuildingUnlock, this);
	}

	public override void OnStart(){
		base.OnStart ();
		this.InitList ();
	}

	#endregion

	#region Protected function internal use
	private void InitList(){
		foreach (var research in Game.researchSys.researches) {
			this.AddCellByResearch (research);
		}
	}

	private void AddCellByResearch(MDResearch research){
		var cellObj = Instantiate (prefabCell);
		var cellSelf = cellObj.GetComponent<UIResearchCell> ();
		cellSelf.BindData (research);
		// Sibling order follows the order of the research list; scale is reset after reparenting.
		cellObj.transform.SetParent (transContent);
		var trans = cellObj.GetComponent<RectTransform> ();
		trans.localScale = Vector3.one;
		// Hidden cells stay in allCells so a later unlock can find them.
		cellObj.SetActive (research.IsActive);
		allCells.Add (cellSelf);
	}
	#endregion

	#region NotifyFunction
	public void OnNotifyBuildingUnlock(object obj){
		MDBuilding building = obj as MDBuilding;
		// Shows every cell whose building matches. Cells of other buildings are left as they are,
		// and no cell is hidden here.
		List<UIResearchCell> cells = allCells.FindAll (c => c.BuildingID == building.id);
		foreach (var cell in cells) {
			cell.gameObject.SetActive (true);
		}
	}
	#endregion

}
