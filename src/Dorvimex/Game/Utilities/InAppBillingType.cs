namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// 內購類型
	/// </summary>
	public enum InAppBillingType 
	{
	    //內購都成功
	    AlwaysSuccess = 0,
	    //Goole Play
	    GooglePlay = 1,
	    //MOLPay
	    MOLPay = 2,
	    //IOS Pay
	    IOSPay = 3,
	}
}
