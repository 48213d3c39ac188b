/*
 * One rank tile in the real PVP rank preview. Init shows the rank picture and exp score, and
 * RefreshCurrent uses currentBg when the row ID equals the player's realPVPLevelData.level and
 * normalBg otherwise.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// real pvp 段位預覽介面中的任一段位項目
/// </summary>
public class RealPVPRankItem : MonoBehaviour
{
    public Image rankPic;
    public Text rankScore;
    public Image bg;
    public Sprite normalBg;
    public Sprite currentBg;

    private RealPVPRankExcelEntity _rankData;

    public void Init(RealPVPRankExcelEntity rankData)
    {
        rankPic.sprite = ImageLoader.LoadOtherPic(rankData.rankPic);
        rankScore.text = rankData.exp.ToString();
        _rankData = rankData;

        RefreshCurrent();
    }

    public void RefreshCurrent()
    {
        // Compares the row's ID, not its exp, with the player's level.
        if (_rankData.ID == DataManager.Instance.GetPlayerData.playerDBEntity.realPVPLevelData.level)
        {
            bg.sprite = currentBg;
        }
        else
        {
            bg.sprite = normalBg;
        }
    }
}
