using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using UnityEngine;

/// <summary>
/// The player's heroes, one icon each, strongest first. Opened as the hero list a click shows the
/// hero's details; opened for the default teams it only lists them.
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

    private OpenType m_openType = OpenType.HeroList;

    public UIWidgetConfig CreateConfig(OpenType openType)
    {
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
        List<HeroDBEntity> heroList = playerData.heroDictionary.Values.OrderByDescending(hero => hero.fightPower).ToList();
        DataManager.Instance.orderingHeroForHeroList = heroList.Select(hero => hero.heroExcelEntity).ToList();
        foreach (HeroDBEntity hero in heroList)
        {
            RealHeroObject heroObject = UI_PrefabLoader.Load<RealHeroObject>(heroGrid, GetType());
            heroObject.setData(hero);
            heroObject.setCallback(onClickHero);
        }
    }

    private void onClickHero(RealHeroObject heroObject)
    {
        if (m_openType == OpenType.HeroList)
        {
            UI_MainUIManager.Instance.switchPanels(PanelName.HeroDetail, true, heroObject.hero);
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
}
