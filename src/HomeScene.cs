/*
 * Play loads the scene named "PlayScene" by string; both banner handlers are empty.
 */
using UnityEngine;
using BrideRia;
using UnityEngine.SceneManagement;

public class HomeScene : BaseScene {

    public void OnPlayButton()
    {
        SceneManager.LoadScene("PlayScene");
    }

    public void OnShowBannerButton()
    {
        
    }

    public void OnHideBannerButton()
    {
        
    }
}
