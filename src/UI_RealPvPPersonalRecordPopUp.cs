/*
 * Shows a player's real-time PvP personal record: portrait, guild, rank or a "not fought yet"
 * marker, win and kill counts, and up to four most-used heroes. setPlayerData fills the header
 * from a PlayerData. Show requests recent match records from the server only when the cached list
 * is null; the callback stores them in the player data and then builds the hero list. Otherwise
 * the cached list is used right away. Hero usage is counted from whichever side of each record the
 * local player fought on.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Photon.Operations;

public class UI_RealPvPPersonalRecordPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_RealPvPPersonalRecordPopUp m_instance;

    public static UI_RealPvPPersonalRecordPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RealPvPPersonalRecordPopUp>();
            }
            return m_instance;
        }
    }

    public Image PlayerIcon;
    public Text PlayerName;
    public Image GuildPortrait;
    public Text GuildName;

    public RealPVPRank realPVPRank;
    public GameObject notFightYetText;

    public Text realPVPWinCount;
    public Text realPVPWinCountThisSeason;
    public Text realPVPHighestExp;
    public Text realPVPKillCount;

    public GameObject favoriteHerosGrid;
    /// <summary>
    /// Holds the cells created by the last SetMyFavoriteHeros call; Show resets each one.
    /// </summary>
    private List<UI_RealPVPFavoriteHeros> heros = new List<UI_RealPVPFavoriteHeros>();
    /// <summary>
    /// The upper limit on hero cells. It is checked after each cell is added.
    /// </summary>
    private const int FAVORITE_HERO_MAX_COUNT = 4;

    public override void Show(bool playAnimation = true)
    {
        base.Show(playAnimation);

        // A null list means the records were never fetched. An empty list counts as fetched and
        // does not trigger another request. The request asks for 10 records.
        if (DataManager.Instance.GetPlayerData.realPVPRecordList == null)
        {
            GetRealPVPRecord_ClientRequest clientRequest = new GetRealPVPRecord_ClientRequest(onGetOpponentCallback, 10);
            clientRequest.DoGOP_SendRequest();
        }
        else
        {
            SetMyFavoriteHeros();
        }

        // Resets every cell currently held in heros. If the records are still being fetched, these
        // may be cells from an earlier build.
        for (int i = 0; i < heros.Count; i++)
        {
            heros[i].ResetData();
        }
    }

    public void setPlayerData(PlayerData playerData)
    {
        PlayerIcon.sprite = ImageLoader.LoadPlayerIcon(playerData.playerDBEntity.picName);
        PlayerName.text = playerData.playerDBEntity.nickname;

        GuildDBEntity guildData = playerData.guildContainer.guildData;
        // A missing guild hides both guild widgets, so an earlier player's guild never stays
        // visible.
        if (guildData != null)
        {
            GuildPortrait.sprite = ImageLoader.LoadHeroIcon(guildData.guildPicFrontName);
            GuildName.text = guildData.guildName;
            GuildPortrait.gameObject.SetActive(true);
            GuildName.gameObject.SetActive(true);
        }
        else
        {
            GuildPortrait.gameObject.SetActive(false);
            GuildName.gameObject.SetActive(false);
        }

        // A fight count of zero or less shows the placeholder and passes -1 as the rank level.
        // Otherwise the highest rank reached is shown.
        if (playerData.playerDBEntity.realPVPFightCount <= 0)
        {
            notFightYetText.SetActive(true);
            realPVPRank.setRankData(-1);
        }
        else
        {
            notFightYetText.SetActive(false);
            realPVPRank.setRankData(playerData.playerDBEntity.realPVPHighestLevel);
        }

        realPVPWinCount.text = playerData.playerDBEntity.realPVPWinCount.ToString();
        realPVPWinCountThisSeason.text = playerData.playerDBEntity.realPVPWinCount.ToString();

        realPVPKillCount.text = playerData.playerDBEntity.realPVPKillCount.ToString();
    }

    public void onGetOpponentCallback(GetRealPVPRecordResponse response)
    {
        // Any result other than Success leaves the cache null, so the next Show sends the request
        // again.
        if (response.result == GameOPResultCode.Success)
        {
            DataManager.Instance.GetPlayerData.realPVPRecordList = response.record;
            SetMyFavoriteHeros();
        }
    }

    private void SetMyFavoriteHeros()
    {
        // Old cells are destroyed before the null or empty check, so a missing or empty list
        // leaves the grid blank.
        MultiUIPanelBase.DestroyAllChildGameObject(favoriteHerosGrid.gameObject);
        List<RealPVPRecordDBEntity> list = DataManager.Instance.GetPlayerData.realPVPRecordList;
        if (list == null || list.Count <= 0)
        {
            return;
        }

        // winCountDict counts wins per hero id and totalCountDict counts appearances. Every hero
        // seen gets a win entry, even if it is 0, so the later lookup by pair.Key always finds
        // one.
        Dictionary<int, int> winCountDict = new Dictionary<int, int>();
        Dictionary<int, int> totalCountDict = new Dictionary<int, int>();

        foreach (var record in list)
        {
            // When the local player was the attacker, their heroes are playerHeroes and a positive
            // winState is their win. Otherwise their heroes are enemyHeroes and a negative
            // winState is their win. For example, a record with winState -1 and hero 7 in
            // enemyHeroes adds 1 to both counts for hero 7, while winState 0 or above adds only to
            // the total.
            if (record.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
            {
                foreach (var hero in record.playerHeroes)
                {
                    if (record.winState > 0)
                    {
                        int winCount;
                        if (winCountDict.TryGetValue(hero.Key.heroId, out winCount))
                        {
                            winCount += 1;
                            winCountDict[hero.Key.heroId] = winCount;
                        }
                        else
                        {
                            winCountDict.Add(hero.Key.heroId, 1);
                        }
                    }
                    else
                    {
                        int winCount;
                        if (!winCountDict.TryGetValue(hero.Key.heroId, out winCount))
                        {
                            winCountDict.Add(hero.Key.heroId, 0);
                        }
                    }

                    int totalCount;
                    if (totalCountDict.TryGetValue(hero.Key.heroId, out totalCount))
                    {
                        totalCount += 1;
                        totalCountDict[hero.Key.heroId] = totalCount;
                    }
                    else
                    {
                        totalCountDict.Add(hero.Key.heroId, 1);
                    }
                }
            }
            else
            {
                foreach (var hero in record.enemyHeroes)
                {
                    if (record.winState < 0)
                    {
                        int winCount;
                        if (winCountDict.TryGetValue(hero.Key.heroId, out winCount))
                        {
                            ++winCount;
                            winCountDict[hero.Key.heroId] = winCount;
                        }
                        else
                        {
                            winCountDict.Add(hero.Key.heroId, 1);
                        }
                    }
                    else
                    {
                        int winCount;
                        if (!winCountDict.TryGetValue(hero.Key.heroId, out winCount))
                        {
                            winCountDict.Add(hero.Key.heroId, 0);
                        }
                    }

                    int totalCount;
                    if (totalCountDict.TryGetValue(hero.Key.heroId, out totalCount))
                    {
                        ++totalCount;
                        totalCountDict[hero.Key.heroId] = totalCount;
                    }
                    else
                    {
                        totalCountDict.Add(hero.Key.heroId, 1);
                    }
                }
            }
        }

        // Sorts heroes by appearance count, highest first. Ties fall in the dictionary's
        // enumeration order.
        var res = totalCountDict.OrderByDescending(pair => pair.Value);

        int currentShowCount = 0;
        heros.Clear();
        foreach (var pair in res)
        {
            //count increase
            ++currentShowCount;
            // The icon comes from the hero's rank-table entry at rank 1.
            HeroRankExcelEntity heroRankEntity = HeroRankExcelManager.Instance.getHeroRankEntity(pair.Key, 1);

            var heroObj = UI_PrefabLoader.Load(PrefabName.RealPVPFavoriteHeros, favoriteHerosGrid, this.GetType());
            LocalizationText.replaceAllTextUnderGameObject(heroObj);
            UI_RealPVPFavoriteHeros heroCell = heroObj.GetComponent<UI_RealPVPFavoriteHeros>();
            heroCell.heroIcon.sprite = ImageLoader.LoadHeroIcon(heroRankEntity.heroIcon);
            // Each cell gets the total number of records, the hero's wins and its appearances. For
            // example, 10 records with a hero used 6 times and winning 4 gives (10, 4, 6).
            heroCell.setData(list.Count, winCountDict[pair.Key], pair.Value);
            heros.Add(heroCell);

            // The counter rises before this check, so at most four cells are built; with seven
            // heroes the loop stops after the fourth.
            if (currentShowCount >= FAVORITE_HERO_MAX_COUNT)
            {
                break;
            }
        }
    }

    #region IBlackGroundOnClick implementation
    public void BlackBackground_OnClick()
    {
        Hide();
    }
    #endregion
}
