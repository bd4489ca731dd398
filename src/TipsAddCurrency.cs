/*
 * Tip whose icon follows the static currency, which is set before the tip starts: SC shows sprSC,
 * and any other currency shows sprHC.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class TipsAddCurrency : Tips
{
    public static Player.Currency currency = Player.Currency.SC;

    public Image imgIcon;
    public Sprite sprSC;
    public Sprite sprHC;

    public override void OnStart()
    {
        base.OnStart();
        imgIcon.sprite = currency == Player.Currency.SC ? sprSC : sprHC;
    }
}
