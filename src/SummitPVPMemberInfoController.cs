using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

/// <summary>
/// The opening panel of a summit PvP fight: both sides as in PvP, and which round of the match it
/// is.
/// </summary>
public class SummitPVPMemberInfoController : PVPMemberInfoController
{
	public Text txtRound;

	public void InitForSummit(List<HeroDBEntity> playerHeroes, List<HeroDBEntity> enemyHeroes, PlayerSummitArenaData enemyData, int round)
	{
		InitForSummit(playerHeroes, enemyHeroes, enemyData);
		if (txtRound != null) {
			txtRound.text = round.ToString();
		}
	}
}
