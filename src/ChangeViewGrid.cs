/*
 * Runs a paged carousel over the children of Grid. Only the current page is kept active, and Grid
 * slides sideways by one cell width plus spacing for each step. Swipes in OnPointerUp and calls to
 * GoNextItem or GoPreviousItem only enqueue a move. Update runs one queued move at a time, only
 * while no slide is in progress; that move updates m_itemIndex, switches pages on and off, and
 * starts a slide coroutine that calls endOfMove when it finishes. Initialize must run first,
 * because it builds the page list and the queue and sets the flag Update checks. An optional lock
 * index stops forward moves past a chosen page.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeViewGrid : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public RectTransform Grid;
	public GridLayoutGroup GridLayout;
	public float MoveSpeed = 60f;
	/// <summary>
	/// The slide coroutines set this for the length of a slide, and Update holds queued moves back
	/// while it is true.
	/// </summary>
	public bool m_isRunning;
	public System.Action MovingAction;
	public System.Action ReachLockIndexAction;

	/// <summary>
	/// Index of the current page in m_dataList. The move actions, MoveToIndex, ResetGrid and
	/// insertObj change it.
	/// </summary>
	private int m_itemIndex;

	private List<GameObject> m_dataList = new List<GameObject> ();
	/// <summary>
	/// Pending move actions. Initialize creates the queue and OnEnable replaces it, and each
	/// replacement drops any moves still waiting.
	/// </summary>
	private Queue<System.Action> m_moveQueue; 
	public LayoutType Type;

	/// <summary>
	/// Smallest horizontal drag, in pointer screen units, that counts as a swipe. With 40, a 30
	/// unit drag moves nothing.
	/// </summary>
	public float MinScrollPageThreshold = 40;

    public Vector2 ResetPosition = Vector2.zero;

	/// <summary>
	/// While the lock is on, forward moves and MoveToIndex cannot go past m_lockIndex.
	/// </summary>
	bool m_isLockIndex;
	int m_lockIndex;

	/// <summary>
	/// When these events have listeners set in the editor, a swipe invokes them instead of queuing
	/// the built-in move.
	/// </summary>
	public UnityEvent customMoveNext;
	public UnityEvent customMovePrevious;


	/// <summary>
	/// Set only when Initialize finds a Grid; until then Update ignores the queue.
	/// </summary>
	bool isInit;

	public int CurrentItemIndex { get { return m_itemIndex;} }
	public int HeadIndex { get { return 0; } }
	public int TailIndex { get { return m_dataList.Count-1; } }

	/// <summary>
	/// Next index, clamped to TailIndex. At the tail it equals m_itemIndex, which moveNextAction
	/// reads as no move. With an empty list TailIndex is -1, so this gives -1 and nothing moves
	/// either.
	/// </summary>
	int m_nextItemIndex { get { 
			if (m_itemIndex >= TailIndex)
				return TailIndex;
			return m_itemIndex + 1; 
	} }

	/// <summary>
	/// Previous index, clamped to 0. At the head it equals m_itemIndex, so movePreviousAction
	/// returns without moving.
	/// </summary>
	int m_previousItemIndex { get {
			if (m_itemIndex <= HeadIndex)
				return HeadIndex;
			return m_itemIndex - 1; 
	} }

    protected virtual void Awake() {
    }

    protected virtual void Start() {
    }

    protected virtual void Update() {
        // The slide coroutine sets m_isRunning before its first yield, so the flag is already true
        // when the move action returns, and the next queued move waits for the slide to end.
        if(isInit && !m_isRunning) {
            if(m_moveQueue.Count > 0) {
                System.Action _Action = m_moveQueue.Dequeue();
                _Action();
            }
        }
    }

    public virtual void Initialize() {
        // A repeat call rebuilds the list and sends the index back to 0. On the first call,
        // children are appended to the list the field already holds.
        if (isInit) {
            m_dataList = new List<GameObject>();
            m_itemIndex = 0;
        }
        // A fresh queue discards any moves still waiting.
        m_moveQueue = new Queue<System.Action>();
        if (Grid == null) {
            return;
        }
        // Page 0 sits at the origin; MoveToIndex relies on this when it places page n at minus n
        // steps.
        Grid.anchoredPosition = Vector3.zero;
        // Pages are taken in child order, so sibling order sets page order.
        for (int i = 0; i < Grid.transform.childCount; i++) {
            GameObject go = Grid.transform.GetChild(i).gameObject;
            if (go != null) {
                m_dataList.Add(go);
            }
        }
        isInit = true;
    }

    protected virtual void OnEnable()
    {
        // After a re-enable, pages are hidden one frame later and any moves queued before the
        // disable are dropped.
        if (isInit)
        {
            //因為動態生成 所以畫面在onable的時候會還沒生成 所以得等到下一個frame 也不會on disable
            CoroutineRunner.Instance.StartCoroutine(LateDisableItems());
            m_moveQueue = new Queue<System.Action>();
        }
    }

    public void resetDataList() {
        m_dataList = new List<GameObject>();
    }

    /// <summary>
    /// Inserting at the head shifts every page up by one, so the index is raised to keep pointing
    /// at the same page. Grid's position is not changed.
    /// </summary>
    public void insertObj(GameObject obj,bool isHead) {
        if (isHead) {
            m_dataList.Insert(0, obj);
            m_itemIndex += 1;
        }
        else {
            m_dataList.Add(obj);
        }
        
    }
    

    IEnumerator LateDisableItems()
	{
		// Waits for the end of the frame, then leaves only the current page active.
		yield return new WaitForEndOfFrame ();
		for (int i = 0; i < m_dataList.Count; i++) 
		{
			if (i != m_itemIndex) 
			{
				if (m_dataList [i] != null) 
				{
					m_dataList[i].SetActive (false);
				}
			} 
			else 
			{
				if (m_dataList [i] != null) {
					m_dataList [i].SetActive (true);
				}
			}
		}
		// A layout group ignores inactive children, so it is switched off after hiding. Otherwise
		// it could repack the one active page into the first cell.
		this.GridLayout.enabled = false;
	}

    /// <summary>
    /// 重置Grid位置,callback中使用。
    /// </summary>
    public void ResetGrid()
	{
		if (Grid == null) {
			return;
		}
		// Only the index and position change; which pages are active is left as it was.
		m_itemIndex = 0;
		Grid.anchoredPosition3D = new Vector3 (ResetPosition.x, ResetPosition.y, 0);
	}

    protected virtual void moveNextAction()
    {
        if (m_nextItemIndex > m_itemIndex)
        {
            // For example, with the lock at 2 and the current page at 2, next is 3, so nothing
            // happens.
            if (m_isLockIndex && m_nextItemIndex > m_lockIndex)
                return;

            // Fires whenever this step lands on m_lockIndex, whether or not the lock is on.
            if (m_nextItemIndex == m_lockIndex && ReachLockIndexAction != null)
                ReachLockIndexAction();

            // Hides the page before the old one. The old current page stays visible during the
            // slide, and endOfMove hides it afterwards.
            if (m_previousItemIndex != m_itemIndex)
                m_dataList[m_previousItemIndex].SetActive(false);

            m_dataList[m_nextItemIndex].SetActive(true);
            m_itemIndex = m_nextItemIndex;
            if (onChangeIndexCallback != null)
            {
                onChangeIndexCallback(m_itemIndex);
            }
        }
        else
        {
            return;
        }

        // With LeftToRight, going forward slides Grid toward negative x (moveRight); RightToLeft
        // reverses both directions.
        if (Type == LayoutType.LeftToRight)
        {
            CoroutineRunner.Instance.StartCoroutine(moveRight());
        }
        else if (Type == LayoutType.RightToLeft)
        {
            CoroutineRunner.Instance.StartCoroutine(moveLeft());
        }

        // Fires right after the slide starts, not when it ends.
        if (MovingAction != null)
        {
            MovingAction();
        }
    }
    

	/// <summary>
	/// Slides Grid toward negative x by one cell width plus horizontal spacing, split into
	/// MoveSpeed equal steps, one per physics step. Example: cell 300, spacing 20 and MoveSpeed 60
	/// give a distance of 320 and steps of about 5.33, so roughly 60 fixed updates.
	/// </summary>
	IEnumerator moveRight()
	{
		if (GridLayout == null||Grid==null) {
			yield break;
		}
		Vector2 finalPos = Grid.anchoredPosition - new Vector2 (GridLayout.cellSize.x, 0);
		finalPos = finalPos - new Vector2 (GridLayout.spacing.x, 0);
		m_isRunning = true;
		var moveX = Mathf.Abs (finalPos.x - Grid.anchoredPosition.x) / MoveSpeed;
		while (Grid.anchoredPosition.x > finalPos.x) {
			Grid.anchoredPosition -= new Vector2 (moveX, 0);
			// The last step can overshoot, so Grid is set exactly on the target. This also writes
			// y as finalPos.y and z as 0.
			if (Grid.anchoredPosition.x <= finalPos.x) {
				Grid.anchoredPosition3D = (new Vector3 (finalPos.x, finalPos.y, 0));
			}
			yield return new WaitForFixedUpdate ();
		}
		// Clearing the flag before endOfMove lets Update start the next queued move on a later
		// frame.
		m_isRunning = false;
		endOfMove ();
		yield return null;
	}

    protected virtual void movePreviousAction()
    {
        // Runs only when an earlier page exists. Unlike the forward move, no lock check applies
        // here.
        if (m_previousItemIndex < m_itemIndex)
        {
            // Hides the page after the old one; the old current page stays visible until
            // endOfMove.
            if (m_nextItemIndex != m_itemIndex)
                m_dataList[m_nextItemIndex].SetActive(false);

            m_dataList[m_previousItemIndex].SetActive(true);
            m_itemIndex = m_previousItemIndex;
            if (onChangeIndexCallback != null){
                onChangeIndexCallback(m_itemIndex);
            }
        }
        else
        {
            return;
        }

        if (Type == LayoutType.LeftToRight)
        {
            CoroutineRunner.Instance.StartCoroutine(moveLeft());
        }
        else if (Type == LayoutType.RightToLeft)
        {
            CoroutineRunner.Instance.StartCoroutine(moveRight());
        }

        if (MovingAction != null)
        {
            MovingAction();
        }
    }

    /// <summary>
    /// Mirror of moveRight: slides Grid toward positive x by one cell width plus spacing.
    /// </summary>
    IEnumerator moveLeft()
	{
		if (GridLayout == null||Grid ==null) {
			yield break;
		}

		Vector2 finalPos = Grid.anchoredPosition + new Vector2 (GridLayout.cellSize.x, 0);
		finalPos = finalPos + new Vector2 (GridLayout.spacing.x, 0);
		var moveX = Mathf.Abs (finalPos.x - Grid.anchoredPosition.x) / MoveSpeed;
		m_isRunning = true;
		while (Grid.anchoredPosition.x < finalPos.x) {
            Grid.anchoredPosition += new Vector2 (moveX, 0);
			if (Grid.anchoredPosition.x >= finalPos.x) {
				Grid.anchoredPosition3D = (new Vector3 (finalPos.x, finalPos.y, 0));
			}
			yield return new WaitForFixedUpdate ();
		}
        m_isRunning = false;
        endOfMove ();
        yield return null;
	}

    /// <summary>
    /// 放入moveQueue中
    /// </summary>
    public virtual void GoNextItem()
    {
        // The move is only queued, so several calls in a row play one after another as each slide
        // finishes.
        m_moveQueue.Enqueue(moveNextAction);
    }

    /// <summary>
    /// 放入moveQueue中
    /// </summary>
    public virtual void GoPreviousItem()
    {
        m_moveQueue.Enqueue(movePreviousAction);
    }

    /// <summary>
    /// Jumps straight to a page with no slide and no queue, at x = minus index times (cell +
    /// spacing). Example: index 2, cell 300 and spacing 20 give x = -640.
    /// </summary>
    public void MoveToIndex(int index)
    {
        if (GridLayout == null || Grid == null)
        {
            return;
        }
        // An index at or beyond the page count is ignored.
        if (index < m_dataList.Count)
        {
            if (m_isLockIndex && index > m_lockIndex)
                return;

            m_itemIndex = index;
            float finalPos_x = m_itemIndex * (GridLayout.cellSize.x + GridLayout.spacing.x) * -1;

            Grid.anchoredPosition = new Vector2(finalPos_x, Grid.anchoredPosition.y);
            if (MovingAction != null)
            {
                MovingAction();
            }
            // Compares the new index with the lock, the same check moveNextAction
            // makes before a step.
            if (m_itemIndex == m_lockIndex && ReachLockIndexAction != null)
                ReachLockIndexAction();

            if (onChangeIndexCallback != null)
            {
                onChangeIndexCallback(m_itemIndex);
            }
             // Only the target page is switched on; every other page keeps whatever state it had.
             m_dataList[CurrentItemIndex].SetActive(true);
		}
	}

	/// <summary>
	/// Called after a slide. It hides the pages on either side of the current one, including the
	/// page that was current before the slide.
	/// </summary>
	public virtual void endOfMove()
    {
        var preIndex = CurrentItemIndex - 1;
        if (preIndex >= 0)
        {
            m_dataList[preIndex].SetActive(false);
        }
        var nextIndex = CurrentItemIndex + 1;
        if (nextIndex <= m_dataList.Count - 1)
        {
            m_dataList[nextIndex].SetActive(false);
        }        
    }

    /// <summary>
    /// Changing the lock does not move the current page. It applies from the next forward move or
    /// MoveToIndex call.
    /// </summary>
    public void SetLockIndex(bool isLimit, int index)
    {
        m_isLockIndex = isLimit;
        m_lockIndex = index;
    }

    /// <summary>
    /// True only while the lock is on and the current page is the lock page.
    /// </summary>
    public bool IsReachLockIndex()
    {
        if (m_isLockIndex == false)
            return false;

        if (m_itemIndex == m_lockIndex)
            return true;
        else
            return false;
    }

    public bool IsReachTail()
    {
        // Also true for an empty list, where index 0 is above TailIndex -1.
        if (m_itemIndex >= TailIndex)
            return true;
        else
            return false;
    }

    public bool IsReachHead()
    {
        if (m_itemIndex <= HeadIndex)
            return true;
        else
            return false;
    }

    public enum LayoutType{
        LeftToRight,
        RightToLeft
    }

    Vector2 m_pointDownPos = new Vector2();

    public void OnPointerDown(PointerEventData eventData) {
        // The press position is kept so OnPointerUp can measure the horizontal drag.
        m_pointDownPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData) {
        // Only horizontal distance counts. A drag to the right (positive) goes back a page and a
        // drag to the left goes forward.
        float deltaX = eventData.position.x - m_pointDownPos.x;
        
        if(deltaX > 0 && Mathf.Abs(deltaX) >= MinScrollPageThreshold) {
            // A serialized UnityEvent is never null, so one with no listener set in the editor
            // takes the built-in move too.
            if(customMovePrevious == null || customMovePrevious.GetPersistentEventCount() == 0) {
                GoPreviousItem();
            }
            else {
                customMovePrevious.Invoke();
            }
        }
        else if(deltaX < 0 && Mathf.Abs(deltaX) >= MinScrollPageThreshold) {
            if(customMoveNext == null || customMoveNext.GetPersistentEventCount() == 0) {
                GoNextItem();
            }
            else {
                customMoveNext.Invoke();
            }
        }
    }

    /// <summary>
    /// Called with the new index by both move actions right after the index changes, before the
    /// slide, and by MoveToIndex.
    /// </summary>
    public System.Action<int> onChangeIndexCallback;
}
