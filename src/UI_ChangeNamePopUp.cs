using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

/// <summary>
/// Changes the player's nickname: the new name goes to the server with the player's next change
/// count (ChangeNicknameClientRequest), and the answer takes the price and sets the name.
/// </summary>
public class UI_ChangeNamePopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_ChangeNamePopUp m_instance;
    public static UI_ChangeNamePopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChangeNamePopUp>();
            }
            return m_instance;
        }
    }

    public InputField inputName;

    /// <summary>
    /// The name goes to the server as typed (trimmed); an empty one is answered with the server's
    /// code, shown as an alert.
    /// </summary>
    public void onClick_Confirm()
    {
        new ChangeNicknameClientRequest(inputName.text.Trim(), onChangeNickName).doGopSendRequest();
    }

    private void onChangeNickName(ChangeNickNameResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            PlayerData playerData = DataManager.Instance.GetPlayerData;
            if (response.costItem.quantity > 0)
            {
                new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity, true).execute(playerData);
            }
            playerData.playerDBEntity.nickname = response.newNickName;
            playerData.playerDBEntity.changeNickNameCount = response.count;
            Hide(true);
            UI_PlayerRoughInfoPanel.Instance.RenewData();
            UI_PlayerSettingPanel.Instance.RenewData();
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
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
