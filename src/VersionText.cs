/*
 * Sets the attached Text to "App v" plus BrideRia.Device.AppVersion() on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VersionText : MonoBehaviour {
	private Text text;
	private void Awake() {
		text = GetComponent<Text>();
		text.text = string.Format("App v{0}", BrideRia.Device.AppVersion());
	}
}
