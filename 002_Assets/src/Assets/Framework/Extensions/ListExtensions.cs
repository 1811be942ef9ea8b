/*
 * In-place shuffles, random picks, ordered random subsets, swapping and duplicate removal for
 * List<T>. All randomness comes from UnityEngine.Random's shared generator, and the seeded
 * variants reseed that shared state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BradaNo.Tools
{
    public static class ListExtensions
    {
        public static void ShuffleWithSeed<T>(this List<T> list, int seed)
        {
            // On an empty list endIndex is -1, so the shuffle loop never runs.
            list.ShuffleRangeWithSeed(0, list.Count - 1, seed);
        }

        /// <summary>
        /// Setting the seed makes the result repeatable for the same seed and range. It also resets
        /// the generator that every other UnityEngine.Random caller uses.
        /// </summary>
        public static void ShuffleRangeWithSeed<T>(this List<T> list, int startIndex, int endIndex, int seed)
        {
            UnityEngine.Random.seed = seed;
            // Fisher–Yates from the top of the range down: position i swaps with a random index in
            // startIndex..i, because Range excludes its upper bound i + 1. Both range bounds are
            // inclusive.
            for (int i = endIndex; i > startIndex; i--)
            {
                int randomIndex = UnityEngine.Random.Range(startIndex, i + 1);
                T item = list[randomIndex];
                list[randomIndex] = list[i];
                list[i] = item;
            }
        }

        public static void Shuffle<T>(this List<T> list)
        {
            list.ShuffleRange(0, list.Count - 1);
        }

        public static void ShuffleRange<T>(this List<T> list, int startIndex, int endIndex)
        {
            for (int i = endIndex; i > startIndex; i--)
            {
                int randomIndex = UnityEngine.Random.Range(startIndex, i + 1);
                T item = list[randomIndex];
                list[randomIndex] = list[i];
                list[i] = item;
            }
        }

        public static T Random<T>(this List<T> collection)
        {
            if (collection == null || collection.Count == 0)
            {
                return default(T);
            }

            int randomIndex = UnityEngine.Random.Range(0, collection.Count);
            return collection[randomIndex];
        }

        /// <summary>
        /// Selection sampling: one pass keeps element i with chance needed/left, so exactly count
        /// items come out, in their original order. For example, with 5 items and count 2 the first
        /// is kept with chance 2/5, and once needed equals left every remaining item is taken.
        /// </summary>
        public static List<T> RandomSubset<T>(this List<T> collection, int count)
        {
            if (collection.Count < count)
            {
                throw new ArgumentOutOfRangeException("count > collection.Count");
            }

            List<T> result = new List<T>(count);
            for (int i = 0, selected = 0; i < collection.Count && selected < count; i++)
            {
                int left = collection.Count - i;
                int needed = count - selected;

                if (UnityEngine.Random.Range(0, left) % left < needed)
                {
                    selected++;
                    result.Add(collection[i]);
                }
            }

            return result;
        }

        public static void Swap<T>(this List<T> collection, int firstIndex, int secondIndex)
        {
            T temp = collection[firstIndex];
            collection[firstIndex] = collection[secondIndex];
            collection[secondIndex] = temp;
        }

        public static T Last<T>(this List<T> collection)
        {
            return collection[collection.Count - 1];
        }

        /// <summary>
        /// Keeps the first occurrence of each value. For each i, it scans from the end down to i +
        /// 1 and removes equal items, so a removal at j never shifts an index still to be checked.
        /// Returns how many items were removed; lists with fewer than two items return 0. Cost is
        /// quadratic in the list length.
        /// </summary>
        public static int RemoveDuplicates<T>(this List<T> collection)
        {
            if (collection.Count < 2)
                return 0;

            int count = 0;
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < collection.Count - 1; i++)
            {
                for (int j = collection.Count - 1; j > i; j--)
                {
                    if (comparer.Equals(collection[i], collection[j]))
                    {
                        collection.RemoveAt(j);
                        count++;
                    }
                }
            }
            return count;
        }
    }
}
