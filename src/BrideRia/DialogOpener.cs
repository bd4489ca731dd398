/*
 * Opens its assigned dialog prefab through UI.ShowDialog when Open is called.
 */
using UnityEngine;

namespace BrideRia
{
	public class DialogOpener : MonoBehaviour
	{
		public GameObject prefabDialog;

		public virtual void Open()
		{
			UI.ShowDialog(prefabDialog);
		}
	}
}
