using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// Keeps the battle's records (fevers, longest chain, ...) and says which of a stage's star rules
/// the battle meets, and how a rule reads.
/// </summary>
public class BattleStarManager : MonoBehaviour
{
	private static BattleStarManager m_instance;
	public static BattleStarManager Instance { get { return m_instance; } }

	private Dictionary<StarRecordType, int> m_records = new Dictionary<StarRecordType, int>();

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if (m_instance == this) {
			m_instance = null;
		}
	}

	public void clearAllRecords()
	{
		m_records.Clear();
	}

	public void addRecordValue(StarRecordType type, int value)
	{
		m_records[type] = getRecord(type) + value;
	}

	public void setRecordAsMax(StarRecordType type, int value)
	{
		m_records[type] = Mathf.Max(getRecord(type), value);
	}

	public int getRecord(StarRecordType type)
	{
		int value;
		return m_records.TryGetValue(type, out value) ? value : 0;
	}

	/// <summary>
	/// A rule without params is met for its own sake (win, all alive); the others compare a record
	/// or the time left with the rule's first param.
	/// </summary>
	public bool computeStar(CampaignStarData rule)
	{
		BattleContorller battle = BattleContorller.Instance;
		bool isWin = battle != null && battle.BattleEnemyList.Count == 0 && battle.BattleHeroList.Count > 0;
		int param = 0;
		if (rule.requiementParams.Count > 0) {
			int.TryParse(rule.requiementParams[0], out param);
		}
		switch (rule.ruleType) {
		case CampaignStarRuleType.BattleWin:
			return isWin;
		case CampaignStarRuleType.AllAlive:
			return battle != null && battle.CharaList.TrueForAll(u => u != null && !u.IsDead);
		case CampaignStarRuleType.RemainTimeLargerThan:
			return battle != null && battle.GameTime > param;
		case CampaignStarRuleType.FeverCountLargerEThan:
			return getRecord(StarRecordType.FeverCount) >= param;
		case CampaignStarRuleType.FeverCountLessEThan:
			return getRecord(StarRecordType.FeverCount) <= param;
		case CampaignStarRuleType.SingleChainLargerEThan:
			return getRecord(StarRecordType.SingleChainClearGems) >= param;
		case CampaignStarRuleType.ChainComboLargerEThan:
			return getRecord(StarRecordType.ChainCombo) >= param;
		case CampaignStarRuleType.FeverGemClearLargerEThan:
			return getRecord(StarRecordType.FeverGemClear) >= param;
		case CampaignStarRuleType.ChainCountLargerEThan:
			return getRecord(StarRecordType.ChainCount) >= param;
		case CampaignStarRuleType.BigBossWin:
			return isWin && battle.CurrentWave >= battle.MaxWaveIncludeBigBoss - 1;
		default:
			return false;
		}
	}

	public int getTotalStar(List<bool> stars)
	{
		return stars.FindAll(s => s).Count;
	}

	/// <summary>
	/// The rule's text, with its params put in.
	/// </summary>
	public string getDisplayText(CampaignStarData rule)
	{
		string text = PanelContentExcelManager.GetContentText("StarRule_" + rule.ruleType.ToString());
		return string.Format(text, rule.requiementParams.ToArray());
	}
}
