/*
 * An int form of Modifiable that passes the starting value and a two-argument aggregate function
 * to the base.
 */
using BrideRia;
using UnityEngine;

namespace BrideRia
{
    [System.Serializable]
    public class ModifiableInt : Modifiable<int>
    {
        public ModifiableInt(int value, System.Func<int, int, int> aggregateFunction)
            : base(value, aggregateFunction) { }
    }
}
