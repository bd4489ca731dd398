/*
 * Dialog that closes itself autoCloseTime seconds after it opens.
 */
using UnityEngine.UI;

namespace BrideRia
{
	public class Tips : Dialog
	{
		public float autoCloseTime = 1;

		public override void Open()
		{
			base.Open();

			Invoke("Close", autoCloseTime);
		}
	}
}
