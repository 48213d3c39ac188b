using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

/// <summary>
/// Changes the player's nickname: the new name goes to the server with the player's next change
/// count, and the answer takes the price and sets the name.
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

    private class ChangeNickName_ClientRequest : ClientRequestBaseClass<ChangeNickNameResponse>
    {
        public void DoSendRequest(string nickname, int count)
        {
            sendRequest(new ChangeNickNameRequest(nickname, count), null, true);
        }

        protected override void receiveServerResponseCallBack(ChangeNickNameResponse response)
        {
            if (response.result.IsGeneralSuccsess())
            {
                PlayerData playerData = DataManager.Instance.GetPlayerData;
                if (response.costItem != null && response.costItem.quantity > 0)
                {
                    new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity, true).execute(playerData);
                }
                playerData.playerDBEntity.nickname = response.newNickName;
                playerData.playerDBEntity.changeNickNameCount = response.count;
                Instance.Hide(true);
                UI_PlayerRoughInfoPanel.Instance.RenewData();
            }
            else
            {
                TextAlertSystem.Instance.Show(response.result, 1.5f);
            }
            base.receiveServerResponseCallBack(response);
        }
    }

    /// <summary>
    /// An empty name is not sent.
    /// </summary>
    public void onClick_Confirm()
    {
        string nickname = inputName.text.Trim();
        if (nickname == string.Empty)
        {
            return;
        }
        new ChangeNickName_ClientRequest().DoSendRequest(nickname, DataManager.Instance.GetPlayerData.playerDBEntity.changeNickNameCount + 1);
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
