/*
 * When the animation event fires, this opens the prefabHumanTransfered dialog and closes itself.
 */
using UnityEngine;
using BrideRia;

public class DlgReturningEarth : Dialog {

    public GameObject prefabHumanTransfered;

    public override void OnStart()
    {
        base.OnStart();
    }

    public void OnAniEventFinished()
    {
        UI.ShowDialog(prefabHumanTransfered);
        Close();
    }
}
