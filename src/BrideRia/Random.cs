/*
 * Shuffles lists and picks random subsets, using one lazily created MTRandom that every call
 * shares.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrideRia
{
    public class Random
    {

        static MTRandom _random;

        static MTRandom random
        {
            get
            {
                if (_random != null)
                {
                    return _random;
                }
                var ret = new MTRandom();
                _random = ret;
                return ret;
            }
        }

        public static void ShuffleList<T>(List<T> list)
        {
            int i, count = list.Count;
            for (i = 0; i < count; i++)
            {
                // Each position is swapped with the index that Range(i, count - 1) draws, so a
                // slot is not touched again once the loop has passed it. An empty list skips the
                // loop.
                int id = random.Range(i, count - 1);
                T tmp = list[i];
                list[i] = list[id];
                list[id] = tmp;
            }
        }

        public static List<T> randomeElementsFrom<T>(List<T> list, int count)
        {
            // The shuffle runs on a copy, so the input list is left as it is. GetRange throws if
            // count exceeds the list size.
            var tempList = new List<T>(list);
            ShuffleList(tempList);
            return tempList.GetRange(0, count);
        }
    }
}
