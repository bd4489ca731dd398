/*
 * Drops the object from a random x in [-3.5, 3.5] at y 7.5 to a point within one unit of that x at
 * y -7.5. Its speed is random between minSpeed and maxSpeed, is scaled each frame by
 * SpaceObjectManager.ModifySpeed, and the object is destroyed once it passes the end point. The
 * two notification handlers shrink it to zero and grow it back to its start scale over one second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

class GOSpaceObjectMoveTopDown : BrideRia.MonoBehaviour
{
    protected Vector3 velocity;
    protected Vector3 startPos;
    protected Vector3 endPos;
    float distance;
    public float minSpeed = 1.5f;
    public float maxSpeed = 2.0f;
    protected Vector3 orgScale;

    public override void OnAwake()
    {
        base.OnAwake();
    }

    void OnDestroy()
    {
    }

    public override void OnStart()
    {
        base.OnStart();
        float x = UnityEngine.Random.Range(-3.5f, 3.5f);
        float y = 7.5f;
        startPos = new Vector3(x, y, -10);

        x = UnityEngine.Random.Range(x-1f, x+1f);
        y = -7.5f;
        endPos = new Vector3(x, y, -10);

        velocity = (endPos - startPos).normalized* UnityEngine.Random.Range(minSpeed, maxSpeed);
        transform.position = startPos;

        distance = Vector3.Distance(endPos, startPos);

        orgScale = transform.localScale;
    }

    public void Update ()
    {
        Vector3 delta = Time.deltaTime * velocity * (float)SpaceObjectManager.ModifySpeed.ModifiedValue;
        transform.position += delta;

        // For example, a start x of 0 and an end x of 1 give a distance of about 15.03.
        if (Vector3.Distance(transform.position, startPos) > distance)
        {
            Destroy(gameObject);
        }
    }

    public void OnNotifyShipEnterPlanet(object obj)
    {
        transform.DOScale(Vector3.zero, 1.0f);
    }

    public void OnNotifyShipLeavePlanet(object obj)
    {
        transform.DOScale(orgScale, 1.0f);
    }
}
