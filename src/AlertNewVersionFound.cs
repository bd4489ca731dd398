/*
 * Dialog whose update button opens the URL held in static NewVersionLink.
 */
using UnityEngine;
using BrideRia;

public class AlertNewVersionFound : Dialog {
	public static string NewVersionLink = string.Empty;

	public void OnBtnUpdate() {
		Debug.Log("------------- " + NewVersionLink);
		Application.OpenURL(NewVersionLink);
	}
}
