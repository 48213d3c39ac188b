/*
 * Shows the diamond cost and gold gain of the player's next exchange and the uses remaining, and
 * performs an exchange on click. Both the preview and the real use take midasHandCount + 1 as the
 * exchange number. A use is applied locally through UseMidasHandGOP and stops with an alert on
 * failure. Otherwise it is sent to the server, and then this pop-up and the resources panel are
 * redrawn and getGoldCallback runs.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

/// <summary>
/// Exchanges diamonds for gold: shows the next exchange and the uses left today; an exchange is
/// made on the player's data at once, sent to the server, and then getGoldCallback runs.
/// </summary>
public class UI_MidasHandPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_MidasHandPopUp m_instance;
    public static UI_MidasHandPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_MidasHandPopUp>();
            }
            return m_instance;
        }
    }

    public MidasHand_SItem nextExchange;
    public Text txtUseLeft;

    /// <summary>
    /// Runs after each exchange, then is forgotten when the pop-up closes.
    /// </summary>
    public Action getGoldCallback;

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
        getGoldCallback = null;
    }

    public override void RenewData()
    {
        base.RenewData();
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        // Exchanges are numbered from 1: after 2 uses, the preview prices the 3rd.
        int nextCount = playerData.playerDBEntity.midasHandCount + 1;
        UseMidasHandGOP preview = new UseMidasHandGOP(nextCount);
        // The diamond price is taken from MIDAS_HAND_PRICE by exchange number through
        // getIndexOrDefault. The gold gained comes from the player's level data, so it does not
        // change with the exchange number.
        preview.priceItem = new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, GameDefinitions.Instance.MIDAS_HAND_PRICE.getIndexOrDefault(nextCount));
        preview.gainitem = new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, playerData.playerDBEntity.levelData.playerLevelData.midasHandValue);
        nextExchange.setData(preview);
        int countLimit = playerData.playerDBEntity.VIPLevelData.vipExcelData.midasHandCount;
        // Shown as remaining over the VIP level's limit: a limit of 10 with 3 used shows 7/10.
        txtUseLeft.text = (countLimit - playerData.playerDBEntity.midasHandCount) + "/" + countLimit;
    }

    public void onClick_Use()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        int count = playerData.playerDBEntity.midasHandCount + 1;
        UseMidasHandGOP gop = new UseMidasHandGOP(count);
        if (gop.execute(playerData).IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(gop.result, 1.5f);
            return;
        }
        new UseMidasHand_ClientRequest().DoGOP_SendRequest(count);
        RenewData();
        UI_ResourcesPanel.Instance.RenewData();
        if (getGoldCallback != null)
        {
            getGoldCallback();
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
