using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

/// <summary>
/// Shows one raid-boss attack record: attacker name, "Lv." level, damage with group separators,
/// attack time, and the team's heroes parsed from the stored team string.
/// </summary>
public class RaidBossRecord_SItem : ScrollViewSingleItem {

	public Text attackerNameText;
	public Text attackerLevelText;
	public Text damageText;
	public Text attackTimeText;

	public List<HeroObject> heroObjList;

	RaidBossRecordDBEntity mRaidBossRecordData;

	public void Init (RaidBossRecordDBEntity raidBossRecordData)
	{
		this.mRaidBossRecordData = raidBossRecordData;
		this.attackerNameText.text = mRaidBossRecordData.attackerNickName;
		this.attackerLevelText.text = "Lv." + mRaidBossRecordData.attackerLevel;
		// "#,##0" groups thousands with the current culture's separator, so 1234567 becomes
		// 1,234,567 under a comma-separator culture.
		this.damageText.text = mRaidBossRecordData.damage.ToString ("#,##0");
		this.attackTimeText.text = mRaidBossRecordData.attackTime.ToString ("M/dd HH:mm:ss");

		//Setup heroObj
		List<HeroDBEntity> heroEntityList = HeroTeamDBEntity.GetHeroListFromString (raidBossRecordData.usingTeamString);

		// Runs to the smaller of the two counts: with 5 hero slots and 3 parsed heroes, only the
		// first 3 slots are set, and the rest keep what they held.
		for (int i = 0; i < Mathf.Min(this.heroObjList.Count, heroEntityList.Count); i++)
		{
			heroObjList [i].setHero (heroEntityList[i]);
		}
	}

}
