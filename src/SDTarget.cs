using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BrideRia;

/// <summary>
/// Target data.
/// </summary>
public class SDTarget : CSVDataObject
{
	/// <summary>
	///
	///	Member Variables Public.
	///
	/// </summary>
	public double 	distance;			// 目标距离.

	public double	hc;					// High Coins.

	public double	sc;					// Standard Coins.

	public double	baseHuman;			// Humans for achievement.

	public double	addHuman;			// extra humans for next.

	private bool	_endless	= false;

	/// <summary>
	///
	///	Member Functions Public.
	///
	/// </summary>


	public SDTarget() : base() {}

	/// <summary>
	/// An endless target is built in code beyond the table; its distance and rewards stay 0.
	/// </summary>
	public SDTarget(bool endless = false) : base()
	{
		_endless = endless;
	}

	public	double	PrestigeHuman
	{
		get	{
			// Humans awarded on prestige: base plus the extra amount.
			return baseHuman + addHuman;
		}
	}

	public bool IsEndless
	{
		get	{
			return _endless;
		}
	}

	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);
		
		id = int.Parse (dict["id"] as string);
		distance = double.Parse (dict["distance"] as string);
		sc = double.Parse (dict["sc"] as string);
		hc = double.Parse (dict["hc"] as string);
		baseHuman = double.Parse(dict["base_human"] as string);
		addHuman = double.Parse(dict["add_human"] as string);
	}
}
