/*
 * Settings dialog. The music and sound buttons flip the audio manager's flags and redraw their
 * icons from the new state. A text line shows the app version, data version and short user id.
 * Testers also get a debug panel.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgSetting : Dialog
{
    public Image imgBtnMusic;
    public Sprite sprMusicOn;
    public Sprite sprMusicOff;

    public Image imgBtnSound;
    public Sprite sprSoundOn;
    public Sprite sprSoundOff;

    public Text textAppInfo;

	public GameObject goDebugPanel;

    public override void OnStart()
    {
        base.OnStart();

        imgBtnMusic.sprite = Game.audioManager.musicEnabled ? sprMusicOn : sprMusicOff;
        imgBtnSound.sprite = Game.audioManager.efxEnabled ? sprSoundOn : sprSoundOff;
        // "----" stands in the id slot when the short user id is null or empty.
        textAppInfo.text = string.Format("App v{0}  Data v{1}  ID {2}", Device.AppVersion(), Global.DATA_VERSION.ToString(), !string.IsNullOrEmpty(API.UserShortId) ? API.UserShortId : "----");

		// The panel is only ever switched on here, so for non-testers the prefab's own state
		// decides.
		if( Escape.Game.player.isTester ) { goDebugPanel.SetActive(true); }
    }

    public void OnBtnMusic()
    {
        Game.audioManager.SetMusicEnabled(!Game.audioManager.musicEnabled);
        // The icon is read back after the set call, so it follows the manager's actual flag.
        imgBtnMusic.sprite = Game.audioManager.musicEnabled ? sprMusicOn : sprMusicOff;
    }

    public void OnBtnSound()
    {
        Game.audioManager.SetEfxEnabled(!Game.audioManager.efxEnabled);
        imgBtnSound.sprite = Game.audioManager.efxEnabled ? sprSoundOn : sprSoundOff;
    }
}
