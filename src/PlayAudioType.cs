/// <summary>
/// Twenty-one implicit values from 0 to 20; inserting a member shifts the value of every later
/// member.
/// </summary>
public enum PlayAudioType
{
	SE,
	BGM,
	Custom,
	SE_Back,
	SE_ChooseLevel,
	SE_Click,
	SE_Close,
	SE_EnterLevel,
	SE_Gacha,
	SE_GetHero,
	SE_LevelUp,
	SE_Lose,
	SE_RankUp,
	SE_Switch,
	SE_Tab,
	SE_Victory,
	SE_Warning,
	SE_WearItem,
	BGM_Main,
	BGM_Campaign,
	BGM_Battle
}
