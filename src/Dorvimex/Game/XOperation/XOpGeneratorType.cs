/*
 * Generator modes for operations, with NotEnable at zero as the default.
 */
namespace Dorvimex.Game.XOperation
{	
	public enum XOpGeneratorType
	{
	    NotEnable = 0,
	    AllTime = 1,
	    ServerSync = 2,
	    ServerAsync = 3,
	}
}
