/*
 * Writes the multiplier as "x" plus the formatted boost, then plays the "EngineBoost" state on the
 * inherited animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEngineBoost : BrideRia.MonoBehaviour
{
    public Text textBoost;

    public override void OnStart()
    {
        base.OnStart();
    }

    public void PlayAniBoost(double boost)
    {
        textBoost.text = string.Format("x{0}", Util.FormatAmount(boost));
        animator.Play("EngineBoost");
    }
}
