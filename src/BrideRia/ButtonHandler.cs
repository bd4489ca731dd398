/*
 * Base for click handlers: OnClick does nothing unless overridden.
 */
using UnityEngine;
using BrideRia;

namespace BrideRia
{
	public class ButtonHandler : MonoBehaviour {

		public GameObject button;

		public virtual void OnClick(){}
	}
}
