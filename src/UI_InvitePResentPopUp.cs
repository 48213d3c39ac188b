using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Invitations: the player's own code to hand to friends, how many it brought, and a box for the
/// code of the player who invited them, which the server rewards with a gift once.
/// </summary>
public class UI_InvitePResentPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_InvitePResentPopUp m_instance;
    public static UI_InvitePResentPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_InvitePResentPopUp>();
            }
            return m_instance;
        }
    }

    public Text txtInviteCode;
    public Text txtInviterCount;
    public InputField inputInviterCode;
    public GameObject inviterArea;

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        PlayerDBEntity player = DataManager.Instance.GetPlayerData.playerDBEntity;
        txtInviteCode.text = player.getInviteCode();
        txtInviterCount.text = player.inviterCount.ToString();
        inviterArea.SetActive(player.inviterKey == null);
    }

    public void onClick_AcceptInviterCode()
    {
        string inviteCode = inputInviterCode.text.Trim();
        if (inviteCode != string.Empty)
        {
            new AcceptInviterCode_ClientRequest().DoSendRequest(inviteCode);
        }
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
