/*
 * Dialog showing offline earnings: SC, distance, and science when it is at least one. The static
 * entry point recalculates income on return from pause. If the income is flagged to show, it
 * destroys any open copy and loads a fresh one from Resources. Each frame the dialog stays on top
 * and enables the watch button only when a video can be shown. It closes on a successful
 * offline-ad notification, on cancel, or on a mask tap after TouchToContinue.
 */
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

public class UIOfflineIncome : Dialog {

    private static UIOfflineIncome _instance;
	public Text textSC;
	public Text textDistance;
	public Text textScience;
	public GameObject panelScience;
	public GameObject goTouchToContinue;

	[Header ("AD")]
	public GameObject panelAD;
	public Button btnWatch;

	private double _rewardSC;
	private double _rewardScience;
	/// <summary>
	/// The offline income is read when the component is constructed, before OnAwake and OnStart
	/// run.
	/// </summary>
	private OfflineIncome offlineIncome = Escape.Game.offlineIncome;

	public static void TryShowOfflineIncomeFromPause(bool fromPause)
	{
		if (fromPause) {
			// 计算
			Escape.Game.offlineIncome.CalcIncome ();
		}
		if (Escape.Game.offlineIncome.showOfflineIncome) {
			// 显示
            if (_instance != null)
            {
				// DestroyImmediate runs the old dialog's OnDestroy at once, clearing the static
				// reference before the new dialog sets it in OnAwake.
				DestroyImmediate ( _instance.gameObject);
            }
            var prefab = Resources.Load ("Prefabs/OfflineIncome/UIOfflineIncome") as GameObject;
			UI.ShowDialog (prefab);
		}
	}

    public override void OnAwake()
    {
        base.OnAwake();
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public override void OnStart ()
	{
		base.OnStart ();
		_rewardSC = offlineIncome.sc;
		_rewardScience = offlineIncome.science;
		textSC.text = Util.FormatMoney (_rewardSC);
		textDistance.text = Util.FormatDistance (offlineIncome.distance);
		textScience.text = Util.FormatMoney (_rewardScience);
		panelScience.SetActive (offlineIncome.science >= 1);
	}

	void OnEnable ()
	{
		NotificationCenter.AddEventListener (AdVideoController.Notify_OfflineADSuccess, this, OnWatchADSuccess);
		NotificationCenter.AddEventListener (AdVideoController.Notify_OfflineADFailed, this, OnWatchADFailed);
	}

	void OnDisable ()
	{
		NotificationCenter.RemoveEventListener (AdVideoController.Notify_OfflineADSuccess, this);
		NotificationCenter.RemoveEventListener (AdVideoController.Notify_OfflineADFailed, this);
	}

	public void Update ()
	{
		//永远处于顶层
		transform.SetSiblingIndex (transform.parent.childCount - 1);
		// The watch button is updated only while the ad panel is visible.
		if (panelAD.activeSelf) {
			btnWatch.interactable = Game.adManager.CanShowVideo ();
		}
	}

	public override void Close ()
	{
		base.Close ();
	}

	public void OnWatchADSuccess (object obj)
	{
		this.Close ();
	}

	public void OnWatchADFailed (object obj)
	{
	}

	public void TouchToContinue ()
	{
		goTouchToContinue.SetActive (true);
		var btn = this.goMask.AddComponent<Button> ();
		btn.transition = Selectable.Transition.None;
		btn.onClick.AddListener (() => {
			this.Close ();
		});
	}

	void OnApplicationPause (bool paused)
	{
		if (paused) {
		}
	}

	public void OnBtnCancel ()
	{
		this.Close ();
	}

	public void OnBtnWatchAD ()
	{
		// The reward amounts go to the ad controller; a success notification then closes this
		// dialog through OnWatchADSuccess.
		AdVideoController.instance.WathOfflineVideo (_rewardSC, _rewardScience);
	}
}
