/*
 * Shows the power-up pack countdown twice a second while enabled, and hides its own object once
 * the pack controller reports that the pack is no longer showing.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class ButtonPowerupPack : UnityEngine.MonoBehaviour {

    public Text textRemaindTime;
    void OnEnable()
    {
        InvokeRepeating("UpdateRemaindTime", 0, 0.5f);
    }

    void OnDisable()
    {
        CancelInvoke("UpdateRemaindTime");
    }

    void UpdateRemaindTime()
    {
        textRemaindTime.text = Util.FormatTime(MonoSingleton<PowerupPackController>.instance.RemainTime);
        if (!MonoSingleton<PowerupPackController>.instance.IsPackShowing)
        {
            this.gameObject.SetActive(false);
        }
    }
}
