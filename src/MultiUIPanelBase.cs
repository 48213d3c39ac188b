/*
 * Provides the behaviour shared by switchable UI panels. Show initializes the panel on first use,
 * marks it shown, activates the object and its container, runs OnShow and fires the "Show"
 * animator trigger. Hide clears the mark, fires "Hide" or deactivates the container, runs OnHide
 * once the panel is initialized, and returns pooled prefab objects for this panel type. Subclasses
 * hook in through OnShow, OnHide and OnLoadConfig. MultiUIManager reads m_isShow when it saves a
 * layout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;

public abstract class MultiUIPanelBase : MonoBehaviour
{
    public bool m_isShow;
    public bool IsActive
    {
        get
        {
            return this.gameObject.activeSelf;
        }
    }

    private bool isAnimatorGet = false;
    private Animator animator;
    public Animator AnimationControl
    {
        get
        {
            // Looks up the Animator on the container only once; if none is found, null is cached
            // and never looked up again.
            if (isAnimatorGet == false)
            {
                isAnimatorGet = true;
                animator = container.gameObject.GetComponent<Animator>();
            }
            return animator;
        }
    }
    public bool m_isInitialized;

    public void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }

    public GameObject container;
    private CanvasGroup canvasGroup;
    public virtual void Show(bool playAnimation = true)
    {
        if (canvasGroup != null)
        {
            canvasGroup.interactable = false;
            canvasGroup.interactable = true;
        }
        // Initialize calls Hide(false), so it must run before m_isShow and activation are set
        // here, or the panel would end up hidden.
        if (m_isInitialized == false)
        {
            Initialize();
        }
        m_isShow = true;
        this.gameObject.SetActive(true);

        if (container != null)
        {
            container.SetActive(true);
        }
        OnShow();

        if (playAnimation)
        {
            AnimatorSetTrigger("Show");
        }
    }
    private IEnumerator loggingShowPanel()
    {
        yield return null;
    } 
    public virtual void Hide(bool playAnimation = true)
    {
        m_isShow = false;

        // Without an Animator, hiding falls back to deactivating the container directly.
        if (AnimationControl == null)
        {
            playAnimation = false;
        }

        if (playAnimation)
        {
            AnimatorSetTrigger("Hide");
            // An Animator with no controller cannot play the trigger, so the container is
            // deactivated at once.
            if (AnimationControl == null || AnimationControl.runtimeAnimatorController == null)
            {
                container.SetActive(false);
            }
        }
        else
        {
            if (container != null)
            {
                container.SetActive(false);
            }
        }

        // During Initialize this flag is still false, so the hide done there skips OnHide.
        if (m_isInitialized == true)
        {
            OnHide();
        }

        // Pooled objects loaded for this panel type are handed back on every hide.
        UI_PrefabLoader.returnAllObjectWhenHide(this.GetType());
    }

    protected void AnimatorSetTrigger(string triggerName)
    {
        if (AnimationControl == null)
        {
            return;
        }
        AnimationControl.SetTrigger(triggerName);
    }

    public virtual void LoadConfig(UIWidgetConfig config)
    {
        OnLoadConfig(config);
    }

    public virtual void Initialize()
    {
        Hide(false);
        // Set after Hide(false) so that the first hide does not call OnHide.
        m_isInitialized = true;
        replaceLocalizationText();
    }

    public virtual void replaceLocalizationText()
    {
        // Passing true includes inactive children, so text in parts not yet shown is localized
        // too.
        IReplaceTextByLocalization[] gameObjects = gameObject.GetComponentsInChildren<IReplaceTextByLocalization>(true);
        foreach (IReplaceTextByLocalization item in gameObjects)
        {
            if (item != null)
            {
                item.replaceText();
            }
        }
    }

    public virtual void RenewData() { }

    public virtual UIWidgetConfig SaveConfig()
    {
        return new UIWidgetConfig(this);
    }

    protected virtual void OnShow()
    {
        if (TutorialUIManager.Instance != null)
        {
            TutorialUIManager.Instance.ForceCheck();
        }

        ClickedUIContainer.Instance.AddPageName(new DorvimexTuple<string, DateTime>(name, DateTime.Now));
    }

    protected virtual void OnHide()
    {
        if (TutorialUIManager.Instance != null)
        {
            TutorialUIManager.Instance.ForceCheck();
        }
    }

    protected virtual void OnLoadConfig(UIWidgetConfig config)
    {

    }
    public virtual UIWidgetConfig CreateConfig()
    {
        return new UIWidgetConfig(this);
    }

    public static void DestroyAllChildGameObject(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }
        if (gameObject.transform.childCount > 0)
        {
            // Children are collected first so that destroying them cannot shift the indices the
            // loop reads from.
            GameObject[] childRef = new GameObject[gameObject.transform.childCount];
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                childRef[i] = gameObject.transform.GetChild(i).gameObject;
            }
            for (int i = 0; i < childRef.Length; i++)
            {
                GameObject child = childRef[i];
                if (child != null)
                {
                    UI_PrefabLoader.DestroyGameObject(child);
                }

            }
        }
    }

    /// <summary>
    /// Appends one new inner list per source list and copies the element references. Empty inner
    /// lists are skipped, so targetList can gain fewer entries than resourceList has. Example:
    /// [[1,2],[],[3]] appends [[1,2],[3]].
    /// </summary>
    protected static void copyListOfList<T>(List<List<T>> resourceList, List<List<T>> targetList)
    {
        for (int i = 0; i < resourceList.Count; i++)
        {
            List<T> subTargetList = new List<T>();
            List<T> subResourceList = resourceList[i];
            if (subResourceList.Count > 0)
            {
                for (int j = 0; j < subResourceList.Count; j++)
                {
                    T entity = subResourceList[j];
                    subTargetList.Add(entity);
                }
                targetList.Add(subTargetList);
            }
        }
    }

    public static void StopScrollView(ScrollRect scrollView)
    {
        if (scrollView == null)
        {
            return;
        }

        // Setting the velocity to zero stops any inertia scroll that is still moving the content.
        scrollView.velocity = Vector2.zero;
    }
    private void Awake()
    {

    }
    // Use this for initialization
    void Start () {
        canvasGroup = container.GetComponent<CanvasGroup>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
