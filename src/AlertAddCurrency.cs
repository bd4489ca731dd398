/*
 * Shows a reward popup for a currency amount that a caller supplies through the static
 * SetParameter before the dialog starts. OnStart picks the SC or HC sprite and formats the amount,
 * and the collect button credits the player, plays the flying-currency effect from the icon, then
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class AlertAddCurrency : Dialog {
    /// <summary>
    /// These values are static, so every instance shares them and they persist from one showing to
    /// the next.
    /// </summary>
    private static Player.Currency currency = Player.Currency.SC;
        
    public Image imgIcon;
    public Sprite sprSC;
    public Sprite sprHC;
    public Text textAmount;
    private static double Amount;
    private static LogSource logSource = LogSource.AD;

    /// <summary>
    /// Call this before the dialog's OnStart runs; if no source is given, the reward is logged as
    /// AD.
    /// </summary>
    public static void SetParameter(Player.Currency currency, double amount, LogSource source = LogSource.AD) {
        AlertAddCurrency.currency = currency;
        AlertAddCurrency.Amount = amount;
        AlertAddCurrency.logSource = source;
    }

    public override void OnStart() {
        base.OnStart();
        imgIcon.sprite = currency == Player.Currency.SC ? sprSC : sprHC;
        textAmount.text = string.Format("+{0}", Util.FormatMoney(Amount));
    }

    public void OnBtnCollect() {
        Escape.Game.player.AddCurrency(currency, Amount, logSource);
        CurrencyDisplay.ShowFlyingCurrency(currency, Amount, imgIcon.transform.position);
        Close();
    }
}
