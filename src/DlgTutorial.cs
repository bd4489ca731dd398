/*
 * Plays a tutorial dialog whose animator state is picked by the shared static Step. After
 * delayCanTouchClose seconds it shows the tap prompt and turns the mask into a button that sets
 * the animator's "exit" flag.
 */
using UnityEngine;
using BrideRia;
using UnityEngine.UI;
using UnityEngine.Events;

public class DlgTutorial : Dialog
{
    public static TutStep Step = TutStep.TUT_FINISH;

    public Text textTips;
    public Text textTapContinue;
    [Range(0, 5)]
    public float delayCanTouchClose;


    public override void OnStart()
    {
        base.OnStart();

        // The animator must have a state named exactly like the current TutStep value.
        animator.Play(Step.ToString());
        textTapContinue.enabled = false;

        Invoke("SetTouchClose", delayCanTouchClose);
    }

    public void SetTips(string tips)
    {
        textTips.text = tips;
    }

    private void SetTouchClose()
    {
        textTapContinue.enabled = true;
        touchOutsideClose = true;
        Button btnMask = goMask.AddComponent<Button>();
        btnMask.transition = Selectable.Transition.None;
        btnMask.onClick.AddListener(delegate ()
        {
            animator.SetBool("exit", true);
        });
    }

    public override void Close()
    {
        base.Close();
        // Step is reset after closing, so the next dialog opened without setting Step plays the
        // TUT_FINISH state.
        Step = TutStep.TUT_FINISH;
    }
}
