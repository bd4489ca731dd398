/*
 * Builds the building list and reveals rows step by step. Every row is created hidden, then rows
 * up to one past the highest built building are shown, so the player sees owned buildings plus the
 * next one to unlock. Each frame, CheckActiveCell looks for newly built buildings past that point
 * and reveals the rows that follow.
 */
using System.Collections.Generic;
using UnityEngine;
using BrideRia;

public class UIBuildingList : BrideRia.MonoBehaviour {
    public GameObject cellPrefab;
    public RectTransform transContent;
    /// <summary>
    /// Index of the highest building with a level above 0, or -1 when none is built; rows 0 through
    /// this index plus one are visible.
    /// </summary>
    private int _activeIndex = -1;
    private List<UIBuildingCell> allCells = new List<UIBuildingCell>();

    public override void OnStart() {
        base.OnStart();
        InitList();
    }

    public void Update() {
        CheckActiveCell();
    }

        
    void InitList() {
        var buildings = Escape.Game.buildingSys.buildings;
        for (int i = 0; i < buildings.Count; i++) {
            var building = buildings[i];
            AddCellByBuilding(building);
            if (building.level > 0) {
                _activeIndex = i;
            }
        }
            
        // With buildings 0 and 2 built, _activeIndex is 2 and rows 0 to 3 are shown; with none
        // built, only row 0 appears.
        for (int index = 0; index <= _activeIndex + 1 && index < allCells.Count; index++) {
            var cell = allCells[index];
            cell.gameObject.SetActive(true);
        }
    }

    void AddCellByBuilding(MDBuilding Building) {
        GameObject newCell = Instantiate(cellPrefab);
        UIBuildingCell entryCell = newCell.GetComponent<UIBuildingCell>();
        entryCell.BindData(Building);
        newCell.transform.SetParent(transContent);
        RectTransform newTrasform = newCell.GetComponent<RectTransform>();
        newTrasform.localScale = Vector3.one;
        newCell.SetActive(false);
        allCells.Add(entryCell);
    }

    public void CheckActiveCell() {
        // Once _activeIndex reaches the last row, every row is already visible.
        if (_activeIndex >= allCells.Count - 1) {
            return;
        }
        List<MDBuilding> buildings = Escape.Game.buildingSys.buildings;
        int activeIndex = _activeIndex;
        for (int i = _activeIndex + 1; i < buildings.Count; i++) {
            var building = buildings[i];
            if (building.level > 0) {
                activeIndex = i;
            }
        }
        if (activeIndex == _activeIndex) {
            return;
        }
        // Rows up to the old index plus one are already visible, so revealing starts at the old
        // index plus two: moving from 1 to 3 shows rows 3 and 4.
        for (int index = _activeIndex + 2; index <= activeIndex + 1 && index < allCells.Count; index++) {
            var cell = allCells[index];
            cell.gameObject.SetActive(true);
        }
        _activeIndex = activeIndex;
    }

    
}
