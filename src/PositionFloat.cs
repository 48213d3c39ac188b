using System;

/// <summary>
/// A unit's x position as a sort key: ordered by position, and two different keys never count as
/// equal, so units standing at the same x can share a sorted list.
/// </summary>
public class PositionFloat : IComparable<PositionFloat>
{
	private static int s_nextOrder;
	private readonly int m_order = s_nextOrder++;

	public float Pos;

	public int CompareTo(PositionFloat other)
	{
		int result = Pos.CompareTo(other.Pos);
		return (result != 0) ? result : m_order.CompareTo(other.m_order);
	}
}
