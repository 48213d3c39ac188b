using Dorvimex.Game.XOperation;

/// <summary>
/// The tutorial missions: the missions of the tutorial operation, shown by its mission panel; a
/// mission's go button closes the pop-up on the way.
/// </summary>
public class UI_TutorialMissionPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_TutorialMissionPopup m_instance;
    public static UI_TutorialMissionPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_TutorialMissionPopup>();
            }
            return m_instance;
        }
    }

    public UI_XOperationSubPanel_Mission missionPanel;

    /// <summary>
    /// Without the operation (not on the server now) nothing opens.
    /// </summary>
    public void Show(XOperationBase xop)
    {
        if (xop == null)
        {
            return;
        }
        base.Show(true);
        missionPanel.setData(xop, panel => Hide(true));
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
