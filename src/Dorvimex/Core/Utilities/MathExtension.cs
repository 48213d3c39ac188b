/*
 * Returns the middle value of three integers by clamping c between the smaller and larger of a and
 * b.
 */
using System;

namespace Dorvimex.Core.Utilities
{
	/// <summary>
	/// 數字運算的函式
	/// </summary>
	public static class MathExtension
	{
		public static int MiddleOfThree(int a, int b, int c)
		{
			int min = Math.Min(a, b);
			int max = Math.Max(a, b);
			if (max >= c && c >= min)
				return c;
			else if(c >= max)
				return max;
			else
				return min;
		}
	}
}
