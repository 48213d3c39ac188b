using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of an event leaderboard: rank, player, guild and the value ranked on; with no record
/// the row is emptied.
/// </summary>
public class RankMember : MonoBehaviour
{
    public Text txtRank;
    public Image imgPlayerIcon;
    public Text txtName;
    public Text txtLevel;
    public Text txtGuild;
    public Text txtValueName;
    public Text txtValue;

    public void init(XOperation_LeaderBoard_Record record, XopLeaderboardExcelEntity leaderboard)
    {
        if (record == null)
        {
            init();
            return;
        }
        txtRank.text = record.rank.ToString();
        imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(record.playerIcon);
        txtName.text = record.playerNickname;
        txtLevel.text = record.playerLevel.ToString();
        txtGuild.text = record.guildName ?? string.Empty;
        txtValueName.text = leaderboard.getParam1Name;
        txtValue.text = record.comapreValue.ToString();
    }

    /// <summary>
    /// A place of a leaderboard: the player and the value the board ranks on.
    /// </summary>
    public void init(int rank, PlayerDBEntity player, LeaderBoardType boardType)
    {
        txtRank.text = rank.ToString();
        imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(player.picName);
        txtName.text = player.nickname;
        txtLevel.text = player.levelData.level.ToString();
        txtGuild.text = string.Empty;
        txtValueName.text = PanelContentExcelManager.GetContentText("Ranking_" + boardType);
        txtValue.text = player.getRankingValue(boardType).ToString();
    }

    public void init()
    {
        txtRank.text = "-";
        imgPlayerIcon.sprite = null;
        txtName.text = string.Empty;
        txtLevel.text = string.Empty;
        txtGuild.text = string.Empty;
        txtValueName.text = string.Empty;
        txtValue.text = string.Empty;
    }
}
