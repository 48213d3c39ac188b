namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// 內購驗證結果
	/// </summary>
	public enum IosPaymentVarifyResult
	{
	    //交易成功(資料也確認正確)
	    Success = 0,
	    //交易成功	
	    //但是資料傳回來時in_app被設null
	    In_App_Null = -1,
	    //交易成功
	    //但in_app陣列count是0
	    In_App_Count_0 = -2,
	    //交易成功	
	    //但product id跟server資料不同
	    Product_Id_Not_Match = -3,
	    //交易成功
	    //但transaction id跟server資料不同
	    Transaction_Id_Not_Match = -4,
	    //交易成功
	    //但其他原因(資料錯誤)	
	    Other_Error = -5,
	}
}
