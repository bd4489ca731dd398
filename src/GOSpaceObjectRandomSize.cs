/*
 * Sets a random uniform x and y scale between minScale and maxScale at start, replacing any
 * earlier scale; z stays 1.
 */
using System;
using UnityEngine;

public class GOSpaceObjectRandomSize : BrideRia.MonoBehaviour
{
    public float minScale = 0.8f;
    public float maxScale = 1.2f;

    public override void OnStart()
    {
        base.OnStart();
        var s = UnityEngine.Random.Range(minScale, maxScale);
        transform.localScale = new Vector3(s, s, 1);
    }
}
