/*
 * Shows a chain of loot dialogs from the shared static parameter: first the sc amount, then the hc
 * amount, then each alien in order. Each shown item is consumed. Closing a dialog calls
 * ShowNextLoot again until nothing is left.
 */
using System.Collections.Generic;
using UnityEngine;
using BrideRia;
using System;

public class LootManager : BrideRia.MonoBehaviour
{
	[Serializable]
	public class Parameter
	{
		public double sc;

		public double hc;

		public List<SDAlien> loots = new List<SDAlien>();

		public int index;

		public Parameter()
		{
		}

		public Parameter(double sc, double hc, List<SDAlien> aliens)
		{
			this.sc = sc;
			this.hc = hc;
			this.loots = aliens;
			this.index = 0;
		}

		public SDAlien NextAlien()
		{
			// Once every alien has been returned, index stays at loots.Count and each later call
			// returns null.
			if (this.index >= this.loots.Count)
			{
				return null;
			}
			index++;
			return this.loots[index-1];
		}
	}

	public static LootManager.Parameter parameter;

	public LootManager.Parameter testParameter;

	public GameObject prefabDlgLoot;

	private bool _lootIsShowing;

	public bool LootIsShowing
	{
		get
		{
			return this._lootIsShowing;
		}
	}

	public override void OnStart()
	{
		base.OnStart();
		// Callers set the static parameter before showing loot. The inspector's test value is used
		// only when none was set.
		if (LootManager.parameter == null)
		{
			LootManager.parameter = this.testParameter;
		}
	}

	public bool ShowNextLoot()
	{
        this._lootIsShowing = true;
        DlgLootInfo.Parameter parameter = null;
		SDAlien alien;
		if (LootManager.parameter.sc > 0.0)
		{
			parameter = new DlgLootInfo.Parameter(Resources.Load<Sprite>("Sprites/UI/icon_coin"), L10N.T("SC_NAME"), L10N.T("SC_NAME"), L10N.T("SC_NAME"), Util.FormatMoney(LootManager.parameter.sc), 1);
			// Zeroing the amount after building its dialog makes the next call move on to the next
			// item.
			LootManager.parameter.sc = 0.0;
		}
		else if (LootManager.parameter.hc > 0.0)
		{
			parameter = new DlgLootInfo.Parameter(Resources.Load<Sprite>("Sprites/UI/icon_diamond"), L10N.T("HC_NAME"), L10N.T("HC_NAME"), L10N.T("HC_NAME"), Util.FormatMoney(LootManager.parameter.hc), 1);
			LootManager.parameter.hc = 0.0;
		}
		else
		{
			alien = LootManager.parameter.NextAlien();
			if (alien != null)
			{
				parameter = new DlgLootInfo.Parameter(alien.SprIcon, alien.Name, alien.Desc, alien.DescFunc, "1", alien.star);
			}
		}
		if (parameter == null)
		{
			// Nothing is left to show, so the flag is cleared and no dialog opens. This also ends
			// the chain started by OnDlgLootInfoClosed.
			this._lootIsShowing = false;
			return false;
		}
		DlgLootInfo.parameter = parameter;
		DlgLootInfo dlgLootInfo = BrideRia.UI.ShowDialog(this.prefabDlgLoot, null) as DlgLootInfo;
		dlgLootInfo.actionClosed = new System.Action(this.OnDlgLootInfoClosed);
		return true;
	}

	public void OnDlgLootInfoClosed()
	{
		this._lootIsShowing = ShowNextLoot();
	}

}
