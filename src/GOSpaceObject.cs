/*
 * Base class for tappable space objects. A tap disables the collider when tapToRemove is set,
 * replays the body's tap animation from its start, and destroys the object after removeDelay
 * seconds, which subclasses may change.
 */
using System;
using UnityEngine;

public class GOSpaceObject : BrideRia.MonoBehaviour
{
    public SpaceObjectManager.SpaceObjectInfo soInfo;

    public GameObject body;
    protected Collider _collider;

    public bool tapToRemove = true;
    public string tapAnimationName = "GOSpaceBody_OnTap";

    protected float removeDelay = 5;


    public override void OnAwake()
    {
        base.OnAwake();
        _collider = GetComponent<Collider>();
    }

    public virtual void OnTap()
    {
        if(tapToRemove)
        {
            _collider.enabled = false;
        }
        Animator anim = body.GetComponent<Animator>();
        if (anim && !string.IsNullOrEmpty(tapAnimationName))
        {
            anim.Play(tapAnimationName, -1, 0);
        }
        Destroy(gameObject, removeDelay);
    }

    /// <summary>
    /// x is uniform in [minX, maxX], while y and z are fixed at 6 and 10.
    /// </summary>
    public Vector3 randomStartPos(float minX = -3.5f, float maxX = 3.5f)
    {
        float x = UnityEngine.Random.Range(minX, maxX);
        float y = 6;
        return new UnityEngine.Vector3(x, y, 10);
    }
}
