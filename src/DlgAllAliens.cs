/*
 * Builds the full alien catalogue when the dialog starts, with one cell per alien definition
 * grouped into three containers by star rating. Owned aliens use the player's record, and the rest
 * get a new MDAlien created with false, so every defined alien appears.
 */
using UnityEngine;
using BrideRia;

public class DlgAllAliens : Dialog {
    public GameObject prefabCell;
    public Transform transContentStar1;
    public Transform transContentStar2;
    public Transform transContentStar3;

    public override void OnStart() {
        base.OnStart();
        InitList();
    }

    public override void Close() {
        base.Close();
    }

    void InitList() {
        foreach (var alienData in Escape.Game.alienDataManager.objects) {
            MDAlien alien;
            if (Escape.Game.alienSys.dictAliens.TryGetValue(alienData.id, out alien) == false) {
                alien = new MDAlien(alienData.id, false);
            }
            AddCellByAlien(alien);
        }
    }

    void AddCellByAlien(MDAlien alien) {
        GameObject newCell = Instantiate(prefabCell);
        UIAlienCell entryCell = newCell.GetComponent<UIAlienCell>();
        entryCell.BindData(alien);
        // Stars 1 and 2 have their own containers; every other value, including 0 or anything
        // above 3, goes to the third.
        if (alien.model.star == 1) {
            newCell.transform.SetParent(transContentStar1);
        }
        else if (alien.model.star == 2) {
            newCell.transform.SetParent(transContentStar2);
        }   
        else {
            newCell.transform.SetParent(transContentStar3);
        }
        RectTransform newTrasform = newCell.GetComponent<RectTransform>();
        // SetParent keeps world scale by default, which changes localScale under a scaled canvas;
        // resetting it to one restores the prefab's size.
        newTrasform.localScale = Vector3.one;
    }
}
