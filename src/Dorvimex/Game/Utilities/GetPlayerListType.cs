namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// 獲取玩家列表
	/// </summary>
	public enum GetPlayerListType 
	{
	    //贈言取出玩家列表
	    InviteFromGiftCode = 0,
	    //取出好友列表
	    FriendList = 1,
	    //取出等待你接受好友申請的列表
	    AcceptList = 2,
	}
}
