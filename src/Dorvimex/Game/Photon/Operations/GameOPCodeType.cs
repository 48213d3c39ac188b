namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Operation codes named after the request and response classes; each value is the matching
	/// PhotonOperationCode number, so a request and its response share one code.
	/// </summary>
	public enum GameOPCodeType : byte
	{
		GetAllData = 11,
		BuyEnergy = 25,
		ChangePlayerPic = 32,
		DonePayment = 42,
		BuyVIPGift = 57,
		ChangeNickName = 62,
		SendCustomerService = 63,
		CheckRegisterPurchase = 76,
		DeletePlayer = 208,
		/// <summary>
		/// Event code (see PhotonEventCode.DuplicatePlayerOperation); events are numbered apart from operations.
		/// </summary>
		DuplicatedPlayerNotice = 2,
	}
}
