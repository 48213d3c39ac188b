/*
 * Positive values rise from New to Heavy. NotActive, Closed and Maintain are negative, and Offline
 * is zero.
 */
namespace Dorvimex.Game.Utilities
{
	public enum ServerStatus
	{
	    New = 10,
	    Light = 20,
	    Normal = 30,
	    Heavy = 40,
	    NotActive = -10,
	    Closed = -20,
	    Maintain = -30,
	    Offline = 0,
	}
}
