using System;
using System.Collections.Generic;

namespace Dorvimex.Core.Libraries
{
    /// <summary>
    /// The one random source shared by the game, with helpers that pick from lists.
    /// </summary>
    public class RandomGenerator : Random
    {
        public static readonly RandomGenerator Instance = new RandomGenerator();

        /// <summary>
        /// One element picked at random; throws when the list is empty.
        /// </summary>
        public static T Generate<T>(List<T> list)
        {
            return list[Instance.Next(0, list.Count)];
        }

        /// <summary>
        /// n distinct positions of the list picked at random, in list order; the whole list (as a
        /// new list) when it holds n or fewer.
        /// </summary>
        public static List<T> GetRandomNElementsFromList<T>(List<T> list, int n)
        {
            var result = new List<T>();
            var left = list.Count;
            for (int i = 0; i < list.Count && n > 0; i++, left--) {
                if (Instance.Next(0, left) < n) {
                    result.Add(list[i]);
                    n--;
                }
            }
            return result;
        }

        public static float nextFloat(float min, float max)
        {
            return min + (float)Instance.NextDouble() * (max - min);
        }
    }
}
