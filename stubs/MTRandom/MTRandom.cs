// Working replacement for the MTRandom (Mersenne Twister) class, over System.Random.
using System;

public class MTRandom
{
    readonly Random random = new Random();

    // Both ends included.
    public int Range(int min, int max) { return max < min ? min : random.Next(min, max + 1); }

    public float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
}
