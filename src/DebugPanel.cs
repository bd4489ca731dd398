/*
 * Debug panel that shows frame rates, opens the statistic and return-to-earth dialogs, and resets
 * the beginner pack flags.
 */
using Escape;
using UnityEngine;
using UnityEngine.UI;

public class DebugPanel : MonoBehaviour
{
	public bool 				isShow;

	public UIEngineList 		engineList;
	public UIShipProgress		shipProgress;
	public Text					textFPS;

	public GameObject			dlgStatisticPrefab;
	public GameObject			prefabReturnEarthConfirm;

	// Use this for initialization
	void Start ()
	{
		UpdatePanelStatus();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The current FPS truncates 1/deltaTime, so 0.02 s gives 50. The figure shown first
		// averages frames over elapsed time.
		string fpsCur = ((int)(1.0f / Time.deltaTime)).ToString();
		textFPS.text = "FPS:" + (int)(Time.frameCount / Time.time) + "-" + fpsCur;
	}

	#region Debug Panel

	void UpdatePanelStatus()
	{
	}

	#endregion

	#region Button Handlers

	public void OnBtnDebugOnOff()
	{
		isShow = !isShow;
		UpdatePanelStatus();
	}

	public void OnBtnStatistic()
	{
		BrideRia.UI.ShowDialog(dlgStatisticPrefab);
	}

	public void OnBtnReturnEarth()
	{
		// The static parameter is filled before the confirm prefab is instantiated.
		DlgReturnEarth.parameter = new DlgReturnEarth.Parameter(Game.ship.AmountOfPrestigeHuman(), Game.ship.MultiplierPrestige());
		BrideRia.UI.ShowDialog(prefabReturnEarthConfirm);
	}

    public void OnBtnResetBeginnerPack()
    {
        BeginnerPackController.instance.HaveStartShowPack = false;
        BeginnerPackController.instance.HaveBoughtPack = false;
    }

	#endregion
}
