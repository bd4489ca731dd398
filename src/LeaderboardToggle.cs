/*
 * Colors a toggle's label with the selected or normal color as the toggle's value changes, and
 * applies the starting value once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Toggle))]
public class LeaderboardToggle : MonoBehaviour {

	private Toggle toggle;
	public Text text;
	public Color colorNormal;
	public Color colorSelected;

	void Awake ()
	{
		toggle = GetComponent<Toggle> ();
		toggle.onValueChanged.AddListener (OnTglValueChanged);
	}

	void Start ()
	{
		OnTglValueChanged (toggle.isOn);
	}

	public void OnTglValueChanged (bool isOn)
	{
		text.color = isOn ? colorSelected : colorNormal;
	}
}
