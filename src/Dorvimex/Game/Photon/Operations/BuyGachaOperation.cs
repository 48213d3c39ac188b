namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// The gacha draw operation under the name that analytics report it by.
	/// </summary>
	public static class BuyGachaOperation
	{
		public static readonly string OperationName = PhotonOperationCode.BuyGachaOperation.ToString();
	}
}
