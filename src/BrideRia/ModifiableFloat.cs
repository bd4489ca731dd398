/*
 * A float form of Modifiable that passes the starting value and a two-argument aggregate function
 * to the base.
 */
using System;
using UnityEngine;

namespace BrideRia
{
    [System.Serializable]
    public class ModifiableFloat : Modifiable<float>
    {
        public ModifiableFloat(float value, System.Func<float, float, float> aggregateFunction)
            : base(value, aggregateFunction) { }
    }
}
