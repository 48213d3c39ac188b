/*
 * The open type is put into the config by CreateConfig and read back in OnLoadConfig, which then
 * rebuilds the grid; onClickHero branches on the same type. Heroes are sorted once per rebuild,
 * and the same order is stored in DataManager as hero table entries. In default team mode a click
 * edits the preset team in place, sends the whole team to the server and updates only the clicked
 * icon.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// The player's heroes, one icon each, strongest first. Opened as the hero list a click shows the
/// hero's details; opened for the default team a click takes a hero in or out of it.
/// </summary>
public class UI_HeroListPanel : MultiUIPanelBase
{
    public enum OpenType
    {
        HeroList,
        DefaultTeam
    }

    private static UI_HeroListPanel m_instance;
    public static UI_HeroListPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroListPanel>();
            }
            return m_instance;
        }
    }

    public GameObject heroGrid;

    /// <summary>
    /// The hero list until a loaded config sets it.
    /// </summary>
    private OpenType m_openType = OpenType.HeroList;

    public UIWidgetConfig CreateConfig(OpenType openType)
    {
        // The open type is parameter 0, which OnLoadConfig reads back.
        return new UIWidgetConfig(this, openType);
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        m_openType = config.GetParamter<OpenType>(0);
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        DestroyAllChildGameObject(heroGrid);
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        // Highest fight power first; OrderByDescending is stable, so ties keep the dictionary's
        // order.
        List<HeroDBEntity> heroList = playerData.heroDictionary.Values.OrderByDescending(hero => hero.fightPower).ToList();
        // The hero table entries in the same order as the icons.
        DataManager.Instance.orderingHeroForHeroList = heroList.Select(hero => hero.heroExcelEntity).ToList();
        HeroTeamDBEntity defaultTeam;
        playerData.getHeroTeam(out defaultTeam, HeroTeamType.PresetTeam);
        foreach (HeroDBEntity hero in heroList)
        {
            RealHeroObject heroObject = UI_PrefabLoader.Load<RealHeroObject>(heroGrid, GetType());
            if (m_openType == OpenType.DefaultTeam)
            {
                heroObject.displayTypes.Add(RealHeroObjectDisplayType.NormalSelection);
            }
            heroObject.setData(hero);
            // In hero list mode every icon is unselected; in default team mode only heroes already
            // in the preset team are selected.
            heroObject.setSelection(m_openType == OpenType.DefaultTeam && defaultTeam.heroList.ContainsKey(hero.heroId));
            heroObject.setCallback(onClickHero);
        }
    }

    /// <summary>
    /// Opens the list for the default team.
    /// </summary>
    public void onClickDefaultTeam()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.HeroList_DefaultTeam, true);
    }

    private void onClickHero(RealHeroObject heroObject)
    {
        if (m_openType == OpenType.HeroList)
        {
            UI_MainUIManager.Instance.switchPanels(PanelName.HeroDetail, true, heroObject.hero);
            return;
        }
        // The default team: a click takes the hero in or out, up to a team's size, and saves it.
        HeroTeamDBEntity defaultTeam;
        DataManager.Instance.GetPlayerData.getHeroTeam(out defaultTeam, HeroTeamType.PresetTeam);
        int heroId = heroObject.hero.heroId;
        if (defaultTeam.heroList.ContainsKey(heroId))
        {
            defaultTeam.heroList.Remove(heroId);
        }
        else if (defaultTeam.heroList.Count < GameDefinitions.Instance.HEROES_PER_TEAM)
        {
            defaultTeam.heroList.Add(heroId, new SingleHeroFightData(heroId));
        }
        else
        {
            // With a team size of 5 and 5 heroes already in, a sixth is refused here, and neither
            // the team nor the server is touched.
            TextAlertSystem.Instance.Show(GameOPResultCode.HeroPerTeamNotMatched);
            return;
        }
        // The team is changed locally first and the request carries the whole team; its answer is
        // not waited on.
        new SetHeroTeam_ClientRequest(defaultTeam).DoGOP_SendRequest();
        // Read back from the team, so the icon matches the team whether the hero was added or
        // removed.
        heroObject.setSelection(defaultTeam.heroList.ContainsKey(heroId));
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
