/*
 * Runs a popup's lifecycle. On awake it finds the Content and Mask children, their
 * OpenCloseAnimator components and the two texts, and wires up any Confirm, Cancel and Close
 * buttons it finds. OnStart calls Open, and the dialog counts as opened only when the content open
 * animation reports that it has finished. Close plays the closing animations and destroys the
 * GameObject when the content clip ends, while the status flags stop repeated clicks from closing
 * it twice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
	public class Dialog : MonoBehaviour
	{
		public Text		textTitle;
		public Text		textContent;

		public System.Action actionConfirm;
		public System.Action actionCancel;

		/// <summary>
		/// Read only in OnAwake, so changing it later neither adds nor removes the mask button.
		/// </summary>
		public bool		touchOutsideClose = true;
		//ui
		protected GameObject goContent;
		protected GameObject goMask;

		protected OpenCloseAnimator animatorContent;
		protected OpenCloseAnimator animatorMask;
		//status
		protected bool _openCalled;
		bool _closeCalled;
		bool _aniClosing;

		public override void OnAwake()
		{
			goContent = gameObject.FindChild("Content");
			goMask = gameObject.FindChild("Mask");

			animatorContent = goContent.GetComponent<OpenCloseAnimator>();
			animatorMask = goMask.GetComponent<OpenCloseAnimator>();

			textTitle = goContent.GetComponentOnChild<Text>("TextTitle");
			textContent = goContent.GetComponentOnChild<Text>("TextContent");
			//init button
			Button buttonConfirm = goContent.GetComponentOnChild<Button>("ButtonConfirm");

			if(buttonConfirm != null)
			{
				buttonConfirm.onClick.AddListener(OnButtonConfirm);
			}

			Button buttonCancel = goContent.GetComponentOnChild<Button>("ButtonCancel");

			if(buttonCancel != null)
			{
				buttonCancel.onClick.AddListener(OnButtonCancel);
			}

			Button buttonClose = goContent.GetComponentOnChild<Button>("ButtonClose");

			if(buttonClose != null)
			{
				buttonClose.onClick.AddListener(OnButtonClose);
			}

			if(touchOutsideClose)
			{
				Button maskButton = goMask.AddComponent<Button>();
				maskButton.transition = Selectable.Transition.None;
				maskButton.onClick.AddListener(()=>
				{
					// Mask taps are ignored until the open animation has finished, and ignored
					// again once closing has begun.
					if(!_openCalled || _closeCalled || _aniClosing)
					{
						return;
					}

					Close();
				});
			}
		}

		//Call by sub class or other scripts
		public virtual void Open()
		{
			//play open animation
			if(animatorContent != null)
			{
				animatorContent.actionOpened = () =>
				{
					_openCalled = true;
				};

				animatorContent.Open();
			}
			else
			{
				_openCalled = true;
			}

			if(animatorMask != null)
			{
				animatorMask.Open();
			}
		}

		//Call by sub class or other scripts
		public virtual void Close()
		{
			if(_closeCalled || _aniClosing)
			{
				return;
			}

			// If the dialog never finished opening, or has no content animator, there is nothing
			// to animate back, so it is destroyed at once.
			if(!_openCalled || animatorContent == null)
			{
				_closeCalled = true;
				Destroy(gameObject);
				return;
			}

			if(animatorContent != null)
			{
				_aniClosing = true;
				animatorContent.Close();
				// Assigned after Close starts, but it fires later from the clip's animation event,
				// and it sets _closeCalled before destroying.
				animatorContent.actionClosed = () =>
				{
					_closeCalled = true;
					Destroy(gameObject);
				};
			}

			if(animatorMask != null)
			{
				animatorMask.Close();
			}
		}

		public override void OnStart()
		{
			//play open animation
			Open();
		}

		public virtual void OnButtonClose()
		{
			Close();
		}

		public virtual void OnButtonConfirm()
		{
			// Confirm and Cancel both run their callback first and then close; a null callback
			// just closes.
			if(actionConfirm != null)
			{
				actionConfirm();
			}

			Close();
		}

		public virtual void OnButtonCancel()
		{
			if(actionCancel != null)
			{
				actionCancel();
			}

			Close();
		}
	}
}
