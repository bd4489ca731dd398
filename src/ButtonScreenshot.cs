/*
 * Captures the screen for sharing in two passes. A click builds the share text, stores it on
 * CanvasScreenshot, swaps which UI objects are visible and raises a flag. On the next LateUpdate
 * the flag starts a coroutine that waits for the end of the frame, reads the full screen into a
 * texture, opens the share canvas and restores the objects.
 */
using System.Collections;
using System.Collections.Generic;
using BrideRia;
using UnityEngine;


public class ButtonScreenshot : UnityEngine.MonoBehaviour {
    public enum ScreenshotType {
        PlanetInfo,
        Leaderboard,
    }

    public ScreenshotType type;
    public List<GameObject> listGoHidens = new List<GameObject>();
    public List<GameObject> listGoShow = new List<GameObject>();
    
    public GameObject prefabScreenshot;

    bool _readyScreenshot = false;

    void LateUpdate() {
        // The flag is cleared before the coroutine starts, so one click produces one capture.
        if (_readyScreenshot) {
            _readyScreenshot = false;
            StartCoroutine(TakeScreenshot());
        }
    }

    IEnumerator TakeScreenshot() {
        // Reading pixels is done only after rendering finishes, so the capture already shows the
        // objects swapped by the click.
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(
            Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(
            new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        CanvasScreenshot.texture = texture;

        GameObject canvas = Instantiate(prefabScreenshot);
        canvas.SetActive(true);
        
        FinishTakeScreenshot();
    }

    void PreTakeScreenshot() {
        foreach (GameObject obj in listGoHidens) {
            obj.SetActive(false);
        }
                
        foreach (GameObject obj in listGoShow) {
            obj.SetActive(true);
        }

        _readyScreenshot = true;
    }

    void FinishTakeScreenshot() {//while finish taking picture, re-active the gameObject disabled.
        foreach (GameObject obj in listGoHidens) {
            obj.SetActive(true);
        }
                
        foreach (GameObject obj in listGoShow) {
            obj.SetActive(false);
        }
    }

    public void OnBtnClick() {
        string shareText = L10N.T("TEXT_SHARE_PLANET");
        string shareUrl = L10N.T("TEXT_SHARE_LINK_IOS");
        shareUrl = L10N.T("TEXT_SHARE_LINK_GOOGLEPLAY");
        
        // Planet shares name the ship's current target planet, and leaderboard shares insert the
        // dialog's current score and rank.
        if (type == ScreenshotType.PlanetInfo) {
            SDTarget target = Escape.Game.ship.currentTarget;

            shareText = string.Format(L10N.T("TEXT_SHARE_PLANET"), Escape.Game.planetDataManager.GetPlanetByTarget(target).Name);
        }
        else if (type == ScreenshotType.Leaderboard) {
            shareText = string.Format(L10N.T("TEXT_SHARE_LEADERBOARD"), DlgLeaderboard.Instance.CurLBScore, DlgLeaderboard.Instance.CurLBRank);
        }

        CanvasScreenshot.parameter = new CanvasScreenshot.Parameter(shareText, shareUrl);
        PreTakeScreenshot();
    }
}
