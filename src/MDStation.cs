/*
 * Declares an Upgradable station type that adds nothing to its base.
 */
using UnityEngine;

public class MDStation : Upgradable
{
    public MDStation ()
    {
    }
}
