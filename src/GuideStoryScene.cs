/*
 * Leaves for LoadingPlayScene when skip is pressed or the story-finished notification arrives;
 * only the notification path also logs the first game.
 */
using UnityEngine;
using BrideRia;
using UnityEngine.SceneManagement;
using System;

public class GuideStoryScene : BaseScene {

	public override void OnAwake(){
		base.OnAwake();
		NotificationCenter.AddEventListener(UIGuidStory.Notify_AniGuideStoryFinish,this,OnNotifyAniGuideStoryFinish);
	}

    void OnDestroy()
    {
        // Removes the listener that OnAwake added, when this scene object is destroyed.
        NotificationCenter.RemoveEventListener(UIGuidStory.Notify_AniGuideStoryFinish, this);	
    }


	public void OnBtnSkip(){
        //进入游戏
        Debug.Log (":-----------------------");
        SceneManager.LoadScene(typeof(LoadingPlayScene).Name);
	}

    public void OnNotifyAniGuideStoryFinish(System.Object obj){
		OnBtnSkip();
        OperateLogManager.Instance.LogFirstGame();
	}
}
