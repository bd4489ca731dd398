/*
 * Shows a five-star rating prompt where tapping a star lights that many stars and swaps between a
 * feedback button and a rate button. Rating calls GoRate on the rate manager. Feedback, and enough
 * closes of an automatically opened prompt, call RateCurVersion. The close count persists in
 * ObscuredPrefs and is reloaded in OnStart.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgEscapeRateUs : Dialog
{
    const string KeyCloseRateUsTimes = "KeyCloseRateUsTimes";

    public enum Source { Auto, Setting }

    public Image imgStar1, imgStar2, imgStar3, imgStar4, imgStar5;
    public Button btnFeedback;
    public Button btnRate;

    public Source source = Source.Auto;

    int _closeTimes = 0;

    public override void OnStart()
    {
        base.OnStart();
        _closeTimes = ObscuredPrefs.GetInt(KeyCloseRateUsTimes, 0);
    }

    public void OnBtnStar(int star)
    {
        imgStar1.enabled = star > 0;
        imgStar2.enabled = star > 1;
        imgStar3.enabled = star > 2;
        imgStar4.enabled = star > 3;
        imgStar5.enabled = star > 4;

        // Star 4 is lit only when star is 4 or more, so 1 to 3 stars offer feedback and 4 or 5
        // offer rating.
        btnFeedback.gameObject.SetActive(!imgStar4.enabled);
        btnRate.gameObject.SetActive(imgStar4.enabled);
    }

    public void OnBtnGoRate()
    {
        Game.rateManager.GoRate();
        Close();
    }

    public void OnBtnFeedback()
    {
        // The body is percent-encoded blank lines, then a dashed separator and the player id, so
        // the id sits below the space left for the player's text.
        string body = "%0d%0a%0d%0a%0d%0a%0d%0a%0d%0a%0d%0a---------------------------"
            + "%0d%0a" + "playerId%20" + API.UserId;
        string url = "mailto:support@game.example?subject=Feedback&body=" + body;
        Application.OpenURL(url);
        Game.rateManager.RateCurVersion();
        Close();
    }

    public void OnBtnClose()
    {
        // Only prompts opened automatically count closes; a prompt opened from settings never
        // does.
        if (source == Source.Auto)
        {
            _closeTimes++;
            ObscuredPrefs.SetInt(KeyCloseRateUsTimes, _closeTimes);
            if (_closeTimes >= Global.NO_POPUP_RATE_AFTER_CLOSE_N)
            {
                Game.rateManager.RateCurVersion();
            }
        }
        Close();
    }
}
