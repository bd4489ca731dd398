/*
 * Persists across scene loads and reports app pause, resume and quit to Umeng Analytics.
 */
using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour {

	public UmengManager(){
		
	}


	void Awake()
	{
		DontDestroyOnLoad (this.gameObject.transform.gameObject);
	}

	void OnApplicationPause(bool isPause){

		if (isPause) {
			Analytics.onPause();
		}else{
			Analytics.onResume();
		}
	}

	void OnApplicationQuit() {
		Analytics.onKillProcess ();
	}
}
