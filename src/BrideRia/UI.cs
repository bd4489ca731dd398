/*
 * Instantiates dialog prefabs under the scene's Canvas and stretches them to fill it. The Show
 * helpers pick a prefab from the Game.UI instance and fill in the content text. Every helper goes
 * through ShowDialog and returns the prefab's Dialog component.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BrideRia
{
	public class UI : MonoBehaviour
	{
		public GameObject 	prefabIndicator;
		public GameObject	prefabDialog;
		public GameObject	prefabConfirm;
		public GameObject 	prefabAlert;
		public GameObject	prefabTips;

		/// <summary>
		/// A null prefab falls back to the default dialog prefab, and a null parent falls back to
		/// the object named Canvas.
		/// </summary>
		public static Dialog ShowDialog(GameObject prefab = null, GameObject parent = null)
		{
			if(prefab == null)
			{
				prefab = Game.UI.prefabDialog;
			}

			if(parent == null)
			{
				parent = DefaultCanvas();
			}

			GameObject go = Object.Instantiate(prefab);
			go.SetActive(true);
			go.transform.SetParent(parent.transform);
			RectTransform rt = go.GetComponent<RectTransform>();
			// Zero insets followed by full anchors make the dialog cover its parent exactly. The
			// scale is reset because SetParent keeps the world scale.
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
			rt.anchorMin = new Vector2(0, 0);
			rt.anchorMax = new Vector2(1, 1);
			rt.localScale = new Vector3(1, 1, 1);
			return go.GetComponent<Dialog>();
		}

		//find canvas
		public static GameObject DefaultCanvas()
		{
			return  GameObject.Find("Canvas");
		}

		//show indicator
		public static Dialog ShowIndicator(GameObject parent = null)
		{
			GameObject prefabIndicator = Game.UI.prefabIndicator;
			Dialog dlg = UI.ShowDialog(prefabIndicator, parent);
			return dlg;
		}

		public static Dialog ShowTips(string text, GameObject prefab = null)
		{
			if(prefab == null)
			{
				prefab = Game.UI.prefabTips;
			}

			Dialog dlg = UI.ShowDialog(prefab);
			// The prefab must carry a Dialog whose textContent was found, or this dereference
			// throws.
			dlg.textContent.text = text;
			return dlg;
		}


		public static Dialog ShowAlert(string text)
		{
			Dialog dlg = UI.ShowDialog(Game.UI.prefabAlert);
			dlg.textContent.text = text;
			return dlg;
		}

		public static Dialog ShowConfirm(string text)
		{
			Dialog dlg = UI.ShowDialog(Game.UI.prefabConfirm);
			dlg.textContent.text = text;
			return dlg;
		}
	}
}
