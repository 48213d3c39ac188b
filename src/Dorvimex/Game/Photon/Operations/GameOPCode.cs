namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Operation codes named after the request and response classes; each value is the matching
	/// PhotonOperationCode number, so a request and its response share one code.
	/// </summary>
	public enum GameOPCode : byte
	{
		GetMerchantDataRequest = 20,
		GetMerchantDataResponse = 20,
		BuyMerchantItemResponse = 21,
		PayForRefreshMerchantRequest = 22,
		PayForRefreshMerchantResponse = 22,
		FinishMissionRequest = 40,
		FinishMissionResponse = 40,
		AcceptInviterCodeRequest = 41,
		AcceptInviterCodeResponse = 41,
		AcceptGiftCodeRequest = 43,
		AcceptGiftCodeResponse = 43,
		ArenaBuyQuota = 48,
		ArenaFinishFight = 55,
		ChangeTutorialFlag = 64,
		CustomLog = 67,
		GetXSBriefDatas = 68,
		Exchange = 71,
		XOpAquireDaily = 72,
		XOpAquirePaymentBonus = 73,
		XOpBuyGift = 120,
		XOpCheckGift = 121,
		AquirePeriodBonusRequest = 122,
		AquirePeriodBonusResponse = 122,
		XOpGetLeaderBoard = 123,
		XOpAquireAccumPayment = 124,
		CheckMilkGiftBuyableRequest = 131,
		CheckMilkGiftBuyableResponse = 131,
		SigilEquip = 143,
		SigilDisassemble = 144,
		SigilRankUp = 145,
		GenerateRandomSigil = 146,
		SigilSell = 147,
		BuyWeightedGift = 150,
		GetNewsRequest = 151,
		GetNewsResponse = 151,
		PaymentActivityGetReward = 152,
		GetPuzzleBonus = 153,
		Test = 199,
		BackstageLogin = 201,
		SendMail = 202,
		CreateGiftCode = 203,
		RefreshStageExcel = 204,
	}
}
