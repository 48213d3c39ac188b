/*
 * Records a UI scene's state: the current panel plus configs for the open widgets and pop-ups.
 * Each config is held twice, once keyed by panel object and once by panel class name. Before a
 * scene change, ConvertToStringDictForChangeScene rebuilds the name-keyed maps and stores each
 * config's class name. On return, ReLoadFromStringDictForChangeBack resolves the names back to
 * live panels and rebuilds the object-keyed maps. clone copies only the name-keyed maps and the
 * current panel, so a clone's object-keyed maps stay empty until it is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class UISceneConfig
{
    public PanelName currentPanel;
    public Dictionary<MultiUIPanelBase, UIWidgetConfig> widgetConfigs = new Dictionary<MultiUIPanelBase ,UIWidgetConfig>();
    public Dictionary<MultiUIPanelBase, UIWidgetConfig> popUpConfigs = new Dictionary<MultiUIPanelBase, UIWidgetConfig>();

    public Dictionary<String, UIWidgetConfig> m_widgetConfigsStringDict = new Dictionary<string, UIWidgetConfig>();
    public Dictionary<String, UIWidgetConfig> m_popUpConfigsStringDict = new Dictionary<string, UIWidgetConfig>();

    public void addWidgetConfig( UIWidgetConfig config )
    {
        // Removing first lets a panel be re-added without a duplicate-key exception in either map.
        // The name key is the full type name, so two panels of one class share a single name
        // entry.
        removeWidgetConfig( config.Panel );
        widgetConfigs.Add( config.Panel, config );
        m_widgetConfigsStringDict.Add(config.Panel.GetType().ToString(), config);
    }

    public void addPopUpConfig( UIWidgetConfig config )
    {
        removePopUpConfig( config.Panel );
        popUpConfigs.Add( config.Panel, config );
        m_popUpConfigsStringDict.Add(config.Panel.GetType().ToString(), config);
    }

    public void removeWidgetConfig( MultiUIPanelBase panel )
    {
        if ( widgetConfigs.ContainsKey( panel ) )
        {
            widgetConfigs.Remove( panel );
        }

        if (m_widgetConfigsStringDict.ContainsKey(panel.GetType().ToString()))
        {
            m_widgetConfigsStringDict.Remove(panel.GetType().ToString());
        }
    }

    public void removePopUpConfig( MultiUIPanelBase panel )
    {
        if ( popUpConfigs.ContainsKey( panel ) )
        {
            popUpConfigs.Remove( panel );
        }

        if (m_popUpConfigsStringDict.ContainsKey( panel.GetType().ToString()))
        {
            m_popUpConfigsStringDict.Remove(panel.GetType().ToString());
        }
    }

    public void ConvertToStringDictForChangeScene()
    {
        ConvertWidgetConfigsToStringDict();
        ConvertPopUpConfigsToStringDict();
    }

    public void ReLoadFromStringDictForChangeBack()
    {
        ReLoadPopUpConfigsFromStringDict();
        ReLoadWidgetConfigsFromStringDict();
    }

    private void ConvertWidgetConfigsToStringDict()
    {
        convertToStringDict(widgetConfigs, ref m_widgetConfigsStringDict);
    }

    private void ReLoadWidgetConfigsFromStringDict()
    {
        reloadwidgetConfigDict(m_widgetConfigsStringDict, ref widgetConfigs);
    }

    private void ConvertPopUpConfigsToStringDict()
    {
        convertToStringDict(popUpConfigs, ref m_popUpConfigsStringDict);
    }

    private void ReLoadPopUpConfigsFromStringDict()
    {
        reloadwidgetConfigDict(m_popUpConfigsStringDict, ref popUpConfigs);
    }

    private static void reloadwidgetConfigDict(Dictionary<string, UIWidgetConfig> convertDict, ref Dictionary<MultiUIPanelBase, UIWidgetConfig> widgetConfigsDict)
    {
        // An empty name map leaves the object-keyed map untouched rather than clearing it.
        if (convertDict.Count <= 0)
        {
            return;
        }

        if (widgetConfigsDict.Count > 0)
        {
            widgetConfigsDict.Clear();
        }

        foreach (KeyValuePair<string, UIWidgetConfig> widgetPair in convertDict)
        {
            string className = widgetPair.Key;

            MultiUIPanelBase currentPanel = UI_MultiUIPanelConverter.GetMultiUIPanelBase(className);

            UIWidgetConfig widgetConfig = widgetPair.Value;
            // Each config's own panel is resolved again here, even when the key lookup fails and
            // the entry is then skipped.
            widgetConfig.ConvertClassNameToMultiUIPanelBase();

            // Names that no longer resolve to a panel, and panels already added, are skipped.
            if (currentPanel == null || widgetConfigsDict.ContainsKey(currentPanel))
            {
                continue;
            }

            widgetConfigsDict.Add(currentPanel, widgetConfig);
        }
    }

    private static void convertToStringDict(Dictionary<MultiUIPanelBase, UIWidgetConfig> widgetConfigsDict, ref Dictionary<string, UIWidgetConfig> convertDict)
    {
        // An empty object-keyed map leaves the existing name map as it is, so names from an
        // earlier conversion remain.
        if (widgetConfigsDict.Count <= 0)
        {
            return;
        }

        convertDict.Clear();

        foreach (KeyValuePair<MultiUIPanelBase, UIWidgetConfig> widgetPair in widgetConfigsDict)
        {
            string className = UI_MultiUIPanelConverter.ConvertToClassName(widgetPair.Key);
            widgetPair.Value.ConvertMultiUIPanelBaseToString();

            // When two panels yield the same class name, the first one enumerated wins; later
            // configs still get their class name set.
            if (convertDict.ContainsKey(className))
            {
                continue;
            }

            convertDict.Add(className, widgetPair.Value);
        }
    }

    public UISceneConfig clone()
    {
        UISceneConfig clone = new UISceneConfig();

        clone.currentPanel = currentPanel;

        // The configs are shared with the clone by reference; only the dictionaries are new.
        foreach (KeyValuePair<String, UIWidgetConfig> kvPair in m_popUpConfigsStringDict)
        {
            clone.m_popUpConfigsStringDict.Add(kvPair.Key, kvPair.Value);
        }

        foreach (KeyValuePair<String, UIWidgetConfig> kvPair in m_widgetConfigsStringDict)
        {
            clone.m_widgetConfigsStringDict.Add(kvPair.Key, kvPair.Value);
        }

        return clone;
    }
}
