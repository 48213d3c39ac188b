using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One step of an InsideMovingPanel: towards the left neighbour or the right one.
/// </summary>
public class InsideMovement
{
	public bool isLeft;
	public Func<InsideMovement, bool> startCheck;
	public Action<InsideMovement, RectTransform> finishCallback;
}

/// <summary>
/// Three cards side by side, the middle one in view, sliding one place per queued step over
/// moveTime: a step goes only if its start check allows it, and when it ends the card that went out
/// on one side has come round to the other, which the finish callback refills.
/// </summary>
public class InsideMovingPanel : MonoBehaviour
{
	public RectTransform realLeftArea;
	public RectTransform realMiddleArea;
	public RectTransform realRightArea;
	public float moveTime = 0.3f;

	private Vector3 m_leftPosition;
	private Vector3 m_middlePosition;
	private Vector3 m_rightPosition;
	private bool m_isPositionSaved;

	private Queue<InsideMovement> m_queue = new Queue<InsideMovement>();
	private InsideMovement m_current;
	private float m_time;

	/// <summary>
	/// Drops the queued steps and puts the cards back in their places.
	/// </summary>
	public void reset()
	{
		if (m_isPositionSaved == false)
		{
			m_isPositionSaved = true;
			m_leftPosition = realLeftArea.localPosition;
			m_middlePosition = realMiddleArea.localPosition;
			m_rightPosition = realRightArea.localPosition;
		}
		m_queue.Clear();
		m_current = null;
		place(0f);
	}

	public void enqueueFunction(bool isRight, Func<InsideMovement, bool> startCheck, Action<InsideMovement, RectTransform> finishCallback)
	{
		m_queue.Enqueue(new InsideMovement { isLeft = !isRight, startCheck = startCheck, finishCallback = finishCallback });
	}

	void Update()
	{
		if (m_current == null)
		{
			while (m_queue.Count > 0 && m_current == null)
			{
				InsideMovement next = m_queue.Dequeue();
				if (next.startCheck == null || next.startCheck(next))
				{
					m_current = next;
					m_time = 0f;
				}
			}
			return;
		}
		m_time += Time.deltaTime;
		float offset = Mathf.Clamp01(m_time / moveTime) * (m_current.isLeft ? 1f : -1f);
		place(offset);
		if (m_time < moveTime)
		{
			return;
		}
		RectTransform changed;
		if (m_current.isLeft)
		{
			changed = realRightArea;
			realRightArea = realMiddleArea;
			realMiddleArea = realLeftArea;
			realLeftArea = changed;
		}
		else
		{
			changed = realLeftArea;
			realLeftArea = realMiddleArea;
			realMiddleArea = realRightArea;
			realRightArea = changed;
		}
		place(0f);
		InsideMovement finished = m_current;
		m_current = null;
		if (finished.finishCallback != null)
		{
			finished.finishCallback(finished, changed);
		}
	}

	/// <summary>
	/// Places the cards moved by offset places (positive towards the right).
	/// </summary>
	private void place(float offset)
	{
		Vector3 step = m_middlePosition - m_leftPosition;
		realLeftArea.localPosition = m_leftPosition + step * offset;
		realMiddleArea.localPosition = m_middlePosition + step * offset;
		realRightArea.localPosition = m_rightPosition + step * offset;
	}
}
