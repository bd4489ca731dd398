/*
 * Shows a random sprite from listSprites at start, at any index below Count. An empty list leaves
 * the sprite unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GOSpaceObjectRandomBody : BrideRia.MonoBehaviour
{
    public SpriteRenderer sprRenderer;
    public List<Sprite> listSprites = new List<Sprite>();

    public override void OnStart()
    {
        base.OnStart();
        if (listSprites.Count > 0)
        {
            sprRenderer.sprite = listSprites[UnityEngine.Random.Range(0, listSprites.Count)];
        }
    }
}
