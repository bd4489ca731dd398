// Plain stand-in for the Unity engine (UnityEngine): Random over System.Random.Shared.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // max is excluded.
        public static int Range(int min, int max) => min < max ? System.Random.Shared.Next(min, max) : min;

        // max is included.
        public static float Range(float min, float max) => min + value * (max - min);

        public static float value => (float)System.Random.Shared.NextDouble();

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = 2 * Math.PI * System.Random.Shared.NextDouble(), r = Math.Sqrt(System.Random.Shared.NextDouble());
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }
    }
}
