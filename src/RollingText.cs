/*
 * Shows the rolling number formatted by Util.FormatAmount, never displaying more than endNumber.
 */
using BrideRia;

public class RollingText : NumberRolling {

	public override void Update () {
		base.Update();
		if (_currentNumber > endNumber) {
			_text.text = Util.FormatAmount(endNumber);
		} else {
			_text.text = Util.FormatAmount(_currentNumber);
		}
	}
}
