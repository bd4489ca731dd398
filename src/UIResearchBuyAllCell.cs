/*
 * A buy-all button that is enabled each frame only while some research can be upgraded. Pressing
 * it upgrades every research whose CanUpgrade holds, once each, in list order.
 */
using BrideRia;

using UnityEngine;
using UnityEngine.UI;

public class UIResearchBuyAllCell : BrideRia.MonoBehaviour {

	public Text textDesc;
	public Button btnBuy;

	public override void OnStart ()
	{
		base.OnStart ();
		this.btnBuy.interactable = Escape.Game.researchSys.HaveCanUpgradeResearch ();
	}

	public void Update ()
	{
		this.btnBuy.interactable = Escape.Game.researchSys.HaveCanUpgradeResearch ();
	}

	public void OnBtnBuy ()
	{
		foreach (MDResearch research in Escape.Game.researchSys.researches) {
			if (research.CanUpgrade ()) {
				research.Upgrade ();
			}
		}
	}
}
