/*
 * Picks heroes for the summit arena from a config that holds a type and an enemy. OnLoadConfig
 * starts from the saved defence team when the defence is being set, and from an empty pick
 * otherwise. RenewData lists the enemy's heroes and every player hero by fight power, highest
 * first, marking the picked ones. Confirm builds a team from the picks, stores it in the player's
 * data and sends it. For the defence the panel then goes back; for an attack it sends a
 * start-fight request and enters the fight on success.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// Picks the heroes of the summit arena: two teams' worth, clicked on in order from the player's
/// heroes. For the defence the pick is saved as the defending team; against an enemy, whose heroes
/// are shown, it goes into the fight.
/// </summary>
public class UI_SummitTeamArrangePanel : MultiUIPanelBase
{
    private static UI_SummitTeamArrangePanel m_instance;
    public static UI_SummitTeamArrangePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SummitTeamArrangePanel>();
            }
            return m_instance;
        }
    }

    public GameObject enemyGrid;
    public GameObject heroGrid;

    private UI_SummitTeamArrangePanel_Type m_type;
    private PlayerSummitArenaData m_enemy;
    private List<HeroDBEntity> m_selected = new List<HeroDBEntity>();
    private SummitPVPFightData m_fightData;

    private int teamSize
    {
        get
        {
            // The pick limit is three times HEROES_PER_TEAM; with 5 heroes per team, up to 15 can
            // be picked.
            return GameDefinitions.Instance.HEROES_PER_TEAM * 3;
        }
    }

    public UIWidgetConfig CreateConfig(UI_SummitTeamArrangePanel_Type type, PlayerSummitArenaData enemy)
    {
        return new UIWidgetConfig(this, type, enemy);
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        m_type = config.GetParamter<UI_SummitTeamArrangePanel_Type>(0);
        m_enemy = config.GetParamter<PlayerSummitArenaData>(1);
        HeroTeamDBEntity defence;
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        playerData.getHeroTeam(out defence, HeroTeamType.HyperArenaDefense);
        // For an attack, the pick starts empty every time the config is loaded.
        m_selected = m_type == UI_SummitTeamArrangePanel_Type.DefenceTeam ? defence.getHeroList(playerData, false) : new List<HeroDBEntity>();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        DestroyAllChildGameObject(enemyGrid);
        // Enemy heroes are drawn whenever an enemy is set, but the grid is shown only for an
        // attack.
        enemyGrid.SetActive(m_type == UI_SummitTeamArrangePanel_Type.AttackEnemy);
        if (m_enemy != null)
        {
            foreach (HeroDBEntity hero in m_enemy.heroTeam)
            {
                UI_PrefabLoader.Load<RealHeroObject>(enemyGrid, GetType()).setData(hero);
            }
        }
        DestroyAllChildGameObject(heroGrid);
        foreach (HeroDBEntity hero in DataManager.Instance.GetPlayerData.heroDictionary.Values.OrderByDescending(hero => hero.fightPower))
        {
            RealHeroObject heroObject = UI_PrefabLoader.Load<RealHeroObject>(heroGrid, GetType());
            heroObject.setData(hero);
            heroObject.setSelection(m_selected.Contains(hero));
            heroObject.setCallback(onClickHero);
        }
    }

    /// <summary>
    /// A picked hero is put back; another is added while the teams have room.
    /// </summary>
    private void onClickHero(RealHeroObject heroObject)
    {
        // Removing comes first, so clicking a picked hero takes it out. Otherwise the hero is
        // added only below the limit; at the limit the click changes nothing.
        if (m_selected.Remove(heroObject.hero) == false && m_selected.Count < teamSize)
        {
            m_selected.Add(heroObject.hero);
        }
        heroObject.setSelection(m_selected.Contains(heroObject.hero));
    }

    public void onClick_Confirm()
    {
        HeroTeamType teamType = m_type == UI_SummitTeamArrangePanel_Type.DefenceTeam ? HeroTeamType.HyperArenaDefense : HeroTeamType.HyperArenaAttack;
        HeroTeamDBEntity team = new HeroTeamDBEntity();
        foreach (HeroDBEntity hero in m_selected)
        {
            // Each hero is added under its heroId, together with its farQuestFightData.
            team.heroList.Add(hero.heroId, hero.farQuestFightData);
        }
        team.heroTeamName = teamType.ToString();
        team.heroTeamIndex = 0;
        team.heroTeamType = teamType;
        // The player's data is updated in slot 0 before the request is sent.
        DataManager.Instance.GetPlayerData.setHeroTeam(teamType, team, 0);
        new SetHeroTeam_ClientRequest(team).DoGOP_SendRequest();

        if (m_type == UI_SummitTeamArrangePanel_Type.DefenceTeam)
        {
            UI_MainUIManager.Instance.GoBackPreviousConfig();
            return;
        }
        HyperArenaStartFight_ClientRequest request = new HyperArenaStartFight_ClientRequest(team, m_enemy, response =>
        {
            if (response.result.IsGeneralSuccsess())
            {
                UI_MainUIManager.Instance.SwitchToInGameScene(m_fightData);
            }
        });
        // Set from the request before it is sent, so the response callback that reads this field
        // finds it filled.
        m_fightData = request.fightData;
        request.DoGOP_SendRequest();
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
