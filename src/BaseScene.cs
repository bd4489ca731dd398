/*
 * Redirects to the loading scene whenever no GameObject named "Game" exists, for every scene
 * derived from this class.
 */
using UnityEngine;
using BrideRia;
using UnityEngine.SceneManagement;

public class BaseScene : BrideRia.Scene {

	public override void OnAwake(){
		base.OnAwake();
		// 确定先进入到Loading 场景
		var go = GameObject.Find("Game");
		if(go == null){
			SceneManager.LoadScene(typeof(LoadingScene).Name);
		}
	}

}
