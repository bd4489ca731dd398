/*
 * Restarts the card reveal by playing the animator's "NewCard" state.
 */
using UnityEngine;
using BrideRia;

public class GOCardLooter : BrideRia.MonoBehaviour {

    public void AnimationNextCard()
    {
        animator.Play("NewCard");
    }
}
