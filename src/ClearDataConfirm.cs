/*
 * Confirmation dialog: confirming wipes game data and restarts, cancelling closes it.
 */
using UnityEngine;
using BrideRia;
using Game = Escape.Game;

public class ClearDataConfirm : Dialog {

	public void OnBtnConfirm(){
		Game.ClearDataAndRestart ();
	}

	public void OnBtnCancel(){
		this.Close ();
	}
}
