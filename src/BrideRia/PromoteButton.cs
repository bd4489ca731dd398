/*
 * A button handler that pops out the next promoted app on each click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
	public class PromoteButton : MonoBehaviour 
	{
		public void OnClick()
		{
			Game.promoteManager.PopoutNextApp();
		}
	}
}
