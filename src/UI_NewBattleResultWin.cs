/*
 * Fills the win screen for a finished fight. setData keeps the fight data and mode, writes the
 * star count, and adds one result row for each hero of the player's team, each row built from
 * hero.Clone(). The star count, experience bars and dropped items apply only when the fight data
 * is a NormalFightData. For other fight kinds the star text is empty and showItem adds nothing.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A won fight: the stars earned, then a copy of each hero of the team as before the win, with the experience it gained, and
/// at the end of the stars' animation (BattleResultAfterStar) the items dropped.
/// </summary>
public class UI_NewBattleResultWin : MultiUIPopUpPanel
{
    private static UI_NewBattleResultWin m_instance;
    public static UI_NewBattleResultWin Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewBattleResultWin>();
            }
            return m_instance;
        }
    }

    public BattleContorller.GameMode m_ingameMode;

    public Text txtStar;
    public GameObject heroGrid;
    public GameObject itemGrid;

    private FightDataBase m_fightData;

    public void setData(FightDataBase fightData, BattleContorller.GameMode mode)
    {
        m_fightData = fightData;
        m_ingameMode = mode;
        NormalFightData normalFightData = fightData as NormalFightData;
        // Other fight kinds have no star count, so the text is blanked rather than left over from
        // an earlier fight.
        txtStar.text = normalFightData != null ? normalFightData.star.ToString() : string.Empty;

        PlayerData playerData = DataManager.Instance.GetPlayerData;
        DestroyAllChildGameObject(heroGrid);
        // The item grid is cleared here as well, so it stays empty until showItem fills it.
        DestroyAllChildGameObject(itemGrid);
        foreach (HeroDBEntity hero in fightData.playerHeroTeam.getHeroList(playerData, false).ConvertAll(playerHero => playerHero.Clone()))
        {
            HeroResultObject heroResult = UI_PrefabLoader.Load<HeroResultObject>(heroGrid, GetType());
            heroResult.init(hero);
            Sprite icon;
            Sprite frame;
            ImageLoader.LoadHeroIconAndFrame(hero.rankEntity.heroIcon, hero.rankDataEntity.framePic, out icon, out frame);
            heroResult.setIcon(icon, frame);
            if (normalFightData != null)
            {
                // Experience is worked out only for normal fights, from the fight data and the
                // row's hero.
                heroResult.calcExpAndFillAmount(normalFightData, hero);
            }
        }
    }

    /// <summary>
    /// The items the fight dropped, once the stars have been shown.
    /// </summary>
    public void showItem()
    {
        // Cleared again so that a second call does not add the items twice.
        DestroyAllChildGameObject(itemGrid);
        NormalFightData normalFightData = m_fightData as NormalFightData;
        if (normalFightData == null)
        {
            return;
        }
        foreach (ItemDBEntity item in normalFightData.getDisplayItemList(DataManager.Instance.GetPlayerData))
        {
            ItemObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid, GetType()).GetComponent<ItemObject>();
            itemObject.setItem(item);
            itemObject.setDisplayParameter(true, true, true, true);
        }
    }

    public void onClick_Close()
    {
        Hide();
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
