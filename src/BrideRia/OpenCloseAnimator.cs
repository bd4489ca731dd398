/*
 * Plays named open and close Animator states. When an animation event reports that a clip has
 * ended, it sets the matching finished flag and invokes that state's callback; Dialog uses these
 * callbacks to track its own state.
 */
using System;
using UnityEngine;

namespace BrideRia
{
	public class OpenCloseAnimator : MonoBehaviour
	{
		//Animation of pop open
		public string 		animationOpen = "PopOpen";
		//Animation of pop close
		public string		animationClose = "PopClose";

		protected Animator 	animator;
		public bool 		openAnimationFinished;
		public bool 		closeAnimationFinished;

		//Call by 动画事件
		public System.Action actionOpened;
		//Call by 动画事件
		public System.Action actionClosed;

		public override void OnAwake()
		{
			animator = GetComponent<Animator>();
		}

		public void Open()
		{
			// Rebind resets the Animator, so each call restarts the state from the beginning.
			animator.Rebind();
			animator.Play(animationOpen);
		}

		public void Close()
		{
			animator.Rebind();
			animator.Play(animationClose);
		}
			
		public void OnAnimationFinished(AnimationEvent e)
		{
			// The event's state name picks the branch, and any other state is ignored.
			if(e.animatorStateInfo.IsName(animationOpen))
			{
				openAnimationFinished = true;
				if(actionOpened != null)
				{
					actionOpened();
				}
			}
			else if(e.animatorStateInfo.IsName(animationClose))
			{
				closeAnimationFinished = true;
				if(actionClosed != null)
				{
					actionClosed();
				}
			}
		}
	}
}
