namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// Row in the battle formation, running from Front at zero to Rear at two.
	/// </summary>
	public enum IngamePosition
	{
	    //前排
	    Front = 0,
	    //中排
	    Middle = 1,
	    //後排
	    Rear = 2,
	}
}
