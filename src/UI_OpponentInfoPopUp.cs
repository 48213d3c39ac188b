/*
 * Fills the arena opponent pop-up from one PlayerArenaData: icon, name, level, guild and rank as
 * text, and one hero object per defending hero. setData can be called again for another opponent,
 * since it rebuilds the hero grid each time.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An arena opponent: icon, name, level, guild, rank and defending heroes.
/// </summary>
public class UI_OpponentInfoPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_OpponentInfoPopUp m_instance;
    public static UI_OpponentInfoPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_OpponentInfoPopUp>();
            }
            return m_instance;
        }
    }

    public Image imgPlayerIcon;
    public Text txtName;
    public Text txtLevel;
    public Text txtGuild;
    public Text txtRank;
    public GameObject heroGrid;


    public void setData(PlayerArenaData opponent)
    {
        imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(opponent.picName);
        txtName.text = opponent.nickName;
        txtLevel.text = opponent.levelData.level.ToString();
        // An opponent with no guild shows an empty field rather than failing on a null string.
        txtGuild.text = opponent.guildName ?? string.Empty;
        txtRank.text = opponent.rankPosition.ToString();
        // Clearing first keeps heroes of a previously shown opponent out of the grid.
        DestroyAllChildGameObject(heroGrid);
        // Heroes follow the enumeration order of the defend team's keys.
        foreach (HeroDBEntity hero in opponent.arenaDefendTeam.Keys)
        {
            RealHeroObject heroObject = UI_PrefabLoader.Load<RealHeroObject>(heroGrid, GetType());
            heroObject.setData(hero);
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
