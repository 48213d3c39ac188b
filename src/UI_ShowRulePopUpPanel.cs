/*
 * Shows a fixed rules panel. Its scroll view is stopped on hide, and the close button or a
 * background click closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShowRulePopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public ScrollRect ScrollView;
    public GameObject Content;

    private static UI_ShowRulePopUpPanel m_instance = null;

    /// <summary>
    /// Returns only what Awake registered, so it is null until the panel object has awoken and
    /// again after it is destroyed.
    /// </summary>
    public static UI_ShowRulePopUpPanel Instance
    {
        get
        {
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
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
        StopScrollView(ScrollView);
    }

    public void CloseButton_OnClick()
    {
        Hide();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }
}
