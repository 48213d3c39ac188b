/*
 * Runs one tutorial step at a time, chosen from the TutorialUIController children collected in
 * init. On each Update, a running step is ended as soon as its Check fails, and the scroll views
 * it locked are restored. When no step is running, the first child whose Check passes is started.
 * That scan happens only when one was requested by a press or release, by ForceCheck, or by
 * waiting until the main UI has reached ScreenLoaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialUIManager : MonoBehaviour {
	private static TutorialUIManager _instance;
	
	private List<TutorialUIController> tutorialUIList = new List<TutorialUIController>();

	[SerializeField]private TutorialUIController nowTutorialUI = null;

	private List<ScrollRectActiveState> disabledScrollRects = new List<ScrollRectActiveState>();
	
	public static TutorialUIManager Instance{
		get {
			return _instance;
		}
	}

	public bool IsTutorial {
		get {
			return this.nowTutorialUI != null;
		}
	}

	private bool needToCheck = true;
	
	public void ForceCheck() {
		needToCheck = true;
	}

	public void resetNowUI() {
		nowTutorialUI = null;
	}
	
	/// <summary>
	/// The first instance becomes Instance. Later instances still build their own lists.
	/// </summary>
	void Awake(){
		if (_instance == null){
			_instance = this;
		}
		init ();
	}
	
	public void init()
	{
		tutorialUIList.Clear ();
		// Collects only active children. A step is kept when UI tutorials are enabled or when it
		// forces display.
		TutorialUIController[] list = GetComponentsInChildren<TutorialUIController>(false);

		foreach (TutorialUIController tmp in list)
		{
			if(DataManager.Instance.isShowUITutorial || tmp.forceDisplayTutorial)
				tutorialUIList.Add(tmp);
		}
	}

	void Update()
	{
		// Requests a rescan on any press or release of the primary mouse button or first touch, so
		// conditions that change after input are checked again.
		if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began) ||
		   Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Ended) ) {
			ForceCheck ();
		}

		if (tutorialUIList != null) {

			if(nowTutorialUI != null)
			{
				if(!nowTutorialUI.Check())
				{
					nowTutorialUI.TutorialEnd();
					nowTutorialUI = null;

					foreach (ScrollRectActiveState state in disabledScrollRects) {
						state.SetBackValues ();
					}
					disabledScrollRects.Clear ();
				}
			}
			else
			{
				// Keeps the rescan pending until the screen has loaded, so no step starts before
				// then.
				if (UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState < UIManagerState.ScreenLoaded) {
					needToCheck = true;
				}
				else if(needToCheck)
				{
					needToCheck = false;
					// Check Tutorial UI State
					foreach (TutorialUIController state in tutorialUIList)
					{
						if(state.Check())
						{
							nowTutorialUI = state;
							
							state.TutorialStart();
							
							// Locks scrolling on every ScrollRect in the scene. Each one's
							// original settings are recorded only once, so they can be put back
							// when the step ends.
							if (!state.allowScrollView) {
								UnityEngine.UI.ScrollRect[] scrollRects = GameObject.FindObjectsOfType<UnityEngine.UI.ScrollRect>();
								foreach (UnityEngine.UI.ScrollRect scrollrect in scrollRects) {
									if (!disabledScrollRects.Exists(s => s.scrollRect == scrollrect)) {
										disabledScrollRects.Add(new ScrollRectActiveState(scrollrect));
										scrollrect.vertical = false;
										scrollrect.horizontal = false;
									}
								}
							}

							break;
						}
					}
				}
			}
		}
	}
}

/// <summary>
/// Remembers a ScrollRect's vertical and horizontal settings so SetBackValues can restore them
/// later.
/// </summary>
public class ScrollRectActiveState {
	public UnityEngine.UI.ScrollRect scrollRect;
	private bool vertical;
	private bool horizontal;

	public ScrollRectActiveState(UnityEngine.UI.ScrollRect scrollRect) {
		if (scrollRect != null) {
			this.scrollRect = scrollRect;
			this.vertical = scrollRect.vertical;
			this.horizontal = scrollRect.horizontal;
		}
	}

	public void SetBackValues() {
		if (this.scrollRect != null) {
			this.scrollRect.vertical = vertical;
			this.scrollRect.horizontal = horizontal;
		}
	}
}
