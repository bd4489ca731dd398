/*
 * Debug panel that shows the real play time and doubles or halves the debug time multiplier.
 */
using Escape;
using UnityEngine;
using UnityEngine.UI;

public class DebugTimeScale : MonoBehaviour
{
	public Text 		textRealTime;
	public Text			textCurScale;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		textRealTime.text = Util.FormatTime(Game.statistic.realPlayTime);
		textCurScale.text = string.Format("{0:F1}", Game.debugSystem.timeMultiplier);
	}

	#region Button Handlers

	public void OnBtnAddTimeScale()
	{
		Game.debugSystem.timeMultiplier *= 2;
	}

	public void OnBtnSubTimeScale()
	{
		// Halving stops at 1, so 4 goes to 2, then to 1, and stays at 1.
		Game.debugSystem.timeMultiplier /= 2;
		if(Game.debugSystem.timeMultiplier < 1)
		{
			Game.debugSystem.timeMultiplier = 1;
		}
	}

	#endregion
}
