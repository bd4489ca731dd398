/*
 * Keeps a Text showing the player's SC, HC or Science amount, chosen by the currency field, and
 * reformats it every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Escape;

[RequireComponent(typeof(Text))]
public class TextCurrency : BrideRia.MonoBehaviour {

	private Text text;
	public Player.Currency currency = Player.Currency.SC;

	public override void OnStart() {
        base.OnStart();
		text = GetComponent<Text>();
		UpdateText();

	}
	
	public void Update() {
		UpdateText();
	}

	private void UpdateText() {
		if (currency==Player.Currency.SC) {
			text.text = Util.FormatMoney(Game.player.SC);
		} else if (currency==Player.Currency.HC) {
            text.text = Util.FormatMoney(Game.player.HC);
		} else if (currency == Player.Currency.Science) {
            text.text = Util.FormatMoney(Game.player.Science);
		} else {
			// Any other currency value shows a literal 0.
			text.text = "0";
		}
	}
}
