using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

/// <summary>
/// Buys energy with diamonds at the price of the player's next purchase today; the server answers
/// with the diamonds taken and the energy gained, which go into the player's data.
/// </summary>
public class UI_APPurchasePopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_APPurchasePopUp m_instance;
    public static UI_APPurchasePopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_APPurchasePopUp>();
            }
            return m_instance;
        }
    }

    public Text txtPrice;
    public Text txtBoughtCount;

    private class BuyEnergy_ClientRequest : ClientRequestBaseClass<BuyEnergyResponse>
    {
        public void DoSendRequest(int count)
        {
            sendRequest(new BuyEnergyRequest(count), null, true);
        }

        protected override void receiveServerResponseCallBack(BuyEnergyResponse response)
        {
            if (response.resultCode.IsGeneralSuccsess())
            {
                PlayerData playerData = DataManager.Instance.GetPlayerData;
                new DeleteItemGOP(response.priceItem.itemId, response.priceItem.quantity, true).execute(playerData);
                playerData.playerDBEntity.currentEnergy += response.gainEnergyValue;
                playerData.playerDBEntity.buyEnergyCount++;
                UI_ResourcesPanel.Instance.RenewData();
                if (Instance.m_isShow)
                {
                    Instance.RenewData();
                }
            }
            else
            {
                TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
            }
            base.receiveServerResponseCallBack(response);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        PlayerDBEntity player = DataManager.Instance.GetPlayerData.playerDBEntity;
        txtPrice.text = player.getNextBuyEnergyPrice().ToString();
        txtBoughtCount.text = player.buyEnergyCount.ToString();
    }

    public void onClick_Buy()
    {
        PlayerDBEntity player = DataManager.Instance.GetPlayerData.playerDBEntity;
        new BuyEnergy_ClientRequest().DoSendRequest(player.buyEnergyCount + 1);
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
