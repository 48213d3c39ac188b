using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The news of the player's server, once a day when the main page opens: each news is a picture,
/// shown one after another in their order.
/// </summary>
public class UI_NewsPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_NewsPopUp m_instance;
    public static UI_NewsPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewsPopUp>();
            }
            return m_instance;
        }
    }

    public Image imgNews;
    public Text txtPage;

    private const string NEWS_SHOWN_DATE = "NewsShownDate";

    private List<NewsDBEntity> m_newsList = new List<NewsDBEntity>();
    private int m_index;

    /// <summary>
    /// Asks the server for the news unless they were shown today already; opens when any is on
    /// for the player's server now.
    /// </summary>
    public void checkToShow()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        string today = playerData.synchronizedNowTime.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString(NEWS_SHOWN_DATE, string.Empty) == today)
        {
            return;
        }
        new GetNews_ClientRequest(response => onNews(response, today)).DoGOP_SendRequest();
    }

    private void onNews(GetNewsResponse response, string today)
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        m_newsList = response.newsList
            .Where(news => news.serverKeyList.Contains(playerData.playerDBEntity.serverId) && news.displayTimeJudger.isAvalibleInTime(playerData.synchronizedNowTime))
            .OrderBy(news => news.sequence)
            .ToList();
        if (m_newsList.Count == 0)
        {
            return;
        }
        PlayerPrefs.SetString(NEWS_SHOWN_DATE, today);
        m_index = 0;
        Show(true);
        showNews();
    }

    public void onClick_Next()
    {
        if (m_index + 1 < m_newsList.Count)
        {
            m_index++;
            showNews();
        }
        else
        {
            Hide(true);
        }
    }

    private void showNews()
    {
        txtPage.text = (m_index + 1) + "/" + m_newsList.Count;
        ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, imgNews, m_newsList[m_index].pic);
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
