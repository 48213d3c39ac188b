/// <summary>
/// Six tooltip content names valued 0 to 5; the first one is the default.
/// </summary>
public enum ToolTipContentName
{
	StageInformation_ToolTip_Content,
	ApInformation_ToolTip,
	BattleResultItemToolTip,
	SkillDescription,
	HeroSkill_ToolTipContent,
	NewToolTipContent_Item
}
