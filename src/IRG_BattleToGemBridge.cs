/*
 * Sets character icons from a unit list, adds one given gem, sets a time factor, and enters or
 * exits fever mode.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IRG_BattleToGemBridge
{
	void setCharacterIcons(List<BattleUnitController> units);
	void addOneSpecificGem(ReGemFuncBase gemFunc);
	void setTimeFactor(float timeFactor);
	void enterFeverMode();
	void exitFeverMode();
}
