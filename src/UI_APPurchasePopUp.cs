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
