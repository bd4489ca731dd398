/*
 * Starts loading PlayScene asynchronously from OnStart, and each frame copies the load progress
 * into the progress image's fill.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingPlayScene : BaseScene {

    public Text textLoading;
    public Image imgProgress;

    private AsyncOperation asyncOperation;

    public override void OnStart()
    {
        base.OnStart();
        StartCoroutine(LoadPlayScene());
    }

    IEnumerator LoadPlayScene()
    {
        asyncOperation = SceneManager.LoadSceneAsync(typeof(PlayScene).Name);
        yield return asyncOperation;
    }

    public void Update()
    {
        Debug.Log("--------------------" + asyncOperation.progress);
        // Progress is a 0 to 1 value, the same range that fillAmount uses.
        imgProgress.fillAmount = asyncOperation.progress;

    }
}
