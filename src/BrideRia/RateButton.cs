/*
 * A button handler that sends the player to the rating link on each click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
	public class RateButton : MonoBehaviour
	{
		public void OnClick()
        {
            Game.rateManager.GoRate();
        }
	}
}
