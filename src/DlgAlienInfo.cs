/*
 * Shows details for the alien placed in static alien before the dialog starts: icon, name,
 * descriptions, owned count and star markers. The debug key labels appear only when
 * DebugAlien.ShowAllAliens is set.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgAlienInfo : Dialog {
    public static MDAlien alien;
    public Image imgIcon;
    public Text textDebugNameKey;
    public Text textDebugDescKey;
    public Text textName;
    public Text textDesc;
    public Text textFuncDesc;
    public Text textCount;
    public GameObject goStar1;
    public GameObject goStar2;
    public GameObject goStar3;

    public override void OnStart() {
        base.OnStart();

        if (DebugAlien.ShowAllAliens) {
            textDebugNameKey.gameObject.SetActive(true);
            textDebugDescKey.gameObject.SetActive(true);
        }
        UpdateUIByAlien();
    }

    void UpdateUIByAlien() {
        // With no alien set, the widgets keep their prefab contents.
        if (alien == null) {
            return;
        }
        imgIcon.sprite = alien.model.SprIcon;
        textDebugNameKey.text = alien.model.NameKey;
        textDebugDescKey.text = alien.model.DescKey;
        textName.text = alien.model.Name;
        textDesc.text = alien.model.Desc;
        textFuncDesc.text = alien.model.DescFunc;
        textCount.text = "x" + alien.Count;
        // Star markers are cumulative: a star value of 2 shows the first two and hides the third.
        goStar1.SetActive(alien.model.star > 0);
        goStar2.SetActive(alien.model.star > 1);
        goStar3.SetActive(alien.model.star > 2);
    }
}
