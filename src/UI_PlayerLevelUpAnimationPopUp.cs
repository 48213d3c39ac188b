/*
 * A black-background popup with a static Instance that is set in Awake, cleared in OnDestroy and
 * otherwise fetched from the main UI manager. Showing it refreshes its data through RenewData, and
 * clicking the black background hides it.
 */
using UnityEngine;

public class UI_PlayerLevelUpAnimationPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

    private static UI_PlayerLevelUpAnimationPopUp m_instance;

    public static UI_PlayerLevelUpAnimationPopUp Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PlayerLevelUpAnimationPopUp>();
            return m_instance;
        }
    }

    #region MonoBehaviour functions
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    #endregion

    public override void Initialize()
    {
        base.Initialize();
    }

    #region 상위 MultiUIPanel 오버라이드
    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    #endregion 상위 MultiUIPanel 오버라이드 끝

    #region IBlackGround function

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    #endregion

    void Start () {
	
	}
	
	void Update () {
	
	}
}
