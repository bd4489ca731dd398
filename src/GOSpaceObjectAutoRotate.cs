/*
 * Spins the object about the z axis in proportion to how far it moved since the last frame, in a
 * direction picked at random at start.
 */
using System;
using UnityEngine;

public class GOSpaceObjectAutoRotate : BrideRia.MonoBehaviour
{
    public bool isOn;
    public float rotateRate = 100;

    Vector3 _dirRotate = Vector3.forward;

    Vector3 _lastPos = Vector3.zero;

    public override void OnStart()
    {
        base.OnStart();
        if(isOn)
        {
            // The int overload of Random.Range excludes 2, so each direction has even odds.
            _dirRotate = UnityEngine.Random.Range(0, 2) != 0 ? Vector3.back : Vector3.forward;
            _lastPos = transform.position;
        }
    }

    
    public void Update()
    {
        if(isOn)
        {
            float dis = Vector3.Distance(transform.position, _lastPos);
            transform.Rotate(_dirRotate * dis * rotateRate);
            _lastPos = transform.position;
        }
    }
}
