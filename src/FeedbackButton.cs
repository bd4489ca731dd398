/*
 * Opens the mail client with a feedback draft when the attached Button is clicked.
 */
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class FeedbackButton : BrideRia.MonoBehaviour {
	private Button _button;
	
	override public void OnStart() {
		base.OnStart();
		_button = GetComponent<Button>();
		_button.onClick.AddListener(OnClick);
	}
	
	public void OnClick() {
		string subject = "Feedback";
		// The percent-encoded body leaves six blank lines for the message, then a separator line
		// and the player id.
		string body = "%0d%0a%0d%0a%0d%0a%0d%0a%0d%0a%0d%0a---------------------------%0d%0aplayerId%20" + API.UserId;
		
		string mail = "mailto:service@game-support.example?subject=" + subject + "&body=" + body;
		Application.OpenURL(mail);
	}
}
