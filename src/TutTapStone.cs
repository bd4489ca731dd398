/*
 * Tutorial dialog for the first asteroid tap. When the open animation ends, game time slows to a
 * tenth, and after a delay the mask becomes a button that restores normal time and plays the close
 * animation. The animation's closed event completes the tutorial step.
 */
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

public class TutTapStone : Dialog
{
    private static TutTapStone _instance;
    public static TutTapStone Instance { get { return _instance; } }

    public Text textTapContinue;
    [Range(0,5)]
    public float delayCanTouchClose = 3f;

    public override void OnAwake()
    {
        base.OnAwake();
        _instance = this;
    }

    public override void OnStart()
    {
        base.OnStart();
        textTapContinue.enabled = false;
    }

    void SetTouchClose()
    {
        textTapContinue.enabled = true;
        touchOutsideClose = true;
        var btn = goMask.AddComponent<Button>();
        btn.transition = Selectable.Transition.None;
        btn.onClick.AddListener(delegate {
            Time.timeScale = 1f;
            animator.Play("Close");
        });
    }

    public void OnAniEventOpened()
    {
        Time.timeScale = 0.1f;
        // Invoke runs on scaled time, so with delayCanTouchClose at 3 the call fires after 0.3
        // game seconds, which is about 3 real seconds.
        Invoke("SetTouchClose", delayCanTouchClose*Time.timeScale);
    }

    public void OnAniEventClosed()
    {
        Escape.Game.tutCreater.CompleteTutStep(TutStep.TUT_FIRST_ASTEROID);
        Close();
    }

}
