namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Operation codes named after the request and response classes; each value is the matching
	/// PhotonOperationCode number, so a request and its response share one code.
	/// </summary>
	public enum LobbyOpCode : byte
	{
		SellItems = 12,
		GearForge = 13,
		Bid = 21,
		TransformOmniToSoulGem = 44,
		TranformAllExceedSoulGem = 45,
		LevelUpSkill = 46,
		SetHeroTeam = 54,
		UseItemOp = 56,
		LoginSevenDaysGetItem = 149,
	}
}
