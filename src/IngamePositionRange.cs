using UnityEngine;
using Dorvimex.Game.Utilities;

/// <summary>
/// Where the heroes of one row (front, middle, rear) stand, from the side's pivot: the row's
/// heroes are spread evenly from min to max, a single one in the middle.
/// </summary>
[System.Serializable]
public class IngamePositionRange
{
	public IngamePosition ingamePosition;
	public float min;
	public float max;

	public float getPosition(int index, int count)
	{
		if (count <= 1) {
			return (min + max) * 0.5f;
		}
		return min + (max - min) * index / (count - 1);
	}
}
