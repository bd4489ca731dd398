/*
 * Rewrites the distance and speed texts from the game ship every frame through the Util
 * formatters.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour {

	public Text textDistance;
	public Text textSpeed;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		double distance = Escape.Game.ship.distance;
		double speed = Escape.Game.ship.CurrentSpeed;
        textDistance.text = Util.FormatDistance(distance);
        textSpeed.text = Util.FormatSpeed(speed);
    }
}
