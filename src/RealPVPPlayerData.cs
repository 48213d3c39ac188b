/*
 * Fills one player's row in a real-time PvP view from a player record, showing icon, level,
 * nickname, optional guild, a signed score and a row of sword markers. The entity overload wraps
 * the player and guild records into a PlayerPartialData and forwards to the partial-data overload,
 * so all display logic lives in one place.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

[System.Serializable]
public class RealPVPPlayerData
{
    public Image playerIcon;
    public Image playerFrame;
    public Text playerLevelText;
    public Image guildIcon;
    public Text guildNameText;
    public Text playerNameText;
    public Text scoreText;
    public List<GameObject> swordList = new List<GameObject>();

    public void Init(PlayerDBEntity playerData, GuildDBEntity guildData, int score, int swordCount)
    {
        PlayerPartialData partialData = new PlayerPartialData(playerData);
        // Guild data is merged into the partial record here, so guild name and picture shown later
        // come from guildData rather than from the player record.
        partialData.fillData(guildData);
        Init(partialData, score, swordCount);
    }

    public void Init(PlayerPartialData playerPatialData, int score, int swordCount)
    {
        playerIcon.sprite = ImageLoader.LoadPlayerIcon(playerPatialData.picName);
        playerLevelText.text = "Lv." + playerPatialData.levelData.level;

        // A null or empty guild name hides both guild widgets; otherwise both are shown. Setting
        // them either way means a reused row never keeps an earlier player's guild.
        if (playerPatialData.guildName != null && playerPatialData.guildName != string.Empty)
        {
            guildIcon.sprite = ImageLoader.LoadHeroIcon(playerPatialData.guildPicFrontName);
            guildNameText.text = playerPatialData.guildName;
            guildIcon.gameObject.SetActive(true);
            guildNameText.gameObject.SetActive(true);
        }
        else
        {
            guildIcon.gameObject.SetActive(false);
            guildNameText.gameObject.SetActive(false);
        }

        playerNameText.text = playerPatialData.nickName;

        // The score only shows for players at or above the highest rank level, and is blank below
        // it. Zero and positive values get a "+" prefix, so 12 shows "+12", 0 shows "+0" and -5
        // shows "-5".
        if (playerPatialData.realPVPLevel >= RealPVPRankExcelManager.Instance.hightestLevel())
        {
            if (score >= 0)
            {
                scoreText.text = "+" + score.ToString();
            }
            else
            {
                scoreText.text = score.ToString();
            }
        }
        else
        {
            scoreText.text = string.Empty;
        }

        // Shows the first swordCount markers and hides the rest. With five markers and swordCount
        // 2, indexes 0 and 1 are active. Zero or a negative count hides all of them, and a count
        // above the list size shows all of them.
        for (int i = 0; i < swordList.Count; i++)
        {
            swordList[i].SetActive(i < swordCount);
        }
    }
}
