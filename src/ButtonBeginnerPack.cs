/*
 * Shows the beginner pack countdown on a button, refreshing every half second while enabled. It
 * deactivates itself once the offer stops showing, and OnDisable then cancels the repeating
 * refresh.
 */
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

public class ButtonBeginnerPack : UnityEngine.MonoBehaviour
{
    public Text textRemaindTime;

    private void OnEnable()
    {
        InvokeRepeating("UpdateRemaindTime", 0.0f, 0.5f);
    }

    private void OnDisable()
    {
        CancelInvoke("UpdateRemaindTime");
    }

    void UpdateRemaindTime()
    {
        textRemaindTime.text = Util.FormatTime(BeginnerPackController.instance.RemainTime);
        if (!BeginnerPackController.instance.IsPackShowing)
        {
            this.gameObject.SetActive(false);
        }
    }
}
