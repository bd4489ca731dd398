/*
 * Builds one hidden cell per ship engine and reveals cells step by step: every engine up to the
 * last one with a level above zero, plus the next one. Each frame CheckActiveCell scans engines
 * beyond the highest upgraded index and reveals newly reachable cells. When the engines' skill
 * boost changes, only visible cells are refreshed.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEngineList : BrideRia.MonoBehaviour {
	public GameObject cellPrefab;
	public RectTransform transContent;

	/// <summary>
	/// -1 means no engine is upgraded yet, so only the first cell is shown.
	/// </summary>
	private int _activeIndex = -1;

	List<UIEngineCell> allCells = new List<UIEngineCell> ();

	public override void OnAwake ()
	{
		base.OnAwake ();
		NotificationCenter.AddEventListener (Ship.Notify_EnginesSkillBoostChanged,this,OnNotifyEnginesSkillBoostChanged);
	}

	void OnDestroy ()
	{
		NotificationCenter.RemoveEventListener (Ship.Notify_EnginesSkillBoostChanged,this);
	}

	public override void OnStart ()
	{
		base.OnStart ();
		InitList ();
	}

	public void Update ()
	{
		CheckActiveCell ();
	}

	void InitList ()
	{
		var datas = Escape.Game.ship.engines;
		for (int i = 0; i < datas.Count; i++) {
			var e = datas [i];
			AddCellByEngine (e);
			if (e.level > 0) {
				_activeIndex = i;
			}
		}

		// For example, levels 3, 1, 0, 0, 0 give an index of 1, so cells 0 to 2 are shown.
		for (int i = 0; i <= _activeIndex + 1 && i < allCells.Count; i++) {
			var cell = allCells [i];
			cell.gameObject.SetActive (true);
		}
	}

	void AddCellByEngine (MDEngine engine)
	{
		var go = Instantiate (cellPrefab);
		var cell = go.GetComponent<UIEngineCell> ();
		cell.BindData (engine);
		go.transform.SetParent (transContent);
		var trans = go.GetComponent<RectTransform> ();
		trans.localScale = Vector3.one;
		go.SetActive (false);

		allCells.Add (cell);
	}

	public void CheckActiveCell ()
	{
		// Once the index reaches the last cell, nothing is left to reveal.
		if (_activeIndex >= allCells.Count - 1) {
			return;
		}
		var datas = Escape.Game.ship.engines;
		int last = _activeIndex;
		for (int i = _activeIndex + 1; i < datas.Count; i++) {
			var e = datas [i];
			if (e.level > 0) {
				last = i;
			}
		}

		if (last == _activeIndex) {
			return;
		}
		// Cells up to the old index plus one are already visible, so the reveal starts at plus
		// two. For example, an index rising from 1 to 3 shows cells 3 and 4.
		for (int i = _activeIndex + 2; i <= last + 1 && i < allCells.Count; i++) {
			var cell = allCells [i];
			cell.gameObject.SetActive (true);
		}
		_activeIndex = last;
	}

	public void OnNotifyEnginesSkillBoostChanged (object obj)
	{
		foreach (var item in allCells) {
			if (!item.gameObject.activeSelf) {
				continue;
			}
			item.RefreshUI ();
		}
	}
}
