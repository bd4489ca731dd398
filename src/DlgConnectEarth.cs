/*
 * Shows a connecting screen with two states that drive the animation, the text and the buttons.
 * The owner calls ConnectFailed on failure and may set actionRetry and actionCancel. Retry returns
 * to Connecting and runs its callback; cancel runs its callback, if any, and closes.
 */
using BrideRia;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DlgConnectEarth : Dialog {
    public enum State {
        Connecting = 0,
        ConnectFailed
    }

    public State state = State.Connecting;
    public Action actionRetry;
    public Action actionCancel;
    public Animator animatorConnectLine;
    public Text textDesc;
    public GameObject goBtnRetry;
    public GameObject goBtnCancel;

    public override void OnStart() {
        base.OnStart();
        UpdateState(State.Connecting);
    }

    public void ConnectFailed() {
        UpdateState(State.ConnectFailed);
    }

    private void UpdateState(State state) {
        this.state = state;
        // The animator state is named after the enum value, so the controller needs states named
        // Connecting and ConnectFailed.
        animatorConnectLine.Play(Enum.GetName(typeof(State), this.state));
        if (this.state == State.Connecting) {
            textDesc.text = L10N.T("PRESTIGE_CONNECTING_EARTH");
        }
        else {
            textDesc.text = L10N.T("PRESTIGE_CONNECTING_EARTH_FAILED");
        }
        // Retry and cancel buttons are shown only in the failed state.
        goBtnRetry.SetActive(this.state == State.ConnectFailed);
        goBtnCancel.SetActive(this.state == State.ConnectFailed);
    }
    
    public void OnBtnRetry() {
        // With no retry callback there is nothing to try again, so retry simply closes.
        if (actionRetry == null) {
            Close();
            return;
        }
        UpdateState(State.Connecting);
        actionRetry();
    }

    public void OnBtnCancel() {
        if (actionCancel != null) {
            actionCancel();
        }
        Close();
    }
}
