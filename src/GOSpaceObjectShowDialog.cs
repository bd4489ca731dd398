/*
 * A tap runs the base tap handling, then shows dialogPrefab as a dialog.
 */
using UnityEngine;

public class GOSpaceObjectShowDialog : GOSpaceObject
{
    public GameObject dialogPrefab;

    public override void OnTap()
    {
        base.OnTap();
        BrideRia.UI.ShowDialog(dialogPrefab, null);
    }
}
