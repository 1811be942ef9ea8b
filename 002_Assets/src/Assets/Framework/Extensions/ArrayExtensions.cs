/*
 * Extension methods on arrays, most of which forward to System.Array, plus helpers for slicing,
 * dropping nulls, removing by index and picking a random element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace BradaNo.Tools
{
    public static class ArrayExtensions {

        public static bool Contains<T>(this T[] array, T value) {
            return (Array.IndexOf(array, value) != -1);
        }

        public static int IndexOf<T>(this T[] array, T value) {
            return Array.IndexOf(array, value);
        }

        public static int FindIndex<T>(this T[] array, System.Predicate<T> match) {
            return Array.FindIndex(array, match);
        }

        /// <summary>
        /// Copies from startIndex through the last element. A startIndex equal to Length gives len
        /// 0 and an empty array.
        /// </summary>
        public static T[] SubArray<T>(this T[] array, int startIndex) {
            return SubArray(array, startIndex, array.Length - 1);
        }

        /// <summary>
        /// Both bounds are inclusive: startIndex 2 and endIndex 4 give len 3.
        /// </summary>
        public static T[] SubArray<T>(this T[] array, int startIndex, int endIndex) {
            int len = endIndex - startIndex + 1;
            T[] result = new T[len];
            Array.Copy(array, startIndex, result, 0, len);
            return result;
        }

        public static void Sort<T>(this T[] array) {
            Array.Sort(array);
        }

        public static System.Collections.ObjectModel.ReadOnlyCollection<T> AsReadOnly<T>(this T[] array) {
            return Array.AsReadOnly(array);
        }

        /// <summary>
        /// Counts the non-null entries first. If none are null, the same array instance is
        /// returned; otherwise a new, shorter array keeps the non-null entries in their original
        /// order.
        /// </summary>
        public static T[] RemoveNullEntries<T>(this T[] array) where T : class
        {
            int count = 0;
            for (int i = 0; i < array.Length; i++)
            {
                if (!EqualityComparer<T>.Default.Equals(array[i], null))
                    count++;
            }

            if (count == array.Length)
                return array;

            T[] result = new T[count];
            int index = 0;
            for (int i = 0; i < array.Length; i++)
            {
                if (!EqualityComparer<T>.Default.Equals(array[i], null))
                    result[index++] = array[i];
            }

            return result;
        }

        /// <summary>
        /// Not an extension method: it takes the array by ref and replaces it with a new array one
        /// element shorter, shifting the elements after index down by one. For example, removing
        /// index 1 from {a, b, c} gives {a, c}.
        /// </summary>
        public static void RemoveAt<T>(ref T[] array, int index)
        {
            T[] result = new T[array.Length - 1];
            for (int i = 0; i < index; i++)
            {
                result[i] = array[i];
            }
            for (int i = index; i < array.Length - 1; i++)
            {
                result[i] = array[i + 1];
            }
            array = result;
        }

        public static T Last<T>(this T[] array)
        {
            return array[array.Length - 1];
        }

        public static T Last<T>(ref T[] array)
        {
            return array[array.Length - 1];
        }

        /// <summary>
        /// A null or empty array gives default(T). The int overload of Range excludes its upper
        /// bound, so every index from 0 to Length - 1 can be picked.
        /// </summary>
        public static T Random<T>(this T[] array)
        {
            if (array == null || array.Length == 0)
            {
                return default(T);
            }

            int randomIndex = UnityEngine.Random.Range(0, array.Length);
            return array[randomIndex];
        }
    }
}
