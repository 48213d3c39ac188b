/*
 * Byte-backed version check outcome: succeeded, major or minor mismatch, or not checked.
 */
namespace Dorvimex.Game.Utilities
{
	public enum VersionCheckResultCode : byte 
	{
	    Succeed = 0,
	    MajorIncorrect = 1,
	    MinorIncorrect = 2,
	    NotChecked = 3,
	}
}
