/*
 * Debug panel that toggles skipping the explore animation and sends the ship to a target chosen
 * from a dropdown of all target ids.
 */
using System.Collections.Generic;
using Escape;
using UnityEngine;
using UnityEngine.UI;

public class DebugPlanet : MonoBehaviour
{
	public static bool 	PassExploreAni;

	public Toggle		toggle;
	public Dropdown		dropdown;

	// Use this for initialization
	void Start ()
	{
		toggle.isOn = PassExploreAni;

		dropdown.ClearOptions();
		List<string> ids = new List<string>();
		// The options are the target ids as strings, in the data manager's order.
		for (int i = 0; i < Game.targetDataManager.objects.Count; i++)
		{
			ids.Add(Game.targetDataManager.objects[i].id.ToString());
		}
		dropdown.AddOptions(ids);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnEventToggleChanged()
	{
		PassExploreAni = toggle.isOn;
		Debug.LogFormat(">>> Debug Pass Explore Ani: <color=#00FF00FF>{0}</color>", PassExploreAni);
	}

	public void OnEventButtonClicked()
	{
		// The caption holds the selected option, so it parses back to an id.
		int id = int.Parse(dropdown.captionText.text);
		Debug.LogFormat(">>> Debug Go Planet {0}", id);

		Game.ship.DebugGoPlanet(id);
	}
}
