/*
 * Shows the current task's progress on a button, reading it from the task system at start and then
 * roughly every 0.2 seconds instead of every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Escape;

public class ButtonTask : BrideRia.MonoBehaviour {

    public Image imgBG;
    public Image imgMask;
    public Image imgProgress;
    public Image imgProgressDone;

    public Sprite sprBtnNormal;
    public Sprite sprBtnDone;

    private float timeSinceLastCalled;
    private float delay = 0.2f;

    public override void OnStart() {
        base.OnStart();
        
        RefreshUI();
    }

    public void Update() {
        timeSinceLastCalled += Time.deltaTime;
        if (timeSinceLastCalled > delay) {
            timeSinceLastCalled = 0f;
            RefreshUI();
        }
    }

    private void RefreshUI() {
        imgProgress.fillAmount = (float)Game.taskSys.CurrentTaskProgress();
        // Progress of 1 or more counts as done: the mask and done bar show, the background takes
        // the done sprite, and the plain bar hides.
        imgMask.enabled = imgProgress.fillAmount >= 1.0f;
        imgBG.sprite = imgMask.enabled ? sprBtnDone : sprBtnNormal;
        imgProgressDone.enabled = imgMask.enabled;
        imgProgress.enabled = !imgMask.enabled;
    }
}
