/*
 * Holds one panel and its opening parameters, plus the panel's class name. The class name lets the
 * panel reference be reduced to a string and resolved again through the panel converter across a
 * scene change.
 */
using System;
using System.Collections.Generic;

public class UIWidgetConfig
{
    private MultiUIPanelBase _panel;
    public String PanelClassName = String.Empty;
    public List<Object> paramList = new List<Object>();

    public UIWidgetConfig()
    {
        
    }

    public UIWidgetConfig(MultiUIPanelBase newPanel)
    {
        this.Panel = newPanel;
        PanelClassName = newPanel.GetType().ToString();
    }

    public UIWidgetConfig(MultiUIPanelBase newPanel, List<Object> paramList)
    {
        this.Panel = newPanel;
        this.paramList = paramList;
        PanelClassName = newPanel.GetType().ToString();
    }

    /// <summary>
    /// The params overload copies the array items into this config's own list.
    /// </summary>
    public UIWidgetConfig(MultiUIPanelBase newPanel, params Object[] paramArray)
    {
        this.Panel = newPanel;
        paramList.Clear();
        PanelClassName = newPanel.GetType().ToString();

        foreach (Object temp in paramArray)
        {
            this.paramList.Add(temp);
        }
    }

    public MultiUIPanelBase Panel
    {
        get
        {
            return _panel;
        }
        set
        {
            _panel = value;
        }
    }

    public virtual T GetParamter<T>(int parameterIndex)
    {
        // An index past the end returns default(T), such as 0 or null; the cast throws if the
        // stored object is not a T.
        if (paramList.Count > parameterIndex)
        {
            return (T)paramList[parameterIndex];
        }
        return default(T);
    }

    public MultiUIPanelBase ConvertClassNameToMultiUIPanelBase()
    {
        // An empty class name returns null without a lookup. A name that does not resolve leaves
        // the current panel in place and also returns null.
        if (PanelClassName == String.Empty)
        {

            return null;
        }

        MultiUIPanelBase convert = UI_MultiUIPanelConverter.GetMultiUIPanelBase(PanelClassName);
        if (convert != null)
        {
            _panel = convert;
        }
        
        return convert;
    }

    public String ConvertMultiUIPanelBaseToString()
    {
        PanelClassName = UI_MultiUIPanelConverter.ConvertToClassName(_panel);
        return PanelClassName;
    }
}
