/*
 * When its animator state is entered, tells the shared battle-win result window to show its items.
 */
using UnityEngine;

using Dorvimex.Game.Entity;

public class BattleResultAfterStar : StateMachineBehaviour {

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (animator.gameObject != null)
		{
			UI_NewBattleResultWin.Instance.showItem();
		}
	}
}
