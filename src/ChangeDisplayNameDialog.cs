/*
 * Dialog where the player edits their display name, starting from the current name and a country
 * flag, and submits it both locally and to the API.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using BrideRia;
using Game = Escape.Game;

public class ChangeDisplayNameDialog : Dialog {

	public Image imgFlag;

	public InputField inputFiledName;

	public Button btnOK;

	#region MonoController
	//--------------Controller ---------------------
	public override void OnStart(){
		base.OnStart ();
		imgFlag.sprite = SpriteHelper.GegNationalFlag (API.Country);
		inputFiledName.text = API.UserDisplayName;
		StartCoroutine (ShowKewboard ());
	}

	public void Update(){
		btnOK.interactable = !string.IsNullOrEmpty (inputFiledName.text);
	}
	#endregion

	#region Protected Internal Function
	private IEnumerator ShowKewboard(){
		// Waits until the base dialog reports it has opened and the frame has ended, then
		// activates the input field so the keyboard appears.
		yield return (new WaitUntil (()=>{ return this._openCalled;}));
		yield return new WaitForEndOfFrame ();
		inputFiledName.ActivateInputField ();

	}
	#endregion

	#region UI CallBack function
	public void OnBtnChange(){
		if (string.IsNullOrEmpty (inputFiledName.text)) {
			UI.ShowTips (L10N.T ("TEXT_NICKNAME_ERROR_FORMAT"));
			return;
		}

		Game .tutCreater.SetupLaunchInterval();
		Game.player.Name = inputFiledName.text;

		// The local name is already set; the server result is ignored and the dialog closes
		// without waiting.
		API.ChangeDisplayName (inputFiledName.text, (success) => {

		});
		Close ();
	}
	#endregion
}
