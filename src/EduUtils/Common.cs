/*
 * Shuffles and prints lists with Unity's random and debug log.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        public static void randomizeList<T>(this List<T> list)
        {
            randomizeList(ref list);
        }

        /// <summary>
        /// Shuffles the list in place.
        /// </summary>
        public static void randomizeList<T>(ref List<T> list)
        {
            // Fisher-Yates from the end: slot i swaps with a random j in 0..i, which may be i
            // itself because the upper bound is exclusive. Lists of zero or one item stay
            // unchanged.
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
        }

        public static void printList<T>(this List<T> list)
        {
            Debug.Log(string.Join(", ", list));
        }
    }
}
