/*
 * Base class for panels with tabs. Initialize maps each TabSwitcher button by its list position
 * and points every button's click at SwitchPanel. It also collects each child of TabSubPanels that
 * has a MultiUIPanelBase component, keyed by its GameObject name. A tab click passes a tab name,
 * which must match a sub-panel object's name to have any effect. SwitchPanel hides all sub-panels,
 * shows the named one and remembers it; hiding the whole panel forgets that choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public abstract class MultiUITabPanel : MultiUIPanelBase
{

    public GameObject TabSubPanels;
    public TabSwitcher TabSwitcherInstance;  // this is for TabButton index mapping
    public int DefaultActiveToggleIndex = 0;

    protected Dictionary<int, TabButton> m_tabButtonDict;
    protected Dictionary<string, MultiUIPanelBase> m_tabPanelDict; //the key is the TabName

    protected MultiUIPanelBase m_currentSubPanel;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    protected override void OnHide()
    {
        base.OnHide();

        // Clearing the current sub-panel lets the next SwitchPanel call pass its guard and show
        // the tab, even if it is the tab that was open before.
        m_currentSubPanel = null;
    }

    public override void Initialize()
    {
        // Fresh dictionaries on each Initialize drop the buttons and panels collected by any
        // earlier call.
        m_tabPanelDict = new Dictionary<string, MultiUIPanelBase>();
        m_tabButtonDict = new Dictionary<int, TabButton>();

        base.Initialize();

        //remove the previous saved button and panels
        if (m_tabButtonDict.Count > 0)
        {
            m_tabButtonDict.Clear();
        }

        if (TabSwitcherInstance != null)
        {
            List<TabButton> buttonList = TabSwitcherInstance.ButtonList;
            for (int i = 0; i < buttonList.Count; i++)
            {
                TabButton tabButton = buttonList[i];
                if (!m_tabButtonDict.ContainsKey(i))
                {
                    m_tabButtonDict.Add(i, tabButton);
                }
            }
        }

        foreach (KeyValuePair<int, TabButton> tabButtonPair in m_tabButtonDict)
        {
            tabButtonPair.Value.OnClickAction = SubPanelButton_OnClick;
        }

        if (TabSubPanels != null || TabSubPanels != null)
        {
            for (int i = 0; i < TabSubPanels.transform.childCount; i++)
            {
                GameObject tempGameObject = TabSubPanels.transform.GetChild(i).gameObject;
                MultiUIPanelBase video = tempGameObject.GetComponent<MultiUIPanelBase>();
                if (video != null || video != null)
                {
                    if (!m_tabPanelDict.ContainsKey(tempGameObject.name))
                    {
                        // Only the first child with a given name is kept; later children with the
                        // same name are ignored.
                        m_tabPanelDict.Add(tempGameObject.name, video);
                    }
                }
            }
        }

        foreach (MultiUIPanelBase panel in m_tabPanelDict.Values)
        {
            if (panel != null || panel != null)
            {
                panel.Initialize();
            }
        }
        // Sub-panels are initialized and then all hidden, so none is shown until SwitchPanel is
        // called.
        HideAllSubPanel();
    }

    public void SubPanelButton_OnClick(string tabName)
    {
        SwitchPanel(tabName);
    }

    public virtual void SwitchPanel(String tabName)
    {
        // A name with no matching sub-panel, or the name of the sub-panel already showing, does
        // nothing.
        if (m_tabPanelDict.ContainsKey(tabName) && m_tabPanelDict[tabName] != m_currentSubPanel)
        {
            HideAllSubPanel();
            m_tabPanelDict[tabName].Show();
            m_currentSubPanel = m_tabPanelDict[tabName];
        }
    }

    public void TabButton_SetOn(int index)
    {
        if (TabSwitcherInstance == null)
        {
            return;
        }

        TabButton_AllSetOff();

        // Every button is turned off first, so an index past the end leaves them all off.
        if (index < TabSwitcherInstance.ButtonList.Count)
        {
            TabSwitcherInstance.ButtonList[index].ChangeToActive();
        }
    }

    public void TabButton_AllSetOff()
    {
        if (TabSwitcherInstance == null)
        {
            return;
        }

        List<TabButton> buttonList = TabSwitcherInstance.ButtonList;

        if (buttonList.Count > 0)
        {
            for (int i = 0; i < buttonList.Count; i++)
            {
                buttonList[i].ChangeToInActive();
            }
        }
    }

    public void HideAllSubPanel()
    {
        foreach (MultiUIPanelBase panel in m_tabPanelDict.Values)
        {
            if (panel != null)
            {
                panel.Hide();
            }
        }
    }
}
