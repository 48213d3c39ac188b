/*
 * Fills the arena opponent tooltip from one arena record each time setData is called: icon, level,
 * name, guild and rank position.
 */
using Dorvimex.Game.Entity;
using UnityEngine.UI;

/// <summary>
/// An arena opponent's icon, level, name, guild and rank.
/// </summary>
public class NewToolTipContent_ArenaOpponent : NewToolTipContent
{
	public Image playerIcon;
	public Text playerLevel;
	public Text playerName;
	public Text playerGuildName;
	public Text txtRank;

	public void setData(PlayerArenaData arenaData)
	{
		playerIcon.sprite = ImageLoader.LoadPlayerIcon(arenaData.picName);
		playerLevel.text = arenaData.levelData.level.ToString();
		playerName.text = arenaData.nickName;
		// A null guild name shows as empty text instead of reaching the Text component.
		playerGuildName.text = arenaData.guildName ?? string.Empty;
		txtRank.text = arenaData.rankPosition.ToString();
	}
}
