namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// The exception exchange operation under the name that analytics report it by.
	/// </summary>
	public static class BuyExceptionExchangeOperation
	{
		public static readonly string OperationName = PhotonOperationCode.BuyExceptionExchangeOperation.ToString();
	}
}
