/*
 * Displays a running total for one currency. SetTotalAmount sets a base, and while enabled, each
 * FlyingCurrency completion for the matching currency adds its amount. Subscribing in OnEnable and
 * unsubscribing in OnDisable keeps the static event from updating a disabled or destroyed text.
 */
using BrideRia;

using Currency = Player.Currency;

using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
public class TextFlyingCurrency : BrideRia.MonoBehaviour {

	private Text text;
    public Currency currency;

    private double _totalAmount;

	public override void OnAwake ()
	{
		base.OnAwake ();
		text = GetComponent<Text> ();
	}

	void OnEnable ()
	{
		FlyingCurrency.ActionFlyingComplete += OnFlyingCurrencyComplete;
	}

	void OnDisable ()
	{
		FlyingCurrency.ActionFlyingComplete -= OnFlyingCurrencyComplete;
	}

	public void SetTotalAmount (double amount)
	{
		_totalAmount = amount;
		UpdateText ();
	}

	void UpdateText ()
	{
		text.text = Util.FormatMoney (_totalAmount);
	}
    public void OnFlyingCurrencyComplete(Currency currency, double amount)
    {
        if (this.currency != currency)
        {
            return;
        }
        _totalAmount += amount;
        UpdateText();
    }
}
