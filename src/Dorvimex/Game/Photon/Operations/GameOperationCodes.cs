namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Operation codes named after the request and response classes; each value is the matching
	/// PhotonOperationCode number, so a request and its response share one code.
	/// </summary>
	public enum GameOperationCodes : byte
	{
		StartingArena = 35,
		GetArenaOpponent = 36,
		ArenaStartFight = 37,
		ArenaRelaseCooldown = 49,
		CheckPVPIsAvalible = 77,
		GetHyperArenaOpponent = 105,
		HyperArenaStartFight = 106,
		HyperArenaFinishFight = 107,
		GetRealPVPRecord = 142,
	}
}
