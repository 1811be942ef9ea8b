/*
 * Read-only collection versions of the list helpers: a linear predicate search, a random pick, an
 * ordered random subset and a last-element accessor, all using UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace BradaNo.Tools
{
    public static class ReadOnlyCollectionExtensions
    {
        /// <summary>
        /// Returns the first index whose element satisfies the predicate, or -1 when none does,
        /// which includes an empty collection.
        /// </summary>
        public static int FindIndex<T>(this ReadOnlyCollection<T> collection, Func<T, bool> predicate)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                if(predicate(collection[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        public static T Random<T>(this ReadOnlyCollection<T> collection)
        {
            if (collection == null || collection.Count == 0)
            {
                return default(T);
            }

            int randomIndex = UnityEngine.Random.Range(0, collection.Count);
            return collection[randomIndex];
        }

        /// <summary>
        /// Same selection sampling as the List version: each element is kept with chance
        /// needed/left, giving exactly count items in their original order in a new list. Throws
        /// when count exceeds the collection size.
        /// </summary>
        public static List<T> RandomSubset<T>(this ReadOnlyCollection<T> collection, int count)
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

        /// <summary>
        /// An empty collection makes the index -1, and the indexer throws.
        /// </summary>
        public static T Last<T>(this ReadOnlyCollection<T> collection)
        {
            return collection[collection.Count - 1];
        }
    }
}
