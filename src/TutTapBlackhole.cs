/*
 * Tutorial dialog for tapping a black hole that runs the game in slow motion while it is open. Its
 * animation events open and close it: the open event slows time and schedules tap-to-close, and
 * the close event completes the tutorial step and closes the dialog.
 */
using BrideRia;
using UnityEngine;
using UnityEngine.UI;
using Game = Escape.Game;

public class TutTapBlackhole : Dialog
{
    private static TutTapBlackhole _instance;
    public static TutTapBlackhole Instance { get { return _instance; } }


    public Text textTapContinue;
    [Range(0, 5)]
    public float delayCanTouchClose = 1.0f;

    public override void OnAwake()
    {
        base.OnAwake();
        // The latest awakened dialog is stored as the static instance.
        _instance = this;
    }

    public override void OnStart()
    {
        base.OnStart();
        textTapContinue.enabled = false;
    }

    private void SetTouchClose()
    {
        textTapContinue.enabled = true;
        touchOutsideClose = true;
        Button btnMask = goMask.AddComponent<Button>();
        btnMask.transition = Selectable.Transition.None;
        btnMask.onClick.AddListener(delegate ()
        {
            // Normal speed is restored before the close animation plays.
            Time.timeScale = 1;
            animator.Play("Close");
        });
    }

    /// <summary>
    /// Ani状态开启事件
    /// </summary>
    public void OnAniEventOpened()
    {
        Time.timeScale = 0.1f;
        // Invoke runs on scaled time, so multiplying by timeScale keeps the real delay. For
        // example, 1.0 × 0.1 = 0.1 scaled seconds, which at a time scale of 0.1 is 1 real second.
        Invoke("SetTouchClose", delayCanTouchClose * Time.timeScale);
    }

    public void OnAniEventClosed()
    {
        // The tutorial step is completed before the dialog closes.
        Game.tutCreater.CompleteTutStep(TutStep.TUT_FIRST_BLACKHOLE);
        Close();
    }
}
