using System;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mail of the mail list: its title, sender and time, marked while unread; a click hands it
/// to the list.
/// </summary>
public class MailListItem : MonoBehaviour
{
    public Text txtTitle;
    public Text txtSender;
    public Text txtTime;
    public GameObject unreadMark;

    public MailDBEntity mail;
    private Action<MailListItem> m_onClick;

    public void setData(MailDBEntity mail, Action<MailListItem> onClick)
    {
        this.mail = mail;
        m_onClick = onClick;
        txtTitle.text = mail.getTranslateTitle();
        txtSender.text = mail.getTranslateSender();
        txtTime.text = mail.mailTime.ToString("yyyy-MM-dd HH:mm");
        unreadMark.SetActive(mail.isRead == false);
    }

    public void onClick()
    {
        if (m_onClick != null)
        {
            m_onClick(this);
        }
    }
}
