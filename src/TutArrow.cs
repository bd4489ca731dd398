using Escape;
using UnityEngine;

using BrideRia;

public class TutArrow : BrideRia.MonoBehaviour {
    private TutArrowDirection _direction = TutArrowDirection.Down;

    public override void OnStart()
    {
        base.OnStart();
    }

    void OnEnable()
    {
        // This re-plays the last direction on every enable, so the arrow keeps its direction after
        // being hidden and shown.
        SetArrowDirection(_direction);
    }


    void OnDisable()
    {
        
    }

    /// <summary>
    /// Plays the animation for the given arrow direction.
    /// </summary>
    /// <param name = "dir"></param>
    public void SetArrowDirection(TutArrowDirection dir)
    {
        _direction = dir;
        // The animator needs a state named after each TutArrowDirection value.
        animator.Play(dir.ToString());
    }
}
