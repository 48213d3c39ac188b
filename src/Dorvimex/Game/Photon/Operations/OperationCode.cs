namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Operation codes named after the request and response classes; each value is the matching
	/// PhotonOperationCode number, so a request and its response share one code.
	/// </summary>
	public enum OperationCode : byte
	{
		RestartGame = 10,
		GetAllData = 11,
		UseMidasHand = 24,
		GetDailyBonus = 26,
		GetMailData = 27,
		ReadMailData = 28,
		EnterCampaignStage = 33,
		StartArena = 35,
		SweepCampaign = 38,
		RefreshCampaignStageQuota = 39,
		FinishFarQuest = 50,
		OpenFarQuestChest = 51,
		RefreshFarQuest = 52,
		StartCheckFarQuest = 53,
		SetPlayerFlag = 59,
		AquireExceptionExchangeData = 74,
		BuyExceptionExchange = 75,
		GetLegacyCode = 78,
		ObtainChapterBonus = 79,
		StartHyperArena = 104,
		GetConditionGift = 109,
		AddFriend = 110,
		AcceptFriend = 111,
		DeclineFriend = 112,
		SearchPlayer = 113,
		SetLeader = 114,
		GetLeaderList = 115,
		RefreshGuardianChest = 125,
		AquireGuardianChest = 126,
	}
}
