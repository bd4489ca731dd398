using UnityEngine;
using UnityEngine.SceneManagement;

public class DebugPlayerData : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Saves first so the current player's progress is not lost when the scene changes.
	/// </summary>
	public void OnBtnChangePlayer()
	{
		Escape.Game.SaveData();
		SceneManager.LoadScene("SwitchPlayerScene");
	}

	public void OnBtnClear()
	{
		Escape.Game.ClearDataAndRestart();
	}

	public void OnBtnSave()
	{
		Escape.Game.SaveData();
	}
}
