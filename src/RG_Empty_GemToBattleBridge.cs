/*
 * A bridge whose handlers all route to GemToBattleBridge_Logger, which has an empty body, so no
 * handler acts on the gem or the line it receives. initReGemController in
 * RG_Ingame_BattleToGemBridge passes one of these to the enemy gem controller in real PVP mode.
 */
using UnityEngine;

public class RG_Empty_GemToBattleBridge  : IRG_GemToBattleBridge
{

	public RG_Empty_GemToBattleBridge( ){ }

	/// <summary>
	/// Each handler only passes its own name to the logger, and handleGemLineDeleteStart does not
	/// even do that.
	/// </summary>
	public void handelOneGemDestory( ReGemContainer gem , ReGemConnectLine connectLine )
	{
		GemToBattleBridge_Logger("handelOneGemDestory");
	}

	public void handleGemLineDeleteStart( ReGemConnectLine connectLine )
	{
	}

	public void handleGemLineDeleteEnd( ReGemConnectLine connectLine )
	{
		GemToBattleBridge_Logger("handleGemLineDeleteEnd");
	}

	public void handleSelectNewGems( ReGemConnectLine connectLine )
	{
		GemToBattleBridge_Logger("handleSelectNewGems");
	}

	public void handleSelectGems( ReGemConnectLine connectLine )
	{
		GemToBattleBridge_Logger("handleSelectGems");
	}

	public void handleCancelGemLine( ReGemConnectLine connectLine )
	{
		GemToBattleBridge_Logger("handleCancelGemLine");
	}

	public void handlePlaySound( RG_AudioClipType clipType ,float pitch = 1 , float volume = 1 )
	{
		GemToBattleBridge_Logger("handlePlaySound");
	}

	/// <summary>
	/// Left empty, so the names passed in by the handlers go nowhere.
	/// </summary>
	void GemToBattleBridge_Logger( string log)
	{
	}
}
