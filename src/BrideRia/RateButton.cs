using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
	public class RateButton : MonoBehaviour
	{
		/// <summary>
		/// The click has no effect. Prompts come from RateManager.TryPromptRate.
		/// </summary>
		public void OnClick()
        {
        }
	}
}
