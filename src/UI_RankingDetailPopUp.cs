/*
 * Shows another player's arena profile: name, level, icon, attack win count, guild and defending
 * team. Show stores the data and opens the panel, and OnShow fills the widgets through RenewData.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_RankingDetailPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //Pop up content
    public Text name;
    public Text level;
    public Image icon;
    public Text winTimes;
    public Text teamPower;
    public GameObject[] heroList;
    public Text guild;

    static UI_RankingDetailPopUp m_instance; 
    PlayerArenaData m_data;
   
    /// <summary>
    /// Unlike the other popups there is no fallback lookup: this is null until this component's
    /// Awake has run.
    /// </summary>
    public static UI_RankingDetailPopUp Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
        int count = 0;
        int teamPowerCount = 0; ;
        name.text = m_data.nickName;
        level.text = m_data.levelData.level.ToString();
        icon.sprite = ImageLoader.LoadPlayerIcon(m_data.picName);
        winTimes.text = m_data.arenaAttackWinCount.ToString();
        guild.text = m_data.guildName;

        // Each defender fills the hero slot of the same index, so heroList needs at least as many
        // slots as the defending team; team power is the sum of each hero's fight power computed
        // against the local player's data.
        foreach (var hero in m_data.arenaDefendTeam)
        {
            heroList[count].GetComponent<RankHero>().init(hero.Key.rankEntity.heroIcon, hero.Key.rankDataEntity.framePic);
            teamPowerCount += hero.Key.getFightPower(DataManager.Instance.GetPlayerData);
            count++;
        }

        teamPower.text = teamPowerCount.ToString();
    }

    public void Show(PlayerArenaData data)
    {
        m_data = data;
        base.Show();
    }

    protected override void OnShow()
    {
        base.OnShow();

        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }
}
