/*
 * Drives one board gem through a state machine that moves only when syncUpdate is called. Entering
 * any state fires the animator trigger of the same name and tells gemFunction, and leaving a state
 * other than Disappear or Creating tells it too. Creating goes straight on to Falling, and
 * entering Disappear hands the gem to the callback given to init. Buffs first mark gems through
 * onBuffEffect and later destroy the marked ones through onBuffRealEffect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;

/// <summary>
/// One gem on the board: its look, its place (finalGemSlot), its state and its function. A gem is
/// created, falls to its slot, idles, may be selected, is destroyed and disappears back into the
/// pool.
/// </summary>
public class ReGemContainer : MonoBehaviour
{
    public Image imgGem;
    public Image imgMask;
    public Image imgSkill;
    public Animator animator;
    public GameObject deadMask;
    public GameObject buffTargetMask;
    public GameObject bonusMark;

    /// <summary>
    /// Not serialized: init sets parentController, while gemFunction and finalGemSlot are not set
    /// anywhere in this class.
    /// </summary>
    [NonSerialized] public ReGemController parentController;
    [NonSerialized] public ReGemFuncBase gemFunction;
    [NonSerialized] public ReGemGridSlot finalGemSlot;
    public DorvimexTuple<int, int> currentGemIndex;
    public float currentMovementSpeed;
    public bool isSpecialDestroy;
    public float specialDestroyTime;

    public StateMachineController<RG_GemState, RG_GemTransition> stateMachine;
    public RG_GemState currentState { get { return stateMachine.currentState; } }

    Action<ReGemContainer> callbackDisappear;
    GemBuffEffect buffTarget;

    /// <summary>
    /// Must run before syncUpdate or any state query, because stateMachine is only made here.
    /// Calling it again builds a fresh machine and clears the speed and the destroy flags.
    /// </summary>
    public void init(Action<ReGemContainer> callbackDisappear, ReGemController parentController)
    {
        this.callbackDisappear = callbackDisappear;
        this.parentController = parentController;
        currentMovementSpeed = 0;
        isSpecialDestroy = false;
        specialDestroyTime = 0;

        stateMachine = new StateMachineController<RG_GemState, RG_GemTransition>();
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Disappear, null, SM_EnterState));
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Creating, null, SM_EnterState));
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Falling, null, SM_EnterState, SM_ExitState));
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Idle, SM_Idle_SyncUpdate, SM_EnterState, SM_ExitState));
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Selected, null, SM_EnterState, SM_ExitState));
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Destroying, SM_Destroying_SyncUpdate, SM_EnterState, SM_ExitState));

        stateMachine.addTransition(RG_GemTransition.Disappear_To_Creating, new StateMachineTransition<RG_GemState>(RG_GemState.Disappear, RG_GemState.Creating));
        stateMachine.addTransition(RG_GemTransition.Creating_To_Falling, new StateMachineTransition<RG_GemState>(RG_GemState.Creating, RG_GemState.Falling));
        stateMachine.addTransition(RG_GemTransition.Falling_To_Idle, new StateMachineTransition<RG_GemState>(RG_GemState.Falling, RG_GemState.Idle));
        stateMachine.addTransition(RG_GemTransition.Idle_To_Falling, new StateMachineTransition<RG_GemState>(RG_GemState.Idle, RG_GemState.Falling));
        stateMachine.addTransition(RG_GemTransition.Idle_To_Selected, new StateMachineTransition<RG_GemState>(RG_GemState.Idle, RG_GemState.Selected));
        stateMachine.addTransition(RG_GemTransition.Selected_To_Idle, new StateMachineTransition<RG_GemState>(RG_GemState.Selected, RG_GemState.Idle));
        // One key, IdleSelected_To_Destroying, is added twice, once from Idle and once from
        // Selected, so the same key moves either state to Destroying.
        stateMachine.addTransition(RG_GemTransition.IdleSelected_To_Destroying, new StateMachineTransition<RG_GemState>(RG_GemState.Idle, RG_GemState.Destroying));
        stateMachine.addTransition(RG_GemTransition.IdleSelected_To_Destroying, new StateMachineTransition<RG_GemState>(RG_GemState.Selected, RG_GemState.Destroying));
        stateMachine.addTransition(RG_GemTransition.Detroying_To_Disappear, new StateMachineTransition<RG_GemState>(RG_GemState.Destroying, RG_GemState.Disappear));

        // The machine starts in Disappear, where isCountAsMoving and isCountAsTargeting are both
        // false until Disappear_To_Creating is invoked.
        stateMachine.setIsWorking(true, RG_GemState.Disappear);
    }

    void SM_EnterState(RG_GemState state)
    {
        // Trigger names are the enum names, so renaming a state needs the same rename in the
        // animator.
        animator.SetTrigger(state.ToString());
        if (gemFunction != null) gemFunction.functionFromGemContainerSM(true, state);

        if (state == RG_GemState.Creating)
        {
            // Creating lasts no time: gemFunction hears Creating begin, then the machine goes on
            // to Falling from inside this handler.
            stateMachine.invokeTransition(RG_GemTransition.Creating_To_Falling);
        }
        else if (state == RG_GemState.Destroying)
        {
            // Restarted on each entry, so specialDestroyTime measures only the current stay in
            // Destroying.
            specialDestroyTime = 0;
        }
        else if (state == RG_GemState.Disappear)
        {
            callbackDisappear(this);
        }
    }

    void SM_ExitState(RG_GemState state)
    {
        if (gemFunction != null) gemFunction.functionFromGemContainerSM(false, state);
    }

    void SM_Idle_SyncUpdate(RG_GemState state, float deltaTime)
    {
        // Idle is the only state that passes ticks to gemFunction, and it needs gemFunction to be
        // set.
        gemFunction.syncUpdate(deltaTime);
    }

    void SM_Destroying_SyncUpdate(RG_GemState state, float deltaTime)
    {
        specialDestroyTime += deltaTime;
    }

    public void syncUpdate(float deltaTime)
    {
        stateMachine.syncUpdate(deltaTime);
    }

    public void setPic()
    {
        gemFunction.setPic();
    }

    public List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> getSlotsIfSelectThisGem(ReGemConnectLine gridLine, ReGemGrid gemGrid)
    {
        return gemFunction.getSlotsIfSelectThisGem(gridLine, gemGrid);
    }

    /// <summary>
    /// Still holds a slot of its own: everything but a gem that has disappeared.
    /// </summary>
    public bool isCountAsMoving()
    {
        return currentState != RG_GemState.Disappear;
    }

    /// <summary>
    /// Will keep its slot: a gem being destroyed already makes room for the gems behind it.
    /// </summary>
    public bool isCountAsTargeting()
    {
        return currentState != RG_GemState.Disappear && currentState != RG_GemState.Destroying;
    }

    /// <summary>
    /// The gem has reached a slot; it has arrived for good when that slot is its own.
    /// </summary>
    public bool onGemArrival(ReGemGrid gemGrid)
    {
        // Returns false while finalGemSlot is null. Otherwise the grid index of the shifted local
        // position must equal the slot's realIndex pair, and Equals compares the two pairs by
        // value, not by reference.
        return finalGemSlot != null && gemGrid.getIndexFromVector3(transform.localPosition + new Vector3(0.5f, 0.5f, 0)).Equals(
            new DorvimexTuple<int, int>(finalGemSlot.realIndex_x, finalGemSlot.realIndex_y));
    }

    public void setOtherSelect(int selectCount)
    {
        animator.SetInteger("selectCount", selectCount);
    }

    public void setDeadMask(bool isDead)
    {
        if (deadMask != null) deadMask.SetActive(isDead);
    }

    public void SetBonus(float bonus)
    {
        // The mark shows only above 1.0: a bonus of 1.5 shows it, and 1.0 or less hides it.
        if (bonusMark != null) bonusMark.SetActive(bonus > 1.0f);
    }

    public void onEnterFever(bool isSelected)
    {
        // Gems being destroyed or already gone are skipped, so only gems that keep their slot are
        // told of fever.
        if (gemFunction != null && isCountAsTargeting()) gemFunction.onEnterFever();
    }

    public void onExitFever(bool isSelected)
    {
        if (gemFunction != null && isCountAsTargeting()) gemFunction.onExitFever();
    }

    public void resetBuff()
    {
        buffTarget = null;
        if (buffTargetMask != null) buffTargetMask.SetActive(false);
    }

    /// <summary>
    /// A gem-destroying buff marks the gems it will take.
    /// </summary>
    public void onBuffEffect(GemBuffEffect buffEffect)
    {
        if (!isCountAsTargeting() || gemFunction == null || finalGemSlot == null) return;

        bool isTarget = false;
        switch (buffEffect.buffType)
        {
            case GemBuffType.DestroyGem_Ultimate:
                isTarget = gemFunction.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc;
                break;
            case GemBuffType.DestroyGem_Normal:
                isTarget = gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc;
                break;
            case GemBuffType.DestroyGem_Up:
                // Gems are split by row at half the grid height. With a height of 8, rows 4 to 7
                // count as up and rows 0 to 3 as down, so each row falls in exactly one of the
                // two.
                isTarget = finalGemSlot.realIndex_y >= parentController.GEM_GRID_HEIGHT / 2;
                break;
            case GemBuffType.DestroyGem_Down:
                isTarget = finalGemSlot.realIndex_y < parentController.GEM_GRID_HEIGHT / 2;
                break;
            case GemBuffType.DestroyGem_Random:
                // Each gem draws on its own, so about half are marked and the count changes from
                // buff to buff.
                isTarget = UnityEngine.Random.Range(0, 2) == 0;
                break;
            case GemBuffType.DestroyGem_All:
                isTarget = true;
                break;
            case GemBuffType.DestroyGem_RandomColor:
                // Only normal gems whose owner's colour matches are hit. A buff of this type must
                // be a GemBuff_DestroyGem_RandomColor, or the cast throws.
                isTarget = gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc
                    && parentController.getGemCharColor(gemFunction.owningChar) == ((GemBuff_DestroyGem_RandomColor)buffEffect).GetTargetColor();
                break;
        }
        // A gem that is not hit keeps its old mark, while a hit replaces it, so only the last buff
        // that marked a gem can destroy it.
        if (isTarget)
        {
            buffTarget = buffEffect;
            if (buffTargetMask != null) buffTargetMask.SetActive(true);
        }
    }

    /// <summary>
    /// The buff strikes: the gems it marked are destroyed on their own, outside any line.
    /// </summary>
    public void onBuffRealEffect(GemBuffEffect buffEffect)
    {
        // Compared by reference: a strike from any buff other than the one that marked this gem
        // does nothing.
        if (buffTarget != buffEffect) return;
        resetBuff();
        if (isCountAsTargeting())
        {
            // Set before the transition, so the enter handlers already see a special destroy; in
            // this class only init sets it back.
            isSpecialDestroy = true;
            stateMachine.invokeTransition(RG_GemTransition.IdleSelected_To_Destroying);
        }
    }
}
