/*
 * Dialog that moves to the last sibling each frame, so it draws above its siblings.
 */
using UnityEngine;

namespace BrideRia
{
	public class Indicator : Dialog
	{
		void LateUpdate()
		{
			transform.SetAsLastSibling();
		}
	}
}
