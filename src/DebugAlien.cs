using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug toggle; other code reads the static flag.
/// </summary>
public class DebugAlien : MonoBehaviour
{
	/// <summary>
	/// This is static, so it keeps its value across scene loads but not across app restarts.
	/// </summary>
	public static bool 	ShowAllAliens;

	public Toggle		toggle;

	// Use this for initialization
	void Start ()
	{
		// Copies the stored flag into the toggle so the UI matches its current state.
		toggle.isOn = ShowAllAliens;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OnEventToggleChanged()
	{
		ShowAllAliens = toggle.isOn;
		Debug.LogFormat(">>> Debug Show All Aliens: <color=#00FF00FF>{0}</color>", ShowAllAliens);
	}
}
