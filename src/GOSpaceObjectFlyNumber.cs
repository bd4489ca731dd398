/*
 * A falling stone that, when tapped, stops falling, credits currency and shows the amount as
 * "+value" on the numberFly child, which is hidden from Awake until then. SC payouts scale with
 * the ship's speed without skills, the model value, Global.SHIP_SC_RATE and ModifyResearch, while
 * HC payouts are the model value alone.
 */
using System;
using UnityEngine;

public class GOSpaceObjectFlyNumber : GOSpaceObject
{
    public GameObject numberFly;

    public static bool TriggerTut = false;

    //对研究加成的静态系数
    public static BrideRia.Modifiable<double> ModifyResearch = new BrideRia.Modifiable<double>(1, (x, y) => x * (1 + y));

    public override void OnAwake()
    {
        base.OnAwake();
        numberFly.SetActive(false);
    }

    void OnDestroy()
    {
        TriggerTut = false;
    }

    public void Update()
    {
        //教学StoneFly指引
        if (!TriggerTut)
        {
            if (transform.localPosition.y < 4)
            {
                // Set when a stone drops below local y 4, and cleared again in OnDestroy.
                TriggerTut = true;

            }
        }
    }

    public override void OnTap()
    {
        base.OnTap();

        GOSpaceObjectMoveTopDown moveTopDown = gameObject.GetComponent<GOSpaceObjectMoveTopDown>();
        if (moveTopDown != null)
            moveTopDown.enabled = false;

        // Stays 0 for any other object type, in which case no currency is added.
        double value = 0;

        if (soInfo.type == SpaceObjectManager.SpaceObjectInfo.Type.SC)
        {
            double speed = Escape.Game.ship.SpeedWithoutSkill;
            // ModifyResearch starts at 1 and its combiner multiplies by (1 + y), so a 0.2 modifier
            // yields 1.2. For example, speed 100, model value 2, rate 0.1 and 1.2 give 24.
            value = speed * soInfo.model.value * Global.SHIP_SC_RATE * (double)ModifyResearch;

            Escape.Game.player.AddCurrency(Player.Currency.SC, value, LogSource.DEBUG);
            CurrencyDisplay.ShowFlyingCurrency(Player.Currency.SC, value, Camera.main.WorldToScreenPoint(transform.position), 5);
        }
        else if (soInfo.type == SpaceObjectManager.SpaceObjectInfo.Type.HC)
        {
            value = soInfo.model.value;

            Escape.Game.player.AddCurrency(Player.Currency.HC, value, LogSource.SO, soInfo.model.id);
            CurrencyDisplay.ShowFlyingCurrency(Player.Currency.HC, value, Camera.main.WorldToScreenPoint(transform.position), 20);
        }

        TextMesh numberFlyText = numberFly.GetComponentInChildren<TextMesh>(true);
        numberFlyText.text = string.Format("+{0}", Util.FormatMoney(value));
        numberFly.SetActive(true);

        //统计
        Escape.Game.statistic.TapFallingStone();
    }
}
