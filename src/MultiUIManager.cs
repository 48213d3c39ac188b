/*
 * Switches the UI between panel layouts and keeps a back stack of earlier layouts. Panels register
 * themselves by their concrete type. saveSceneConfig snapshots every registered panel that is
 * showing. switchPanels compares that snapshot with the target config by widget key to decide
 * which panels to hide, which to show and which to reload in place. GoBackPreviousConfig pops the
 * stack and switches to the popped layout without pushing again, so repeated back steps walk down
 * the stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using UnityEngine;

public class MultiUIManager : MonoBehaviour
{
    public PanelName CurrentPanel;
    /// <summary>
    /// Holds one panel per concrete type, and panels are found here by the type named in a widget
    /// config; registerPanel replaces any earlier entry of the same type.
    /// </summary>
    protected Dictionary<Type, MultiUIPanelBase> m_typePanelTable = new Dictionary<Type, MultiUIPanelBase>();
    /// <summary>
    /// Holds the layouts saved by switchPanels when storeToStack is true, newest on top.
    /// </summary>
    protected Stack<UISceneConfig> m_configStack = new Stack<UISceneConfig>();

    /// <summary>
    /// Records only panels whose m_isShow is set. When this snapshot is switched to later, any
    /// panel showing at that time but not listed here is closed.
    /// </summary>
    public virtual UISceneConfig saveSceneConfig()
    {
        UISceneConfig config = new UISceneConfig();
        config.currentPanel = CurrentPanel;
        foreach (var panelPair in m_typePanelTable)
        {
            if (panelPair.Value.m_isShow)
            {
                config.addWidgetConfig(panelPair.Value.SaveConfig());
            }
        }
        return config;
    }

    /// <summary>
    /// The target config names the panel but lists no widgets, so switchPanels closes every panel
    /// that is currently showing.
    /// </summary>
    public virtual void switchPanels(PanelName panel, bool storeToStack = false)
    {
        UISceneConfig config = new UISceneConfig();
        config.currentPanel = panel;
        switchPanels(config, storeToStack);
    }

    public virtual void switchPanels(UISceneConfig configs, bool storeToStack = false)
    {
        GoogleAnalyticsV4.instance.LogScreen(configs.currentPanel.ToString(), DataManager.Instance.GetDimensionDic());

        ClickedUIContainer.Instance.AddPageName(new DorvimexTuple<string, DateTime>(configs.currentPanel.ToString(), DateTime.Now));

        // The snapshot is taken before CurrentPanel changes, so a pushed config restores the panel
        // being left.
        UISceneConfig currentConfig = saveSceneConfig();
        if (storeToStack == true)
        {
            m_configStack.Push(currentConfig);
        }
        CurrentPanel = configs.currentPanel;
        // Example: switching to Gacha clears inMainPanel and hides the icon, while switching to
        // PlayerSetting sets inMainPanel and shows the icon.
        if (FloatingChatIconController.Instance != null)
        {
            // The floating chat icon is hidden on MainPage and Gacha and flagged as in the main panel
            // on MainPage and PlayerSetting.
            if (CurrentPanel == PanelName.MainPage || CurrentPanel == PanelName.PlayerSetting)
            {
                FloatingChatIconController.Instance.inMainPanel = true;
            }
            else
            {
                FloatingChatIconController.Instance.inMainPanel = false;
            }

            if (CurrentPanel == PanelName.MainPage || CurrentPanel == PanelName.Gacha)
            {
                FloatingChatIconController.Instance.SetActive(false);
            }
            else
            {
                FloatingChatIconController.Instance.SetActive(true);
            }
        }

        // opRecord puts each widget key into exactly one of the close, reload or create sets.
        // Example: current {A, B} and target {B, C} give close {A}, reload {B} and create {C}.
        HashSet<string> opRecord = new HashSet<string>();

        HashSet<string> closeConfigs = new HashSet<string>();

        HashSet<string> reloadConfigs = new HashSet<string>();

        HashSet<string> createConfigs = new HashSet<string>();

        foreach (var widgetPair in currentConfig.m_widgetConfigsStringDict)
        {
            if (configs.m_widgetConfigsStringDict.ContainsKey(widgetPair.Key))
            {
                if (opRecord.Contains(widgetPair.Key) == false)
                {
                    opRecord.Add(widgetPair.Key);
                    reloadConfigs.Add(widgetPair.Key);
                }
            }
            else
            {
                if (opRecord.Contains(widgetPair.Key) == false)
                {
                    opRecord.Add(widgetPair.Key);
                    closeConfigs.Add(widgetPair.Key);
                }
            }
        }

        foreach (var popUpPair in currentConfig.m_widgetConfigsStringDict)
        {
            if (configs.m_widgetConfigsStringDict.ContainsKey(popUpPair.Key))
            {
                if (opRecord.Contains(popUpPair.Key) == false)
                {
                    opRecord.Add(popUpPair.Key);
                    reloadConfigs.Add(popUpPair.Key);
                }
            }
            else
            {
                if (opRecord.Contains(popUpPair.Key) == false)
                {
                    opRecord.Add(popUpPair.Key);
                    closeConfigs.Add(popUpPair.Key);
                }
            }
        }

        foreach (var widgetPair in configs.m_widgetConfigsStringDict)
        {
            if (currentConfig.m_widgetConfigsStringDict.ContainsKey(widgetPair.Key) == false)
            {
                if (opRecord.Contains(widgetPair.Key) == false)
                {
                    opRecord.Add(widgetPair.Key);
                    createConfigs.Add(widgetPair.Key);
                }
            }
        }

        foreach (var popUpPair in configs.m_widgetConfigsStringDict)
        {
            if (currentConfig.m_widgetConfigsStringDict.ContainsKey(popUpPair.Key) == false)
            {
                if (opRecord.Contains(popUpPair.Key) == false)
                {
                    opRecord.Add(popUpPair.Key);
                    createConfigs.Add(popUpPair.Key);
                }
            }
        }

        // Closed panels are hidden without animation before any new panel is shown.
        foreach (var panelName in closeConfigs)
        {
            UIWidgetConfig hideConfig = null;
            if (currentConfig.m_widgetConfigsStringDict.ContainsKey(panelName))
            {
                hideConfig = currentConfig.m_widgetConfigsStringDict[panelName];
            }
            else if (currentConfig.m_popUpConfigsStringDict.ContainsKey(panelName))
            {
                hideConfig = currentConfig.m_popUpConfigsStringDict[panelName];
            }
            if (hideConfig != null && hideConfig.Panel != null)
            {
                hideConfig.Panel.Hide(false);
            }
        }

        // Panels found only in the target config are shown and then given their config through
        // showOneConfig.
        foreach (var panelName in createConfigs)
        {
            UIWidgetConfig showConfig = null;
            if (configs.m_widgetConfigsStringDict.ContainsKey(panelName))
            {
                showConfig = configs.m_widgetConfigsStringDict[panelName];
            }
            else if (configs.m_popUpConfigsStringDict.ContainsKey(panelName))
            {
                showConfig = currentConfig.m_popUpConfigsStringDict[panelName];
            }
            if (showConfig != null)
            {
                showOneConfig(showConfig);
            }
        }

        // Panels found in both configs stay open and only load the new config. If the config holds
        // no panel reference, the panel is looked up by class name in the registry, or else
        // fetched from UI_MainUIManager and shown first.
        foreach (var panelName in reloadConfigs)
        {
            UIWidgetConfig newConfig = null;
            if (configs.m_widgetConfigsStringDict.ContainsKey(panelName))
            {
                newConfig = configs.m_widgetConfigsStringDict[panelName];
            }
            else if (configs.m_popUpConfigsStringDict.ContainsKey(panelName))
            {
                newConfig = currentConfig.m_popUpConfigsStringDict[panelName];
            }
            if (newConfig != null)
            {
                if (newConfig.Panel != null)
                {
                    newConfig.Panel.LoadConfig(newConfig);
                }
                else
                {
                    MultiUIPanelBase instanceRef = null;
                    Type panelType = Type.GetType(newConfig.PanelClassName);
                    if (m_typePanelTable.ContainsKey(panelType))
                    {
                        instanceRef = m_typePanelTable[panelType];
                    }
                    else if (panelType != null)
                    {
                        instanceRef = UI_MainUIManager.Instance.tryGetInstance(panelType);
                        if (instanceRef != null)
                        {
                            instanceRef.Show();
                        }
                    }
                    if (instanceRef != null)
                    {
                        instanceRef.LoadConfig(newConfig);
                    }
                }
            }
        }
    }

    public virtual bool GoBackPreviousConfig()
    {
        // Returns false when the stack is empty, leaving the current layout unchanged.
        if (m_configStack.Count == 0)
        {
            return false;
        }
        // Passing false keeps the popped layout from being pushed back, so each call steps one
        // layer down the stack.
        switchPanels(m_configStack.Pop(), false);
        return true;
    }
    /// <summary>
    /// Drops the newest saved layout without switching to it; does nothing when the stack is empty.
    /// </summary>
    public void DeleteLastConfigStack()
    {
        if(m_configStack.Count>0)
        {
            m_configStack.Pop();
        }
    }
    /// <summary>
    /// Keys by the panel's runtime type, so a later panel of the same type replaces the earlier
    /// one; always returns true.
    /// </summary>
    public virtual bool registerPanel(MultiUIPanelBase panel)
    {
        if (m_typePanelTable.ContainsKey(panel.GetType()))
        {
            m_typePanelTable.Remove(panel.GetType());
        }
        m_typePanelTable.Add(panel.GetType(), panel);
        return true;
    }

    /// <summary>
    /// Removes whatever is registered under the panel's type, which may be a different instance of
    /// that type. Returns false when nothing was registered.
    /// </summary>
    public virtual bool unregisterPanel(MultiUIPanelBase panel)
    {
        if (m_typePanelTable.ContainsKey(panel.GetType()))
        {
            m_typePanelTable.Remove(panel.GetType());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves the panel in this order: the config's own panel reference, then the registry by
    /// class name, then UI_MainUIManager.tryGetInstance.
    /// </summary>
    public void showOneConfig(UIWidgetConfig showConfig)
    {
        MultiUIPanelBase instanceRef = null;
        if (showConfig.Panel != null)
        {
            instanceRef = showConfig.Panel;
        }
        else
        {
            Type panelType = Type.GetType(showConfig.PanelClassName);
            if (panelType != null)
            {
                if (m_typePanelTable.ContainsKey(panelType))
                {
                    instanceRef = m_typePanelTable[panelType];
                }
                else
                {
                    instanceRef = UI_MainUIManager.Instance.tryGetInstance(panelType);
                }
            }
        }
        if (instanceRef != null)
        {
            // Show runs before LoadConfig so that a first-time panel goes through Initialize,
            // which hides it and localizes its text, before the config is applied.
            instanceRef.Show();
            instanceRef.LoadConfig(showConfig);
        }
    }
}
