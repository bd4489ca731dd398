/*
 * Button handlers that exercise the UI helpers: a tip, a confirm dialog with both callbacks wired,
 * an alert, the feedback dialog, and an indicator that closes itself.
 */
using UnityEngine;
using BrideRia;

public class DemoScene : BaseScene {

    public void OnButtonTips()
    {
        UI.ShowTips("this is a test tips");
    }

    public void OnButtonConfirm()
    {
        var d = UI.ShowConfirm("this is a test confirm");
        d.actionConfirm = () =>
        {
            UI.ShowTips("confirm button tapped");
        };
        d.actionCancel = () => {
            UI.ShowTips("confirm cacnel tapped");
        };
    }

    public void OnButtonAlert()
    {
        UI.ShowAlert("this is a alert");
    }

    public void OnButtonFeedback()
    {
        Game.feedbackManager.showFeedbackDialog();
    }

    public void OnButtonIndicator()
    {
        var d = UI.ShowIndicator();
        // Invoke finds the indicator's Close method by name and calls it after three seconds.
        d.Invoke("Close", 3);
    }
}
