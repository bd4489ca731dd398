/*
 * Reads the player's saved JSON string from ObscuredPrefs by player name, defaulting to an empty
 * object, parses it and passes it to done.
 */
using System;
using BrideRia;
using LitJson;
using UnityEngine;

public class DataLoader
{

    public DataLoader()
    {
    }

	public void LoadDataOfDefaultPlayer()
	{
	}

	
	public void LoadDataOfPlayer(string playerName, Action<JSONObject> done)
	{
		string wrapper = ObscuredPrefs.GetString(playerName, "{}");
		
		JSONObject json = new JSONObject(wrapper, -2, false, false);

		done(json);
	}
}
