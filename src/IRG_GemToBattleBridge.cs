/*
 * Callbacks about gems: one gem destroyed along with its connect line, line deletion start and
 * end, gem selection, line cancel, and sound playback.
 */
using UnityEngine;

public interface IRG_GemToBattleBridge
{
	void handelOneGemDestory(ReGemContainer gem, ReGemConnectLine connectLine);
	void handleGemLineDeleteStart(ReGemConnectLine connectLine);
	void handleGemLineDeleteEnd(ReGemConnectLine connectLine);
	void handleSelectNewGems(ReGemConnectLine connectLine);
	void handleSelectGems(ReGemConnectLine connectLine);
	void handleCancelGemLine(ReGemConnectLine connectLine);
	/// <summary>
	/// Pitch and volume default to 1f, so callers can pass only the clip type.
	/// </summary>
	void handlePlaySound(RG_AudioClipType clipType, float pitch = 1f, float volume = 1f);
}
