/*
 * Button behaviour that opens the daily reward dialog from its assigned prefab.
 */
using UnityEngine;
using BrideRia;

public class DailyRewardButton : BrideRia.MonoBehaviour {
    public GameObject prefabDlgDailyReward;
    public new Transform transform;

    public void OnBtnClick() {
        UI.ShowDialog(prefabDlgDailyReward);
    }
}
