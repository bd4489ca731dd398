/*
 * Starts the IronSource SDK with offerwall callbacks and turns offerwall credits into HC, which is
 * shown through an add-currency dialog. The last known lifetime credit total is kept in
 * ObscuredPrefs so later reports can be turned into a delta. Closing the offerwall asks the SDK
 * for credits, and these come back through the credited event.
 */
using UnityEngine;
using BrideRia;
using System.Collections.Generic;

public class IronSourceController : UnityEngine.MonoBehaviour
{
	private const string KeyOWTotalCredits = "KeyOWTotalCredits";

	public GameObject prefabAlertAddCurrency;

	private double _totalCredits;

	private string appkey = "YOUR_IRONSOURCE_APP_KEY";

	private double TotalCredits
	{
		get
		{
			return this._totalCredits;
		}
		set
		{
			this._totalCredits = value;
			// Every assignment is written through to ObscuredPrefs. Awake reads the stored value
			// straight into the field, so loading doesn't write it back.
			ObscuredPrefs.SetDouble(KeyOWTotalCredits, this._totalCredits);
		}
	}

	private void Awake()
	{
		IronSource.Agent.reportAppStarted();
		IronSourceConfig.Instance.setClientSideCallbacks(true);
		IronSource.Agent.setUserId(BrideRia.Device.Idfa());
		IronSource.Agent.init(this.appkey);
		this._totalCredits = ObscuredPrefs.GetDouble(KeyOWTotalCredits, 0.0);
	}

	private void OnEnable()
	{
		IronSourceEvents.onOfferwallClosedEvent += new System.Action(this.OnEventOfferwallClosed);
		IronSourceEvents.onOfferwallOpenedEvent += new System.Action(this.OnEventOfferwallOpend);
		IronSourceEvents.onOfferwallShowFailedEvent += new System.Action<IronSourceError>(this.OnEventOfferwallShowFailedEvent);
		IronSourceEvents.onOfferwallAdCreditedEvent += new System.Action<System.Collections.Generic.Dictionary<string, object>>(this.OnEventOfferwallAdCredited);
		IronSourceEvents.onGetOfferwallCreditsFailedEvent += new System.Action<IronSourceError>(this.OnEventGetOfferwallCreditsFailed);
		IronSourceEvents.onOfferwallAvailableEvent += new System.Action<bool>(this.OnEventOfferwallAvailable);
	}

	private void OnDisable()
	{
		IronSourceEvents.onOfferwallClosedEvent -= this.OnEventOfferwallClosed;
		IronSourceEvents.onOfferwallOpenedEvent -= this.OnEventOfferwallOpend;
		IronSourceEvents.onOfferwallShowFailedEvent -= this.OnEventOfferwallShowFailedEvent;
		IronSourceEvents.onOfferwallAdCreditedEvent -= this.OnEventOfferwallAdCredited;
		IronSourceEvents.onGetOfferwallCreditsFailedEvent -= this.OnEventGetOfferwallCreditsFailed;
		IronSourceEvents.onOfferwallAvailableEvent -= this.OnEventOfferwallAvailable;
	}

	private void OnEventOfferwallClosed()
	{
		IronSource.Agent.getOfferwallCredits();
	}

	private void OnEventOfferwallOpend()
	{
		IronSource.Agent.validateIntegration();
	}

	private void OnEventOfferwallShowFailedEvent(IronSourceError error)
	{
	}

	/// <summary>
	/// Both values arrive as objects and are parsed from their string form. A missing or unparsable
	/// key leaves 0.
	/// </summary>
	private void OnEventOfferwallAdCredited(Dictionary<string, object> adCredit)
	{
		double credits = 0.0;
		double newTotal = 0.0;
		object creditsValue;
		if (adCredit.TryGetValue("credits", out creditsValue))
		{
			double.TryParse(creditsValue.ToString(), out credits);
		}
		object newTotalValue;
		if (adCredit.TryGetValue("totalCredits", out newTotalValue))
		{
			double.TryParse(newTotalValue.ToString(), out newTotal);
		}
		double award = credits;
		// When there is no positive per-event credit, the award is the growth of the reported
		// total over the stored one. A stored 50 and a totalCredits of 80 give 30, and the stored
		// total becomes 80.
		if (credits <= 0.0)
		{
			award = newTotal - this.TotalCredits;
		}
		// A zero or negative award shows nothing and leaves the stored total as it was.
		if (award > 0.0)
		{
			// The currency, amount and log source are set as static parameters before the dialog
			// is shown.
			AlertAddCurrency.SetParameter(Player.Currency.HC, award, LogSource.OW);
			BrideRia.UI.ShowDialog(this.prefabAlertAddCurrency, null);
			this.TotalCredits = newTotal;
			OperateLogManager.Instance.LogOWReward(credits, newTotal);
		}
	}

	private void OnEventGetOfferwallCreditsFailed(IronSourceError error)
	{
	}

	private void OnEventOfferwallAvailable(bool available)
	{
	}

	private void OnApplicationPause(bool isPaused)
	{
		IronSource.Agent.onApplicationPause(isPaused);
	}
}
