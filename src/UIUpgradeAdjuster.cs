/*
 * Keeps five toggles in step with the player's upgrade multiplier. When a toggle turns on, its
 * callback stores that level on the player. OnUpgradeLevelChanged then turns that toggle on and
 * the rest off, and makes the selected one non-interactable so it cannot be toggled off directly.
 * Start runs the same sync from the stored level.
 */
using Escape;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIUpgradeAdjuster : MonoBehaviour
{
	[SerializeField]
	public Toggle tglX1;
	[SerializeField]
	public Toggle tglX10;
	[SerializeField]
	public Toggle tglX100;
	[SerializeField]
	public Toggle tglXMax;
	[SerializeField]
	public Toggle tglXNext;

	void Start ()
	{
		OnUpgradeLevelChanged();
	}

	void Update ()
	{

	}

	/// <summary>
	/// Reads the level from the player rather than from the toggles, so the UI follows whatever
	/// level is stored.
	/// </summary>
	private void OnUpgradeLevelChanged()
	{
		Upgradable.Level level = Game.player.curUpgradeLevel;

		this.tglX1.isOn = (level == Upgradable.Level.X1);
		this.tglX1.interactable = !this.tglX1.isOn;

		this.tglX10.isOn = (level == Upgradable.Level.X10);
		this.tglX10.interactable = !this.tglX10.isOn;

		this.tglX100.isOn = (level == Upgradable.Level.X100);
		this.tglX100.interactable = !this.tglX100.isOn;

		this.tglXMax.isOn = (level == Upgradable.Level.XMax);
		this.tglXMax.interactable = !this.tglXMax.isOn;

		this.tglXNext.isOn = (level == Upgradable.Level.XNext);
		this.tglXNext.interactable = !this.tglXNext.isOn;
	}

	#region Callback

	/// <summary>
	/// Acts only when the toggle turns on; a toggle turning off changes nothing.
	/// </summary>
	public void OnTglX1Changed()
	{
		if (tglX1.isOn)
		{
			Game.player.curUpgradeLevel = Upgradable.Level.X1;
			OnUpgradeLevelChanged();
		}
	}

	public void OnTglX10Changed()
	{
		if (tglX10.isOn)
		{
			Game.player.curUpgradeLevel = Upgradable.Level.X10;
			OnUpgradeLevelChanged();
		}
	}

	public void OnTglX100Changed()
	{
		if (tglX100.isOn)
		{
			Game.player.curUpgradeLevel = Upgradable.Level.X100;
			OnUpgradeLevelChanged();
		}
	}

	public void OnTglXMaxChanged()
	{
		if (tglXMax.isOn)
		{
			Game.player.curUpgradeLevel = Upgradable.Level.XMax;
			OnUpgradeLevelChanged();
		}
	}

	public void OnTglXNextChanged()
	{
		if (tglXNext.isOn)
		{
			Game.player.curUpgradeLevel = Upgradable.Level.XNext;
			OnUpgradeLevelChanged();
		}
	}

	#endregion
}
