/*
 * Lists the player's mails newest first by mailTime and shows the picked one's title, sender, text
 * and gift items. The pick is held in m_currentMail. Opening clears it, RenewData rebuilds the
 * list and redraws the content for the current pick, and taking a mail sends the read request and
 * clears the pick. The content area is hidden whenever nothing is picked.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's mails, newest first; a mail picked shows its words and gifts, and taking it sends
/// the read to the server, which answers with the gifts gained.
/// </summary>
public class UI_MailPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_MailPopUp m_instance;
    public static UI_MailPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_MailPopUp>();
            }
            return m_instance;
        }
    }

    public GameObject mailGrid;
    public Text txtTitle;
    public Text txtSender;
    public Text txtContent;
    public GameObject giftGrid;
    public GameObject contentArea;

    private MailDBEntity m_currentMail;

    protected override void OnShow()
    {
        base.OnShow();
        // Cleared before RenewData so that a reopened pop-up starts with the content hidden
        // instead of last time's mail.
        m_currentMail = null;
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        // The list is rebuilt from scratch each time, so mails no longer in the player data drop
        // out.
        DestroyAllChildGameObject(mailGrid);
        foreach (MailDBEntity mail in DataManager.Instance.GetPlayerData.mailDictionary.Values.OrderByDescending(mail => mail.mailTime))
        {
            UI_PrefabLoader.Load(PrefabName.MailListItem, mailGrid, GetType()).GetComponent<MailListItem>().setData(mail, onClickMail);
        }
        showMail();
    }

    private void onClickMail(MailListItem item)
    {
        m_currentMail = item.mail;
        showMail();
    }

    private void showMail()
    {
        contentArea.SetActive(m_currentMail != null);
        if (m_currentMail == null)
        {
            return;
        }
        txtTitle.text = m_currentMail.getTranslateTitle();
        txtSender.text = m_currentMail.getTranslateSender();
        txtContent.text = m_currentMail.getTranslateContent();
        // The old gift icons are removed first; otherwise each pick would add its gifts to the
        // previous mail's.
        DestroyAllChildGameObject(giftGrid);
        foreach (ItemDBEntity item in m_currentMail.giftItems)
        {
            ItemObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, giftGrid, GetType()).GetComponent<ItemObject>();
            itemObject.setItem(item);
            itemObject.setDisplayParameter(true, true, true, true);
        }
    }

    public void onClick_Take()
    {
        if (m_currentMail != null)
        {
            new ReadMail_ClientRequest().DoSendRequest(m_currentMail);
            // Only the pick is cleared here. The list and content area are redrawn when RenewData
            // runs or a mail is clicked.
            m_currentMail = null;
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
