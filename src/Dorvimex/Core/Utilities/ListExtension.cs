/*
 * Adds an in-place Shuffle to lists that swaps each position in turn with a randomly chosen index
 * anywhere in the list.
 */
using System.Collections.Generic;

namespace Dorvimex.Core.Utilities
{
	/// <summary>
	/// List 延伸
	/// </summary>
	public static class ListExtension
	{		     
	    public static void Shuffle<T>(this List<T> list)
	    {
	        for (int i = 0; i < list.Count; i++)
	        {
	            int pairIndex = Dorvimex.Core.Libraries.RandomGenerator.Instance.Next(0, list.Count);
	            T tmp = list[i];
	            list[i] = list[pairIndex];
	            list[pairIndex] = tmp;
	        }
	    }
	}
}
