/*
 * Runs one gem board: Update drives a state machine, and in the Working, WaitingFalling and Fever
 * states that machine advances a private clock, asks the supplier for new gems, fires timed events
 * from a min-heap, ticks every pooled gem and slides gems toward the gravity side. Pointer
 * handlers build connectionLine from selected gems. Releasing the line schedules per-gem destroy
 * events and a final disappear event on that clock. In coop and real PVP modes, selecting,
 * cancelling and destroying are sent through Photon RPCs with a serialized board snapshot. init
 * must run first, because Update and the other states do nothing until isInit is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Core.Utilities;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;
using System;
using System.Linq;
using System.Diagnostics;

public class ReGemController : MonoBehaviour
{
    #region attributes
    //control itself
    protected static ReGemController _instance;
    /// <summary>
    /// Holds the first controller whose Awake ran. A later one, such as enemyGemController, does
    /// not replace it, and OnDestroy clears it only when that same object is destroyed.
    /// </summary>
    public static ReGemController Instance
    {
        get { return _instance; }
    }
    /// <summary>
    /// Set once inside init. Update ignores every frame until it is true, and a second init call
    /// only reissues NotInit_To_Working.
    /// </summary>
    public bool isInit;

    /// <summary>
    /// States and transitions are registered in init. Update feeds it the frame delta multiplied by
    /// currentTimeFactor.
    /// </summary>
    public StateMachineController<RG_ControllerState, RG_ControllerTransitionType> stateMachine = new StateMachineController<RG_ControllerState, RG_ControllerTransitionType>();
    public ReGemGrid gemGrid;
    public ReGemLineController reGemLineController;
    public ReGemEffectController reGemEffectController;

    public ReGemCancelArea reGemCancelArea;
    public ComboTextController comboTextController;

    //gem grid
    public ReGemGridSlot prefab_GridSlot;
    public ReGemContainer prefab_gem;
    /// <summary>
    /// Copied from the inspector value of gravityDirection in init. refreshGravityDirection falls
    /// back to it when no buff supplies a direction.
    /// </summary>
    protected RG_GravityDirection originalGravityDirection = RG_GravityDirection.Right;
    /// <summary>
    /// Read by update_GemPosition every frame. A requested change waits in tempDirection until
    /// SM_WaitingFalling_SyncUpdate sees every gem settled.
    /// </summary>
    public RG_GravityDirection gravityDirection = RG_GravityDirection.Right;
    public GemPool gemPool = new GemPool();

    /// <summary>
    /// Board clock that timeEventHeap entries are compared against. It advances only in Working,
    /// WaitingFalling and Fever, so Pause also freezes any scheduled destruction.
    /// </summary>
    protected float currentTime;
    /// <summary>
    /// Character indices marked dead. getOneGem and setCharAliveOrDead use it to put the dead mask
    /// on gems owned by those characters.
    /// </summary>
    public HashSet<int> dieChars = new HashSet<int>();

    public ReGemSupplier gemSupplier = new ReGemSupplier();
    /// <summary>
    /// Gates only the pointer handlers. In coop it is false for every client except the one named
    /// by the room property, and it is cleared again after that client releases a line.
    /// </summary>
    public bool isPlayerInteractble = true;
    /// <summary>
    /// Gates destroyGemsInConnectLine, cancelGemLine and selectOneSlotAndRelated themselves, so it
    /// blocks board actions whether or not they come from pointer input.
    /// </summary>
    public bool isInteractble = true;

    public Sprite SPRITE_RAINBOW_GEM;
    public Sprite SPRITE_CLICK_ROCK;
    public Sprite SPRITE_TIME_ROCK_GEM;
    public Sprite SPRITE_TIME_ROCK_SKILL;
    public GameObject gridMask;

    /// <summary>
    /// External speed multiplier. At 0 the board stops: update_GemPosition returns early and the
    /// pointer enter and down handlers refuse to select.
    /// </summary>
    public float controllerTimeFactor = 1.0f;
    /// <summary>
    /// The factor actually applied in the current frame. Update replaces it with nextTimeFactor
    /// only when the two differ, and only then pushes the new value to every animator and the
    /// effect controller.
    /// </summary>
    float currentTimeFactor = 1;
    /// <summary>
    /// The board mirrored for the opponent in real PVP mode. Selection, cancel and destroy RPCs for
    /// the remote copy go through its PhotonView.
    /// </summary>
    public ReGemController enemyGemController;

    /// <summary>
    /// True from an accepted changeSetting until WaitingFalling finds every gem settled and applies
    /// tempDirection.
    /// </summary>
    public bool isChangingDirection;

    /// <summary>
    /// Example: with controllerTimeFactor 1 in Fever and FEVER_TIME_FACTOR 5 this returns 5.
    /// SM_Fever_SyncUpdate then multiplies the already-scaled delta by 5 again, so the clock runs
    /// at 25 times real time.
    /// </summary>
    public float nextTimeFactor
    {
        get
        {
            if (stateMachine.currentState == RG_ControllerState.Fever)
            {
                return controllerTimeFactor * FEVER_TIME_FACTOR;
            }
            else return controllerTimeFactor;
        }
    }

    //event stuff
    MinHeap<ParamEvent> timeEventHeap = new MinHeap<ParamEvent>(new ParamEventComparer());
    #endregion

    #region constants
    //const value
    public int MIN_DRAG_COUNT = 1;
    /// <summary>
    /// changeSetting accepts only these exact values, so at runtime it can change only the gravity
    /// direction. UpdateGemBonus also loops over these sizes.
    /// </summary>
    public int GEM_GRID_WIDTH = 7;
    public int GEM_GRID_HEIGHT = 2;

    /// <summary>
    /// Starting speed in slots per second. update_OneLineGem_Position multiplies it by
    /// GEM_SLOT_WIDTH to get local units.
    /// </summary>
    public float GEM_MOVE_SPEED = 1.0f;
    /// <summary>
    /// Added to a moving gem's speed per second of board time, so a gem falling across several
    /// slots keeps speeding up until it snaps into place.
    /// </summary>
    public float GEM_MOVE_ACCELERATION = 1.0f;

    /// <summary>
    /// In the Sequence rule, the gem destroy events are spread evenly across this span. With 4 gems
    /// and 0.2, the offsets are 0, 0.05, 0.1 and 0.15.
    /// </summary>
    public float GEM_DISAPPEAR_SEQUENCE_TIME = 0.2f;
    /// <summary>
    /// Added after the sequence span before the disappear event. With the defaults, the whole line
    /// disappears 0.4 after release.
    /// </summary>
    public float GEM_DISAPPEAR_SEQUENCE_AFTER_TIME = 0.2f;
    /// <summary>
    /// Delay before the disappear event under the InstantAll rule. It is also the age after which
    /// syncUpdate_handleGemFunctions sends special-destroy gems to Disappear.
    /// </summary>
    public float GEM_DISAPPEAR_INSTANT_AFTER_TIME = 0.3f;

    /// <summary>
    /// Multiplies both the animator time factor (through nextTimeFactor) and the delta passed to
    /// the clock and gem updates while in Fever.
    /// </summary>
    public float FEVER_TIME_FACTOR = 5f;
    /// <summary>
    /// In Fever, the supplier's delta is scaled by this instead of FEVER_TIME_FACTOR, so gems
    /// refill faster than other board time runs.
    /// </summary>
    public float FEVER_SUPPLIER_TIME_FACTOR = 10f;

    public List<Sprite> SPRITE_NORMAL_GEMS = new List<Sprite>();
    public List<Sprite> SPRITE_NORMAL_SKILLS = new List<Sprite>();

    public List<Sprite> SPRITE_ULTIMATE_GEMS = new List<Sprite>();
    public List<Sprite> SPRITE_ULTIMATE_SKILLS = new List<Sprite>();
    
    /// <summary>
    /// Both mode flags are set once in init and choose between a local call and a Photon RPC in the
    /// select, cancel and destroy paths.
    /// </summary>
    bool isCoopMode;
    bool isRealPVPMode;
    /// <summary>
    /// Pending gravity direction. changeSetting stores it and SM_WaitingFalling_SyncUpdate applies
    /// it.
    /// </summary>
    public RG_GravityDirection tempDirection = RG_GravityDirection.Middle;
    #endregion

    #region external bridge
    /// <summary>
    /// Placeholder bridge until init replaces it. Every sound, selection and destruction notice to
    /// the battle side goes through this field.
    /// </summary>
    IRG_GemToBattleBridge toBattleBridge = new RG_Empty_GemToBattleBridge();
    #endregion

    #region set by function
    /// <summary>
    /// Ordered (gem, slot) pairs in selection order. The first pair picks the destroy and combo
    /// rules, and the line renderer connects the last two.
    /// </summary>
    ReGemConnectLine connectionLine = new ReGemConnectLine();
    #endregion

    #region CharacterBonus
    /// <summary>
    /// Damage bonus per owning character index. A character missing from the dictionary gets 1.0 in
    /// getOneGem and UpdateGemBonus.
    /// </summary>
    Dictionary<int, float> gemBonusByOwningChar = new Dictionary<int, float>();
    #endregion

    /// <summary>
    /// Buffs are kept in insertion order. refreshFogs uses the first match, while
    /// refreshGravityDirection and getGemCharColor let later entries override earlier ones.
    /// </summary>
    public List<GemBuffEffect> gemBuffEffectList = new List<GemBuffEffect>();

    #region unity default function
    /// <summary>
    /// Only the first controller to wake becomes Instance. Any other keeps working but is reached
    /// through its own reference.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// Clears Instance only if this object owns it, so destroying a second controller leaves the
    /// first one reachable.
    /// </summary>
    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Until init runs, nothing advances, including the time factor sync.
        if (isInit)
        {
            // The delta is scaled with the factor from before this frame's check, so a factor
            // change takes effect on the following frame.
            stateMachine.syncUpdate(Time.deltaTime * currentTimeFactor);

            // Changes are pushed only on a change, so the animators are not touched every frame.
            if (currentTimeFactor != nextTimeFactor)
            {
                currentTimeFactor = nextTimeFactor;
                // Inactive pooled gems are included, so gems taken from the pool later already
                // carry the current factor.
                foreach (ReGemContainer innerGem in gemPool.allComponent)
                {
                    innerGem.animator.SetFloat("timeFactor", currentTimeFactor);
                }
                reGemEffectController.setTimeFactor(currentTimeFactor);
            }
        }
    }
    #endregion

    #region init
    /// <summary>
    /// Setup order matters. The bridge and modes come first, isInit is set before the grid is
    /// built, the grid must exist before the pool parent copies its size, and the state machine is
    /// built last and left in NotInit. The final block moves it to Working on every call, including
    /// repeat calls that skip the setup.
    /// </summary>
    public void init(
        IRG_GemToBattleBridge _bridge,
        Func<int, List<DorvimexTuple<Vector3, ReGemGridSlot>>> funcCheckCreateGem = null,
        Action<List<DorvimexTuple<Vector3, ReGemGridSlot>>, List<ReGemFuncBase>> funcCreateGem = null,
        bool isCoopMode = false,
        bool isRealPVPMode = false)
    {
        if (!isInit)
        {
            toBattleBridge = _bridge;
            // Remembers the starting direction so buff-driven gravity changes can be undone in
            // refreshGravityDirection.
            originalGravityDirection = gravityDirection;
            this.isCoopMode = isCoopMode;
            this.isRealPVPMode = isRealPVPMode;

            if(isCoopMode)
            {
                // In coop, only the client whose player ID equals the room's custom property "g"
                // may touch the board. Every other client gets the grid mask.
                isPlayerInteractble = (int)PhotonNetwork.room.CustomProperties["g"] == PhotonNetwork.player.ID;
                if (gridMask != null)
                    gridMask.SetActive(!isPlayerInteractble);
            }

            if(isRealPVPMode)
            {
                // In real PVP the opponent's board is driven by RPCs from the other client, so its
                // local input is disabled and its supply interval set to 0.
                enemyGemController.isPlayerInteractble = false;
                enemyGemController.gemSupplier.TIME_PER_SUPPLY = 0;

                // The supplier speed comes from GameDefinitions, with separate values for real PVP
                // and other modes.
                gemSupplier.timeFactor = GameDefinitions.Instance.REALPVP_GEM_SUPPLIER_TIME_FACTOR;
            }
            else
            {
                gemSupplier.timeFactor = GameDefinitions.Instance.NORMAL_GEM_SUPPLIER_TIME_FACTOR;
            }

            // The effect controller and cancel area get a reference to this controller before the
            // grid exists.
            reGemEffectController.Init(this);
            reGemCancelArea.Init(this);

            isInit = true;
            if(reGemLineController != null)
            {
                reGemLineController.init();
            }
            // Builds the slot grid for the inspector width, height and starting gravity.
            gemGrid.init(GEM_GRID_WIDTH, GEM_GRID_HEIGHT, gravityDirection, this);

            // The gem pool's parent rect is sized to match the grid rect, so local gem positions
            // line up with slot positions.
            gemPool.parentTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(gemGrid.rectTransform.sizeDelta.x, gemGrid.rectTransform.sizeDelta.y);

            // Callers may inject their own spawn logic. Otherwise the supplier uses this
            // controller's random free-slot picker and gem creator.
            if (funcCheckCreateGem == null)
            {
                funcCheckCreateGem = supplier_funcCheckCreateGem;
            }
            if (funcCreateGem == null)
            {
                funcCreateGem = supplier_funcCreateGem;
            }

            gemSupplier.init(funcCheckCreateGem, funcCreateGem, this);

            // Resets the board clock and drops any pending timed events, so no old destruction
            // fires after setup.
            currentTime = 0;
            timeEventHeap.Clear();

            // Marks characters 0 through HEROES_PER_TEAM - 1 as alive and clears dead masks on
            // their gems. Other indices already in dieChars are left as they are.
            for(int i=0; i<GameDefinitions.Instance.HEROES_PER_TEAM; i++)
            {
                setCharAliveOrDead(i, false);
            }

            stateMachine.init();
            stateMachine.addState(new StateMachineState<RG_ControllerState>(RG_ControllerState.NotInit));
            stateMachine.addState(new StateMachineState<RG_ControllerState>(RG_ControllerState.Working, SM_Working_SyncUpdate));
            stateMachine.addState(new StateMachineState<RG_ControllerState>(RG_ControllerState.Pause, SM_Pause_SyncUpdate));
            stateMachine.addState(new StateMachineState<RG_ControllerState>(RG_ControllerState.WaitingFalling, SM_WaitingFalling_SyncUpdate));
            // Fever is the only state with enter and exit hooks. They swap every gem's fever look
            // and the supplier's generator.
            stateMachine.addState(new StateMachineState<RG_ControllerState>(RG_ControllerState.Fever, SM_Fever_SyncUpdate, SM_Fever_EnterState, SM_Fever_ExitState));

            stateMachine.addTransition(RG_ControllerTransitionType.NotInit_To_Working, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.NotInit, RG_ControllerState.Working));
            stateMachine.addTransition(RG_ControllerTransitionType.Working_To_Pause, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.Working, RG_ControllerState.Pause));
            stateMachine.addTransition(RG_ControllerTransitionType.Pause_To_Working, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.Pause, RG_ControllerState.Working));
            stateMachine.addTransition(RG_ControllerTransitionType.WaitingFalling_To_Working, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.WaitingFalling, RG_ControllerState.Working));
            stateMachine.addTransition(RG_ControllerTransitionType.Working_To_WaitingFalling, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.Working, RG_ControllerState.WaitingFalling));
            // The same transition key is registered twice, once from Working and once from
            // WaitingFalling, so Fever can be entered from either state.
            stateMachine.addTransition(RG_ControllerTransitionType.WorkOrFalling_To_Fever, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.Working, RG_ControllerState.Fever));
            stateMachine.addTransition(RG_ControllerTransitionType.WorkOrFalling_To_Fever, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.WaitingFalling, RG_ControllerState.Fever));
            stateMachine.addTransition(RG_ControllerTransitionType.Fever_To_Working, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.Fever, RG_ControllerState.Working));

            // The machine starts in NotInit, which has no update handler.
            stateMachine.setIsWorking(true, RG_ControllerState.NotInit);
        }
        if (isInit)
        {
            stateMachine.invokeTransition(RG_ControllerTransitionType.NotInit_To_Working);
        }
    }

    public bool changeSetting(int newWidth, int newHeight, RG_GravityDirection newDirection)
    {
        // Returns false when not in Working (for example in Fever, Pause or an earlier pending
        // change) or when the size differs from the current grid.
        if (newWidth > 0 && newHeight > 0 && stateMachine.currentState == RG_ControllerState.Working
            && newWidth == GEM_GRID_WIDTH && newHeight == GEM_GRID_HEIGHT)
        {

            // WaitingFalling keeps gems moving but stops supply, so the board settles before the
            // direction switches.
            stateMachine.invokeTransition(RG_ControllerTransitionType.Working_To_WaitingFalling);

            isChangingDirection = true;
            // Not applied yet: gravityDirection changes only once every gem is Idle or Disappear.
            tempDirection = newDirection;

            // Drops any line in progress so selected gems return to Idle and can settle.
            cancelGemLine();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps dieChars and the dead masks in step. Adding an index already present, or removing one
    /// that is absent, changes nothing in the set.
    /// </summary>
    public void setCharAliveOrDead(int charIndex, bool isDead)
    {
        if(isDead)
        {
            if(!dieChars.Contains(charIndex))
            {
                dieChars.Add(charIndex);
            }
        }
        else
        {
            if (dieChars.Contains(charIndex))
            {
                dieChars.Remove(charIndex);
            }
        }
        foreach (ReGemContainer innerGem in gemPool.allComponent)
        {
            // Only gems that count as targeting get the mask change. The owner index is compared
            // with the gem function's owningChar.
            if(innerGem.isCountAsTargeting() && innerGem.gemFunction.owningChar == charIndex)
            {
                innerGem.setDeadMask(isDead);
            }
        }
    }

    #endregion

    #region state machine
    /// <summary>
    /// Order per frame: advance the clock, supply gems, then run timed events, gem updates and
    /// movement against the new clock.
    /// </summary>
    void SM_Working_SyncUpdate(RG_ControllerState state, float deltaTime)
    {
        syncUpdate_handleTimeFlow(deltaTime);
        handleGemSupply(deltaTime);

        syncUpdate_handleGemFunctions(deltaTime);
    }

    /// <summary>
    /// Paused: the clock, supply, timed events and movement all stop, so scheduled destructions
    /// wait.
    /// </summary>
    void SM_Pause_SyncUpdate(RG_ControllerState state, float deltaTime)
    {
    }

    /// <summary>
    /// Applies a pending gravity change once every pooled gem, inactive ones included, is Idle or
    /// Disappear. It then rechecks each slot's function and returns to Working, while still moving
    /// gems in the meantime.
    /// </summary>
    void SM_WaitingFalling_SyncUpdate(RG_ControllerState state, float deltaTime)
    {
        bool isAllIdle = true;
        foreach (var innerGem in gemPool.allComponent)
        {
            if (innerGem.currentState != RG_GemState.Idle && innerGem.currentState != RG_GemState.Disappear)
            {
                isAllIdle = false;
            }
        }
        if (isAllIdle)
        {
            gravityDirection = tempDirection;
            isChangingDirection = false;
            foreach (var innerGridSlot in gemGrid.realGridSlots)
            {
                innerGridSlot.recheckFunction();
            }
            // The transition is invoked before this frame's time and gem updates below, which
            // still run inside this handler.
            stateMachine.invokeTransition(RG_ControllerTransitionType.WaitingFalling_To_Working);
        }

        syncUpdate_handleTimeFlow(deltaTime);
        syncUpdate_handleGemFunctions(deltaTime);
    }

    /// <summary>
    /// In Fever, the clock and gem updates use FEVER_TIME_FACTOR and supply uses
    /// FEVER_SUPPLIER_TIME_FACTOR, both on top of the scaled delta from Update.
    /// </summary>
    void SM_Fever_SyncUpdate(RG_ControllerState state, float deltaTime)
    {
        syncUpdate_handleTimeFlow(deltaTime * FEVER_TIME_FACTOR);
        handleGemSupply(deltaTime * FEVER_SUPPLIER_TIME_FACTOR);

        // Passing false suppresses slot enter and leave callbacks while gems move during Fever.
        syncUpdate_handleGemFunctions(deltaTime * FEVER_TIME_FACTOR, false);
    }

    /// <summary>
    /// On entering Fever, gems in the current line are switched first, then the line is cancelled
    /// and all gems are switched, before the supplier begins producing fever gems.
    /// </summary>
    void SM_Fever_EnterState(RG_ControllerState state)
    {
        clearToFeverGems();
        
        gemSupplier.setAsFeverRandomGemGenerator();
    }
    /// <summary>
    /// Gems in the line receive onEnterFever(true) and then, like every pooled gem,
    /// onEnterFever(false) after the cancel.
    /// </summary>
    public void clearToFeverGems()
    {
        foreach (var innerPair in connectionLine.list)
        {
            innerPair.item1.onEnterFever(true);
        }
        cancelGemLine();
        foreach (ReGemContainer innerGem in gemPool.allComponent)
        {
            innerGem.onEnterFever(false);
        }
    }

    /// <summary>
    /// Passes the buff to every pooled gem, active or not, and leaves the buff list unchanged.
    /// </summary>
    public void applyBuffToGems(GemBuffEffect buffeffect)
    {
        foreach (ReGemContainer innerGem in gemPool.allComponent)
        {       
            innerGem.onBuffEffect(buffeffect);
        }
    }

    /// <summary>
    /// Same walk as applyBuffToGems, but calls each gem's real-effect handler for the buff.
    /// </summary>
    public void clearBuffTargetToDestroyGems(GemBuffEffect buffeffect)
    {
        foreach (ReGemContainer innerGem in gemPool.allComponent)
        {
            innerGem.onBuffRealEffect(buffeffect);
        }
    }

    /// <summary>
    /// Mirror of the Fever entry: restore the gem visuals, then switch the supplier back to normal
    /// gems.
    /// </summary>
    void SM_Fever_ExitState(RG_ControllerState state)
    {
        clearToNormalGems();
        gemSupplier.setAsNormalRandomGemGenerator();
    }
    /// <summary>
    /// Gems in the line get onExitFever(true) before the cancel, then every pooled gem gets
    /// onExitFever(false).
    /// </summary>
    public void clearToNormalGems()
    {
        foreach (var innerPair in connectionLine.list)
        {
            innerPair.item1.onExitFever(true);
        }
        cancelGemLine();
        foreach (ReGemContainer innerGem in gemPool.allComponent)
        {
            innerGem.onExitFever(false);
        }
    }
    #endregion

    #region each frame function
    void syncUpdate_handleTimeFlow(float deltaTime)
    {
        currentTime += deltaTime;
    }

    /// <summary>
    /// Order matters: special-destroy cleanup, then timed events due by currentTime, then each
    /// gem's own update, then sliding gems along gravity.
    /// </summary>
    void syncUpdate_handleGemFunctions(float deltaTime, bool enableGemEnterExit = true)
    {
        // Special-destroy cleanup waits while a line is being held, so those gems stay in
        // Destroying until the line is released or cancelled.
        if (connectionLine.list.Count == 0)
        {
            foreach (var innerGem in gemPool.allComponent)
            {
                // A gem flagged for special destroy moves to Disappear once its destroy timer
                // exceeds GEM_DISAPPEAR_INSTANT_AFTER_TIME, and the flag is cleared so this
                // happens only once.
                if (innerGem.isSpecialDestroy 
                    && innerGem.stateMachine.currentState == RG_GemState.Destroying 
                    && innerGem.specialDestroyTime > this.GEM_DISAPPEAR_INSTANT_AFTER_TIME)
                {
                    innerGem.isSpecialDestroy = false;
                    innerGem.stateMachine.invokeTransition(RG_GemTransition.Detroying_To_Disappear);
                }
            }
        }

        if (timeEventHeap.Count > 0)
        {
            while (timeEventHeap.Count > 0)
            {
                var minEvent = timeEventHeap.GetMin();
                // Strictly greater: an event scheduled at the current time waits until the clock
                // has advanced at least once more. Events fire in time order, and the loop stops
                // at the first one not yet due.
                if (currentTime > minEvent.time)
                {
                    // The event is invoked before it is removed from the heap.
                    minEvent.invoke();
                    timeEventHeap.ExtractDominating();
                }
                else
                {
                    break;
                }
            }
        }

        foreach(ReGemContainer gemInner in gemPool.allComponent)
        {
            gemInner.syncUpdate(deltaTime);
        }

        update_GemPosition(deltaTime, enableGemEnterExit);
    }

    void handleGemSupply(float deltaTime)
    {
        gemSupplier.syncUpdate(deltaTime);
    }
    #endregion

    #region gem supplier actions

    /// <summary>
    /// Default supplier query: takes the grid's free spawn and drop positions, picks targetCount of
    /// them at random and shuffles their order.
    /// </summary>
    public List<DorvimexTuple<Vector3, ReGemGridSlot>> supplier_funcCheckCreateGem(int targetCount)
    {
        List<DorvimexTuple<Vector3, ReGemGridSlot>> positions = gemGrid.getAvalibleSpawnAndDropSlot();
        positions = RandomGenerator.GetRandomNElementsFromList(positions, targetCount);
        positions.Shuffle();

        return positions;
    }

    /// <summary>
    /// Creates one gem per matched pair. With 3 positions and 5 functions, only 3 gems are made and
    /// the extra functions are ignored.
    /// </summary>
    public void supplier_funcCreateGem(
        List<DorvimexTuple<Vector3, ReGemGridSlot>> positions,
        List<ReGemFuncBase> gemFuncs)
    {
        int usedCount = Mathf.Min(positions.Count, gemFuncs.Count);
        for (int i=0; i < usedCount; i++)
        {
            var onePosition = positions[i];
            var oneGemFunc = gemFuncs[i];
            var oneGem = getOneGem(onePosition, oneGemFunc);
            // New gems enter through the Disappear_To_Creating transition, so pooled containers
            // start from Disappear.
            oneGem.stateMachine.invokeTransition(RG_GemTransition.Disappear_To_Creating);
        }
    }
    #endregion

    #region functions
    /// <summary>
    /// Takes a container from the pool and prepares it fully before returning: destroy callback,
    /// function from gemFunc.clone, sprite, position, a two-way link to the slot, grid index,
    /// animation speed, dead mask, reset buffs and the owner's bonus.
    /// </summary>
    public ReGemContainer getOneGem(DorvimexTuple<Vector3, ReGemGridSlot> position, ReGemFuncBase gemFunc)
    {
        var newGem = gemPool.getOneComponent();
        newGem.init(callback_ReGem_DestroyToDisappear, this);
        newGem.gemFunction = gemFunc.clone(newGem);
        newGem.setPic();
        newGem.transform.localPosition = position.item1;
        // The gem and the slot point at each other. update_OneLineGem_Position and
        // callback_ReGem_DestroyToDisappear keep both sides of this link consistent.
        newGem.finalGemSlot = position.item2;
        position.item2.finalGem = newGem;
        // The starting index is used later to find which slots the gem crosses while falling.
        newGem.currentGemIndex = gemGrid.getIndexFromVector3(position.item1);
        newGem.animator.SetFloat("timeFactor", currentTimeFactor);
        // A gem created for a character already in dieChars starts masked.
        newGem.setDeadMask(dieChars.Contains(newGem.gemFunction.owningChar));

        newGem.resetBuff();

        if (gemBonusByOwningChar.ContainsKey(newGem.gemFunction.owningChar))
        {
            newGem.SetBonus(gemBonusByOwningChar[newGem.gemFunction.owningChar]);
        }
        else
        {
            newGem.SetBonus(1.0f);
        }

        return newGem;
    }

    void update_GemPosition(float deltaTime, bool enableGemEnterExit = true)
    {
        // A zero or negative delta (time factor 0) leaves every gem where it is.
        if (deltaTime <= 0)
            return;

        // The list is reused for every row or column and cleared before each one.
        List<ReGemGridSlot> gemSlotList = new List<ReGemGridSlot>();
        // Each case builds lines ordered from the gravity side outward: Down walks y upward from
        // 0, Up walks y down from the top, Left walks x from 0 and Right walks x from the top.
        // Slots of any other type are left out, so the line closes up over them.
        if (gravityDirection == RG_GravityDirection.Down)
        {
            for (int x=0; x < gemGrid.size_x; x++)
            {
                gemSlotList.Clear();
                for (int y=0; y < gemGrid.size_y; y++)
                {
                    if (gemGrid.realGridSlots[x, y].slotType == RG_GridSlotType.Gem || gemGrid.realGridSlots[x, y].slotType == RG_GridSlotType.Spawner)
                    {
                        gemSlotList.Add(gemGrid.realGridSlots[x, y]);
                    }
                }
                update_OneLineGem_Position(gemSlotList, deltaTime, enableGemEnterExit);
            }
        }
        else if (gravityDirection == RG_GravityDirection.Up)
        {
            for (int x = 0; x < gemGrid.size_x; x++)
            {
                gemSlotList.Clear();
                for (int y = gemGrid.size_y-1; y >=0 ; y--)
                {
                    if (gemGrid.realGridSlots[x, y].slotType == RG_GridSlotType.Gem || gemGrid.realGridSlots[x, y].slotType == RG_GridSlotType.Spawner)
                    {
                        gemSlotList.Add(gemGrid.realGridSlots[x, y]);
                    }
                }
                update_OneLineGem_Position(gemSlotList, deltaTime, enableGemEnterExit);
            }
        }
        else if (gravityDirection == RG_GravityDirection.Left)
        {
            for (int y = 0; y < gemGrid.size_y; y++)
            {
                gemSlotList.Clear();
                for (int x = 0; x < gemGrid.size_x; x++)
                {
                    if (gemGrid.realGridSlots[x, y].slotType == RG_GridSlotType.Gem || gemGrid.realGridSlots[x, y].slotType == RG_GridSlotType.Spawner)
                    {
                        gemSlotList.Add(gemGrid.realGridSlots[x, y]);
                    }
                }
                update_OneLineGem_Position(gemSlotList, deltaTime, enableGemEnterExit);
            }
        }
        else if (gravityDirection == RG_GravityDirection.Right)
        {
            for (int y = 0; y < gemGrid.size_y; y++)
            {
                gemSlotList.Clear();
                for (int x = gemGrid.size_x-1; x >=0 ; x--)
                {
                    if (gemGrid.realGridSlots[x, y].slotType == RG_GridSlotType.Gem || gemGrid.realGridSlots[x, y].slotType == RG_GridSlotType.Spawner)
                    {
                        gemSlotList.Add(gemGrid.realGridSlots[x, y]);
                    }
                }
                update_OneLineGem_Position(gemSlotList, deltaTime, enableGemEnterExit);
            }
        }
    }

    /// <summary>
    /// gemSlotList[0] is the slot nearest the gravity side. Two cursors track the next free target:
    /// lowerSlotIndex advances for each gem that counts as targeting, lowerGemIndex for each that
    /// counts as moving. Example: slots s0 to s3 with gems at s1 and s3 that count as both: the
    /// first gem is retargeted to s0 and the second to s1.
    /// </summary>
    void update_OneLineGem_Position(List<ReGemGridSlot> gemSlotList, float deltaTime, bool enableGemEnterExit = true)
    {
        int lowerSlotIndex = 0;
        int lowerGemIndex = 0;
        ReGemContainer higherGem = null;
        for (int i=0; i < gemSlotList.Count; i++)
        {
            if (gemSlotList[i].finalGem != null)
            {
                ReGemContainer gem = gemSlotList[i].finalGem;
                ReGemGridSlot lowerSlot = gemSlotList[lowerSlotIndex];
                ReGemGridSlot lowerGem = gemSlotList[lowerGemIndex];
                // Relinks the gem to its new target and clears the old slot's pointer, so each
                // slot names at most one gem.
                if (lowerGem != gem.finalGemSlot)
                {
                    gem.finalGemSlot.finalGem = null;
                    gem.finalGemSlot = lowerGem;
                    lowerGem.finalGem = gem;
                }

                // Speed restarts at GEM_MOVE_SPEED after every stop, then grows. With speed 1,
                // acceleration 1 and delta 0.1, the next frame moves at 1.1.
                if (gem.currentMovementSpeed == 0)
                {
                    gem.currentMovementSpeed = (GEM_MOVE_SPEED);
                }
                else
                {
                    gem.currentMovementSpeed += deltaTime * GEM_MOVE_ACCELERATION;
                }

                Vector2 directionVector = ReGemEnumFunction.getDirectionParsing((int)gravityDirection);
                // Local step = direction × speed × delta × GEM_SLOT_WIDTH. At speed 1, delta 0.1
                // and a slot width of 100, that is 10 units.
                Vector2 movePosVector = directionVector * gem.currentMovementSpeed * deltaTime * gemGrid.GEM_SLOT_WIDTH;
                Vector3 nextPos = gem.transform.localPosition + (Vector3)movePosVector;

                // getDirection of the offset from a target returns Middle or the gravity direction
                // once nextPos has reached or passed that target, and the checks below use this to
                // snap instead of overshooting.
                RG_GravityDirection nextCurrentDirection = ReGemEnumFunction.getDirection(nextPos - lowerSlot.transform.localPosition);
                RG_GravityDirection nextCurrentDirection2 = ReGemEnumFunction.getDirection(nextPos - lowerGem.transform.localPosition);
                bool isArrive = false;
                if (isArrive == false)
                {
                    // Reaching the targeting slot ends the move. A falling gem becomes Idle, with
                    // the drop sound, only when onGemArrival reports a final arrival.
                    if (nextCurrentDirection == RG_GravityDirection.Middle || nextCurrentDirection == gravityDirection)
                    {
                        gem.transform.localPosition = lowerSlot.transform.localPosition;
                        gem.currentMovementSpeed = 0;
                        isArrive = true;               
                        if (gem.currentState == RG_GemState.Falling)
                        {
                            bool isFinalArrive = gem.onGemArrival(gemGrid);
                            if (isFinalArrive == true)
                            {
                                toBattleBridge.handlePlaySound(RG_AudioClipType.AudioClipDrop, 1.0f, 1.0f);
                                gem.stateMachine.invokeTransition(RG_GemTransition.Falling_To_Idle);
                            }
                        }
                    }
                }

                if (isArrive == false)
                {
                    // Reaching only the moving-gem target snaps the gem there, resets its speed
                    // and requests Falling.
                    if (nextCurrentDirection2 == RG_GravityDirection.Middle || nextCurrentDirection2 == gravityDirection)
                    {
                        gem.transform.localPosition = lowerGem.transform.localPosition;
                        gem.currentMovementSpeed = 0;
                        gem.stateMachine.invokeTransition(RG_GemTransition.Idle_To_Falling);
                        isArrive = true;
                    }
                }

                // higherGem is the previous gem in this line, nearer the gravity side.
                if (isArrive == false && higherGem != null) // check twice
                {
                    // If the step would bring this gem within one slot width of that gem, it is
                    // placed exactly one slot behind it so the two never overlap.
                    Vector3 nextCurrentPos = nextPos + (Vector3)directionVector * gemGrid.GEM_SLOT_WIDTH;
                    RG_GravityDirection nextCurrentDirection3 = ReGemEnumFunction.getDirection(nextCurrentPos - higherGem.transform.localPosition);
                    if (nextCurrentDirection3 == RG_GravityDirection.Middle || nextCurrentDirection3 == gravityDirection)
                    {
                        gem.transform.localPosition = higherGem.transform.localPosition + (-1 * gemGrid.GEM_SLOT_WIDTH) * (Vector3)directionVector;
                        gem.stateMachine.invokeTransition(RG_GemTransition.Idle_To_Falling);
                        isArrive = true;
                    }
                }

                // No target or neighbour was reached, so the gem takes the full step and stays in
                // Falling.
                if (isArrive == false)
                {
                    gem.transform.localPosition = nextPos;
                    gem.stateMachine.invokeTransition(RG_GemTransition.Idle_To_Falling);
                }


                // The position is shifted by half a unit before conversion to a grid index.
                DorvimexTuple<int, int> index = gemGrid.getIndexFromVector3(gem.transform.localPosition + new Vector3(0.5f, 0.5f, 0));
                if (!gem.currentGemIndex.Equals(index))
                {
                    // When enter and exit are disabled, as in Fever, only the stored index is
                    // updated and no slot callbacks run.
                    if (enableGemEnterExit)
                    {
                        // Walks every cell crossed, in order, firing leave on one and enter on the
                        // next. From (0,3) to (0,1): leave (0,3) and enter (0,2), then leave (0,2)
                        // and enter (0,1). A move that changes both coordinates yields an empty
                        // sequence, so no callbacks run.
                        List<DorvimexTuple<int, int>> sequence = getSequence(gem.currentGemIndex, index);
                        if (sequence.Count >= 2)
                        {
                            for (int x = 0; x < sequence.Count - 1; x++)
                            {
                                ReGemGridSlot prevSlot = gemGrid.getGridSlotFromIndex(sequence[x]);
                                if (prevSlot != null)
                                {
                                    prevSlot.onGemLeave(gem);
                                }
                                ReGemGridSlot nextSlot = gemGrid.getGridSlotFromIndex(sequence[x+1]);
                                if (nextSlot != null)
                                {
                                    nextSlot.onGemEnter(gem);
                                }
                            }
                        }
                    }
                    gem.currentGemIndex = index;
                }

                // Cursor advances only after this gem claimed its targets, so the next gem aims
                // one slot further out.
                if (gem.isCountAsTargeting())
                {
                    lowerSlotIndex++;
                }

                if (gem.isCountAsMoving())
                {
                    lowerGemIndex++;
                }


                // Remembered so the next gem in the line can keep its spacing behind this one.
                higherGem = gem;
            }
        }
    }

/// <summary>
/// Dragging over a slot only extends a line that already exists, and only in Working or Fever, with
/// a positive time factor and a slot that accepts the current line.
/// </summary>
public void ReGemGridSlot_OnPointerEnter(ReGemGridSlot slot)
{
        if (isPlayerInteractble)
        {
            if (stateMachine.currentState == RG_ControllerState.Working || stateMachine.currentState == RG_ControllerState.Fever)
            {
                if (currentTimeFactor > 0)
                {
                    if (connectionLine.list.Count > 0)
                    {
                        if (slot.isConnectAble(connectionLine))
                        {
                            selectOneSlotAndRelated(slot);
                        }
                    }
                }
            }
        }
    }

public void ReGemGridSlot_OnPointerExit(ReGemGridSlot slot)
{
    }

/// <summary>
/// Pressing while a line is still held releases that line first, then starts a new line from this
/// slot if it can connect.
/// </summary>
public void ReGemGridSlot_OnPointerDown(ReGemGridSlot slot)
{
        if (isPlayerInteractble)
        {
            if (stateMachine.currentState == RG_ControllerState.Working || stateMachine.currentState == RG_ControllerState.Fever)
            {        
                if (currentTimeFactor > 0)
                {
                    if (connectionLine.list.Count > 0)
                    {
                        destroyGemsInConnectLine();
                    }
                    if(slot.isConnectAble(connectionLine))
                    {
                        selectOneSlotAndRelated(slot);
                    }
                } 
            }
        }
    }

/// <summary>
/// Releasing the pointer destroys the held line. Unlike press and enter, this path does not check
/// the time factor.
/// </summary>
public void ReGemGridSlot_OnPointerUp(ReGemGridSlot slot)
{
        if (isPlayerInteractble)
        {
            if (stateMachine.currentState == RG_ControllerState.Working || stateMachine.currentState == RG_ControllerState.Fever)
            {
                if (connectionLine.list.Count > 0)
                {
                    destroyGemsInConnectLine();
                }
            }
        }
    }

    /// <summary>
    /// Entry point for releasing a line. A line shorter than MIN_DRAG_COUNT is cancelled. Coop
    /// hands the turn on and asks the master client to run the logic, real PVP runs the logic
    /// locally with the local player as next, and other modes destroy directly.
    /// </summary>
    public void destroyGemsInConnectLine()
    {
        if (!isInteractble) return;

        if (connectionLine.list.Count < MIN_DRAG_COUNT)
        {
            cancelGemLine();
        }

        if (isCoopMode)
        {
            // Input is locked and masked at once on the releasing client. HandleMasterInfo
            // restores it only on the client chosen as next player.
            isPlayerInteractble = false;
            if (gridMask != null)
                gridMask.SetActive(true);
            int nextPlayer = CoopPhotonManager.Instance.SetNextPlayer();
            GetComponent<PhotonView>().RPC("destroyGemsInConnectLine_Logic", PhotonTargets.MasterClient, nextPlayer);
        }
        else if(isRealPVPMode)
        {
            int nextPlayer = PhotonNetwork.player.ID ;
            destroyGemsInConnectLine_Logic(nextPlayer);
        }
        else
        {
            destroyGemsInConnectLine_RealFunction();
        }
    }

    /// <summary>
    /// Snapshots every grid slot's gem function type and owner (None and 0 for an empty slot), plus
    /// the line as slot indices, then broadcasts both strings so every copy of the board can be
    /// brought into agreement and destroy the same gems.
    /// </summary>
    [PunRPC]
    public void destroyGemsInConnectLine_Logic(int nextPlayerID)
    {
        List<DorvimexTuple<ReGemGridSlot, RG_GemFuncType, int>> gemSerializeData = new List<DorvimexTuple<ReGemGridSlot, RG_GemFuncType, int>>();

        foreach(var slot in gemGrid.realGridSlots)
        {
            DorvimexTuple<ReGemGridSlot, RG_GemFuncType, int> slotData = new DorvimexTuple<ReGemGridSlot, RG_GemFuncType, int>();
            slotData.item1 = slot;
            if (slot.finalGem != null)
            {
                slotData.item2 = slot.finalGem.gemFunction.gemFuncType;
                slotData.item3 = slot.finalGem.gemFunction.owningChar;
            }
            else
            {
                slotData.item2 = RG_GemFuncType.None_ReGemFunc;
                slotData.item3 = 0;
            }
            gemSerializeData.Add(slotData);
        }

        string serialGemGrid = OperationBase.Serialize(gemSerializeData);

        List<DorvimexTuple<int, int>> gemConnectionSerializeData = new List<DorvimexTuple<int, int>>();
        foreach (var connectLineData in connectionLine.list)
        {
            gemConnectionSerializeData.Add(new DorvimexTuple<int, int>(connectLineData.item2.realIndex_x, connectLineData.item2.realIndex_y));
        }
        string serialConnectLine = OperationBase.Serialize(gemConnectionSerializeData);

        // Real PVP sends the snapshot to the remote copy of this board through the enemy
        // controller's view, then applies it locally. Coop sends it through the server to every
        // client, including this one, as buffered RPCs.
        if (isRealPVPMode)
        {
            enemyGemController.GetComponent<PhotonView>().RPC("destroyGemsInConnectLine_HandleMasterInfo",
                PhotonTargets.OthersBuffered,
                serialGemGrid,
                serialConnectLine,
                nextPlayerID);
            destroyGemsInConnectLine_HandleMasterInfo(serialGemGrid,
                serialConnectLine,
                nextPlayerID);
        }
        else
        {
            GetComponent<PhotonView>().RPC("destroyGemsInConnectLine_HandleMasterInfo",
                PhotonTargets.AllBufferedViaServer,
                serialGemGrid,
                serialConnectLine,
                nextPlayerID);
        }
    }

    /// <summary>
    /// Applies a snapshot: each live gem not already Disappear or Destroying is rebuilt from the
    /// recorded type and owner. An empty record clears the slot, and other recorded types leave the
    /// gem as it is. The line is then rebuilt from slot indices and destroyed.
    /// </summary>
    [PunRPC]
    public void destroyGemsInConnectLine_HandleMasterInfo(string serialGemGrid, string serialConnectLine, int nextPlayerID)
    {
        List<DorvimexTuple<ReGemGridSlot, RG_GemFuncType, int>> gemSerializeData = OperationBase.Deserialize<List<DorvimexTuple<ReGemGridSlot, RG_GemFuncType, int>>>(serialGemGrid);
        foreach (var slotData in gemSerializeData)
        {
            // Only the slot indices from the deserialized slot are used, to find the matching
            // local slot.
            int realIndex_x = slotData.item1.realIndex_x;
            int realIndex_y = slotData.item1.realIndex_y;
            ReGemGridSlot targetSlot = gemGrid.getGridSlotFromIndex(new DorvimexTuple<int, int>(realIndex_x, realIndex_y));

            if (targetSlot != null)
            {
                if (targetSlot.finalGem != null && targetSlot.finalGem.currentState != RG_GemState.Disappear && targetSlot.finalGem.currentState != RG_GemState.Destroying)
                {
                    if (slotData.item2 == RG_GemFuncType.None_ReGemFunc)
                    {
                        targetSlot.forceSetSlotGem(null);
                    }
                    else if (slotData.item2 == RG_GemFuncType.Normal_ReGemFunc)
                    {
                        targetSlot.forceSetSlotGem(new Normal_ReGemFunc(null, slotData.item3));
                    }
                    else if (slotData.item2 == RG_GemFuncType.Ultimate_ReGemFunc)
                    {
                        targetSlot.forceSetSlotGem(new Ultimate_ReGemFunc(null, slotData.item3));
                    }
                }
            }
        }

        List<DorvimexTuple<int, int>> gemConnectionSerializeData = OperationBase.Deserialize<List<DorvimexTuple<int, int>>>(serialConnectLine);
        // The local line is replaced by the one carried in the message. Indices whose slot is now
        // empty are skipped.
        connectionLine.list = new List<DorvimexTuple<ReGemContainer, ReGemGridSlot>>();
        foreach (var connectData in gemConnectionSerializeData)
        {
            int realIndex_x = connectData.item1;
            int realIndex_y = connectData.item2;
            ReGemGridSlot targetSlot = gemGrid.getGridSlotFromIndex(new DorvimexTuple<int, int>(realIndex_x, realIndex_y));
            if (targetSlot != null)
            {
                if (targetSlot.finalGem != null)
                {
                    connectionLine.list.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(targetSlot.finalGem, targetSlot));
                }
            }
        }

        destroyGemsInConnectLine_RealFunction();

        // Only the client whose player ID was chosen as next regains interactivity through the
        // bridge.
        if (nextPlayerID == PhotonNetwork.player.ID)
        {
            RG_Ingame_GemToBattleBridge.instance.SetPlayerInteractble();
        }
    }

    /// <summary>
    /// Releases the held line. Each gem's destroy event is scheduled on the board clock, followed
    /// by one event that sends the whole line to Disappear. Idle, Falling or Selected gems with no
    /// queued transition and no slot left pointing at them are then told to destroy themselves.
    /// </summary>
    public void destroyGemsInConnectLine_RealFunction()
    {
        bool isFindDestroyGem = false;

        // isFindDestroyGem is still false here, so the block runs exactly when the line is
        // non-empty.
        if (!isFindDestroyGem && connectionLine.list.Count > 0)
        {
            toBattleBridge.handlePlaySound(RG_AudioClipType.AudioClipRelease, 1.0f, 1.0f);
            // The first gem in the line chooses the destroy rule for the whole line.
            RG_GemDestroyRule gemDestroyRule = connectionLine.list.First().item1.gemFunction.destroyRule;
            // A copy is scheduled because the live line is cleared just below, while the events
            // fire later.
            ReGemConnectLine useLine = connectionLine.clone();

            toBattleBridge.handleGemLineDeleteStart(useLine);
            comboTextController.EndCombo();

            connectionLine.list.Clear();
            if(reGemLineController != null)
            {
                reGemLineController.clearAllLines();
            }

            for (int i = 0; i < useLine.list.Count; i++)
            {
                var containerPair = useLine.list[i];
                float extraTime = 0;
                if (gemDestroyRule == RG_GemDestroyRule.Sequence)
                {
                    // Sequence spreads the per-gem events evenly. With 5 gems and 0.2: 0, 0.04,
                    // 0.08, 0.12, 0.16. Any other rule fires them all now.
                    extraTime = i * GEM_DISAPPEAR_SEQUENCE_TIME / useLine.list.Count;
                }

                if (containerPair.item1 != null)
                {
                    ParamEvent paramEvent = new ParamEvent(currentTime + extraTime, funcGem_SelectedToDestroy, containerPair.item1, useLine);
                    timeEventHeap.Add(paramEvent);
                }
            }

            // Sequence ends at 0.2 + 0.2 = 0.4 after now with the defaults, InstantAll at 0.3, and
            // any other rule with no extra delay.
            float extraDestroyTime = 0;
            if (gemDestroyRule == RG_GemDestroyRule.Sequence)
            {
                extraDestroyTime += GEM_DISAPPEAR_SEQUENCE_TIME + GEM_DISAPPEAR_SEQUENCE_AFTER_TIME;
            }
            else if (gemDestroyRule == RG_GemDestroyRule.InstantAll)
            {
                extraDestroyTime += GEM_DISAPPEAR_INSTANT_AFTER_TIME;
            }
            ParamEvent paramEvent2 = new ParamEvent(currentTime + extraDestroyTime, funcGem_AllDestroyToDisappear, useLine);
            timeEventHeap.Add(paramEvent2);

            // The value starts false and becomes true if any grid slot still names the gem. A gem
            // no slot points to is treated as stray and destroyed through its function.
            Dictionary<ReGemContainer, bool> refreshDictionary = new Dictionary<ReGemContainer, bool>();
            foreach (ReGemContainer innerGem in gemPool.allComponent)
            {
                if (innerGem.currentState == RG_GemState.Idle
                    || innerGem.currentState == RG_GemState.Falling
                    || innerGem.currentState == RG_GemState.Selected)
                {
                    // Gems with a transition already queued are left out of the stray check.
                    if(innerGem.stateMachine.transitionQueue.Count == 0)
                    {
                        refreshDictionary.Add(innerGem, false);
                    }
                }
            }
            {
                foreach (var innerGridSlot in gemGrid.realGridSlots)
                {
                    if (innerGridSlot.finalGem != null && refreshDictionary.ContainsKey(innerGridSlot.finalGem))
                    {
                        refreshDictionary[innerGridSlot.finalGem] = true;
                    }
                }
            }

            foreach(var innerPair in refreshDictionary)
            {
                if(!innerPair.Value)
                {
                    innerPair.Key.gemFunction.handleDestroyGem();
                }
            }
        }
    }

    /// <summary>
    /// Cancels the held line. Coop sends a buffered RPC to every client including this one, real
    /// PVP cancels locally and on the remote copy, and other modes cancel locally.
    /// </summary>
    public void cancelGemLine()
    {
        if (!isInteractble) return;

        reGemCancelArea.SetAreaEnable(false);

        if (isCoopMode)
        {
            GetComponent<PhotonView>().RPC("PunCancelGemLine", PhotonTargets.AllBuffered);
        }
        else if (isRealPVPMode)
        {
            PunCancelGemLine();
            enemyGemController.GetComponent<PhotonView>().RPC("PunCancelGemLine", PhotonTargets.OthersBuffered);
        }
        else
        {
            PunCancelGemLine();
        }
    }

    /// <summary>
    /// Every copy of the board runs this. Line gems drop their queued transitions and go back to
    /// Idle from Selected or Falling, any other state is left alone, and the visuals and combo are
    /// reset.
    /// </summary>
    [PunRPC]
    public void PunCancelGemLine()
    {
        // Copied before clearing so the bridge still receives the cancelled gems.
        ReGemConnectLine canceledLine = connectionLine.clone();

        if (connectionLine.list.Count > 0)
        {
            foreach (var containerPair in connectionLine.list)
            {
                if (containerPair.item1 != null)
                {
                    containerPair.item1.stateMachine.clearAllTrasition();
                    if (containerPair.item1.stateMachine.currentState == RG_GemState.Selected)
                    {
                        containerPair.item1.stateMachine.invokeTransition(RG_GemTransition.Selected_To_Idle);
                    }
                    else if (containerPair.item1.stateMachine.currentState == RG_GemState.Falling)
                    {
                        containerPair.item1.stateMachine.invokeTransition(RG_GemTransition.Falling_To_Idle);
                    }
                }
            }
        }
        connectionLine.list.Clear();
        comboTextController.Reset();
        if (reGemLineController != null)
        {
            reGemLineController.clearAllLines();
        }

        // The bridge receives the copy taken before the clear.
        toBattleBridge.handleCancelGemLine(canceledLine);
    }

    /// <summary>
    /// Timed event from destroyGemsInConnectLine_RealFunction. objs[0] is the gem and objs[1] the
    /// released line, in the order they were packed there.
    /// </summary>
    void funcGem_SelectedToDestroy(object[] objs)
    {
        reGemCancelArea.SetAreaEnable(false);
        ReGemContainer gem = (ReGemContainer)objs[0];
        ReGemConnectLine useLine = (ReGemConnectLine)objs[1];

        // The battle side is told about each gem as it is destroyed, before the gem's function
        // handles its own destruction.
        toBattleBridge.handelOneGemDestory(gem, useLine);

        gem.gemFunction.handleDestroyGem();
        toBattleBridge.handlePlaySound(RG_AudioClipType.AudioClipDestroy, 1.0f, 1.0f);
    }

    /// <summary>
    /// Final timed event for a released line. It notifies the bridge of the end, then moves every
    /// gem in the line from Destroying to Disappear.
    /// </summary>
    void funcGem_AllDestroyToDisappear(object[] objs)
    {
        ReGemConnectLine useLine = (ReGemConnectLine)objs[0];
        toBattleBridge.handleGemLineDeleteEnd(useLine);

        foreach (var containerPair in useLine.list)
        {
            if (containerPair.item1 != null)
            {
                containerPair.item1.stateMachine.invokeTransition(RG_GemTransition.Detroying_To_Disappear);
            }
        }
    }

    /// <summary>
    /// Adds up combineValue over the Combine gems in the line. If the last gem is a Combine gem it
    /// takes the total, is redrawn, and goes from Selected back to Idle and then Falling. Values 2,
    /// 3 and 4 leave it at 9.
    /// </summary>
    void funcGem_CombineFinalGem(object[] objs)
    {
        ReGemContainer gem = (ReGemContainer)objs[0];
        ReGemConnectLine useLine = (ReGemConnectLine)objs[1];
        int sum = 0;
        foreach (var containerPair in useLine.list)
        {
            if (containerPair.item1.gemFunction.gemFuncType == RG_GemFuncType.Combine_ReGemFunc)
            {
                sum += ((Combine_ReGemFunc)containerPair.item1.gemFunction).combineValue;
            }
        }
        if (useLine.list.Last().item1.gemFunction.gemFuncType == RG_GemFuncType.Combine_ReGemFunc)
        {
            ((Combine_ReGemFunc)useLine.list.Last().item1.gemFunction).combineValue = sum;
            useLine.list.Last().item1.setPic();
            useLine.list.Last().item1.stateMachine.invokeTransition(RG_GemTransition.Selected_To_Idle);
            useLine.list.Last().item1.stateMachine.invokeTransition(RG_GemTransition.Idle_To_Falling);
        }
    }

    /// <summary>
    /// Starts or extends a line. The cancel area is enabled, and the selection is sent by slot
    /// index so each copy of the board can resolve its own slot.
    /// </summary>
    public void selectOneSlotAndRelated(ReGemGridSlot slot)
    {
        if (!isInteractble) return;

        reGemCancelArea.SetAreaEnable(true);

        if (isCoopMode)
        {
            GetComponent<PhotonView>().RPC("PunSelectOneSlotAndRelated", PhotonTargets.AllBuffered, slot.realIndex_x, slot.realIndex_y);
        }
        else if(isRealPVPMode)
        {
            PunSelectOneSlotAndRelated(slot.realIndex_x, slot.realIndex_y);
            enemyGemController.GetComponent<PhotonView>().RPC("PunSelectOneSlotAndRelated", PhotonTargets.OthersBuffered, slot.realIndex_x, slot.realIndex_y);
        }
        else
        {
            PunSelectOneSlotAndRelated(slot.realIndex_x, slot.realIndex_y);
        }
    }

    /// <summary>
    /// Runs on every copy of the board. Empty or missing slots are ignored.
    /// </summary>
    [PunRPC]
    void PunSelectOneSlotAndRelated(int x, int y)
    {
        //1 select gem with same func prefab
        ReGemGridSlot slot = gemGrid.getGridSlotFromIndex(x, y);
        if (slot == null || slot.finalGem == null)
        {
            return;
        }

        //oldest check
        int oldCount = connectionLine.list.Count;

        // The gem decides which (gem, slot) pairs to append for the current line. There can be
        // several, and each is moved to Selected.
        var needAddLine = slot.finalGem.getSlotsIfSelectThisGem(connectionLine, gemGrid);
        //set select 

        foreach (var serialMethod in needAddLine)
        {
            connectionLine.list.Add(serialMethod);
            serialMethod.item1.stateMachine.invokeTransition(RG_GemTransition.Idle_To_Selected);
        }

        //2 set other parameter
        int currentCount = connectionLine.list.Count;

        // Every gem in the line, old and new, is told the new line length.
        foreach (var serialMethod in connectionLine.list)
        {
            if (serialMethod.item1 != null)
            {
                serialMethod.item1.setOtherSelect(currentCount);
            }
        }

        //4 show text? play sound? combo?
        showComboText(connectionLine, currentCount);

        //5 draw line?
        if (needAddLine.Count == 1 && connectionLine.list.Count >= 2)
        {
            // A segment is drawn only when exactly one pair was added, joining the two newest
            // slots.
            DorvimexTuple<ReGemContainer, ReGemGridSlot> gemContainer = connectionLine.list[connectionLine.list.Count - 1];
            DorvimexTuple<ReGemContainer, ReGemGridSlot> olderGemContainer = connectionLine.list[connectionLine.list.Count - 2];
            if(reGemLineController != null)
            {
                reGemLineController.createOneLine(gemContainer.item2, olderGemContainer.item2);
            }
        }

        //6 handle event to battle part
        //first (oldest account as 0) connect? 
        if (oldCount == 0)
        {
            // The separate new-line notice is sent only when the line was empty before this
            // selection.
            toBattleBridge.handleSelectNewGems(connectionLine);
        }
        toBattleBridge.handleSelectGems(connectionLine);
        // Pitch rises 0.05 for each gem after the first: a 5-gem line plays at 1.2.
        toBattleBridge.handlePlaySound(RG_AudioClipType.AudioClipPress, 1.0f + (connectionLine.list.Count-1) * 0.05f, 1.0f);
    }

    /// <summary>
    /// Shows nothing for an empty line or when the last gem's owner index is outside the character
    /// list.
    /// </summary>
    void showComboText(ReGemConnectLine connectionLine, int combo)
    {
        if (connectionLine.list.Count == 0)
            return;

        if(connectionLine.list.Last().item1.gemFunction.owningChar >= BattleContorller.Instance.CharaList.Count )
        {
            return;
        }

        var checkConnectStart = connectionLine.list.First();
        bool isFeverTime = (stateMachine.currentState == RG_ControllerState.Fever);

        if (checkConnectStart.item1 != null)
        {
            if (checkConnectStart.item1.gemFunction != null)
            {
                // The First rule anchors the text at the first slot using the first gem's owner,
                // and Last uses the last pair. The shown value comes from getGemRatio with the
                // line length, the fever flag, the owner's current combo + 1 and the owner's
                // GemCountRatio attribute, then truncated to int.
                if (checkConnectStart.item1.gemFunction.comboTextRule == RG_ComboTextRule.First)
                {
                    comboTextController.SetCombo((int)IngameRatio.getGemRatio(combo, isFeverTime, GemComboController.Instance.GetNowCombo(checkConnectStart.item1.gemFunction.owningChar) + 1, BattleContorller.Instance.CharaList[checkConnectStart.item1.gemFunction.owningChar].Unit.getCurrentAttrValue(AttributeType.GemCountRatio)),
                        combo, checkConnectStart.item2.middlePosition, checkConnectStart.item1.gemFunction.owningChar);
                }
                else if (checkConnectStart.item1.gemFunction.comboTextRule == RG_ComboTextRule.Last)
                {
                    comboTextController.SetCombo((int)IngameRatio.getGemRatio(combo, isFeverTime, GemComboController.Instance.GetNowCombo(connectionLine.list.Last().item1.gemFunction.owningChar) + 1, BattleContorller.Instance.CharaList[connectionLine.list.Last().item1.gemFunction.owningChar].Unit.getCurrentAttrValue(AttributeType.GemCountRatio)),
                        combo, connectionLine.list.Last().item2.middlePosition, connectionLine.list.Last().item1.gemFunction.owningChar);
                }
            }
        }
    }

    /// <summary>
    /// Given to each gem in getOneGem. It unlinks the gem and its slot on both sides before
    /// returning the gem to the pool.
    /// </summary>
    public void callback_ReGem_DestroyToDisappear(ReGemContainer gem)
    {
        if (gem.finalGemSlot != null)
        {
            gem.finalGemSlot.finalGem = null;
            gem.finalGemSlot = null;
        }
        gemPool.destroyOneComponent(gem);
    }
    #endregion

    #region external function
    /// <summary>
    /// The caller's dictionary becomes the stored one, so getOneGem later reads its current
    /// contents. Gems already on the grid are updated here, and owners missing from it fall back to
    /// 1.0.
    /// </summary>
    public void UpdateGemBonus(Dictionary<int, float> newBonusDic)
    {
        gemBonusByOwningChar = newBonusDic;
        // Walks GEM_GRID_WIDTH by GEM_GRID_HEIGHT slots, so only gems linked from those slots are
        // updated.
        for (int x = 0; x < GEM_GRID_WIDTH; x++)
        {
            for (int y = 0; y < GEM_GRID_HEIGHT; y++)
            {
                var slot = gemGrid.realGridSlots[x, y];
                if (slot.finalGem != null)
                {
                    if(newBonusDic.ContainsKey(slot.finalGem.gemFunction.owningChar))
                    {
                        slot.finalGem.SetBonus(newBonusDic[slot.finalGem.gemFunction.owningChar]);
                    }
                    else
                    {
                        slot.finalGem.SetBonus(1.0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only records the buff and ignores one already present. Fog, gravity and colour change only
    /// when the matching refresh method is called.
    /// </summary>
    public void ApplyBuff(GemBuffEffect gemBuff)
    {
        if (!gemBuffEffectList.Contains(gemBuff))
        {
            gemBuffEffectList.Add(gemBuff);
        }
    }

    /// <summary>
    /// Removing a buff that is not in the list does nothing. The refresh methods must be called to
    /// undo its effects.
    /// </summary>
    public void RemoveBuff(GemBuffEffect gemBuff)
    {
        if (gemBuffEffectList.Contains(gemBuff))
        {
            gemBuffEffectList.Remove(gemBuff);
        }
    }

    /// <summary>
    /// For each slot, the first buff that fogs it decides the mask image: the skill picture named
    /// by its first parameter, or "cloud1" when that loads nothing or there is no parameter. Slots
    /// no buff fogs are unfogged.
    /// </summary>
    public void refreshFogs()
    {
        foreach (var slot in gemGrid.realGridSlots)
        {
            bool isFogAffect = false;
            foreach(var innerEffect in gemBuffEffectList)
            {
                isFogAffect = innerEffect.getSlotFogging(slot);
                if(isFogAffect)
                {
                    if (innerEffect.buffParam.Count > 0)
                    {
                        var innerSprite = ImageLoader.LoadSkillPicture(innerEffect.buffParam[0]);
                        if (innerSprite == null) innerSprite = ImageLoader.LoadSkillPicture("cloud1");
                        slot.setMaskImage(innerSprite);
                    }
                    else
                    {
                        slot.setMaskImage(ImageLoader.LoadSkillPicture("cloud1"));
                    }
                    // Later buffs are not consulted once one fogs the slot.
                    break;
                }
            }
            slot.setFog(isFogAffect);
        }
    }

    /// <summary>
    /// The last buff that returns a direction other than NoData wins, otherwise the original
    /// direction is used. A change is requested only if the result differs from the current
    /// gravity.
    /// </summary>
    public void refreshGravityDirection()
    {
        RG_GravityDirection finalDirection = originalGravityDirection;
        foreach (var innerEffect in gemBuffEffectList)
        {
            var theDirection = innerEffect.getNewGravityDirection();
            if(theDirection != RG_GravityDirection.NoData)
            {
                finalDirection = theDirection;
            }
        }

        // changeSetting's result is not checked. If it refuses, for example during Fever, gravity
        // stays as it is until a later refresh.
        if(finalDirection != gravityDirection)
        {
            changeSetting(GEM_GRID_WIDTH, GEM_GRID_HEIGHT, finalDirection);
        }
    }

    /// <summary>
    /// Redraws every pooled gem that has a function, so a new getGemCharColor result shows on the
    /// board.
    /// </summary>
    public void refreshGemColor()
    {
        foreach (ReGemContainer innerGem in gemPool.allComponent)
        {
            if(innerGem != null && innerGem.gemFunction != null)
            {
                innerGem.setPic();
            }
        }
    }

    /// <summary>
    /// Chains the buffs: each receives the previous result, and -1 means no change. From origin 2,
    /// a buff mapping 2 to 4 followed by one returning -1 gives 4.
    /// </summary>
    public int getGemCharColor(int origin)
    {
        int result = origin;
        foreach (var innerEffect in gemBuffEffectList)
        {
            int anotherResult = innerEffect.getGemColor(result);
            if(anotherResult != -1)
            {
                result = anotherResult;
            }
        }
        return result;
    }
    #endregion

    #region get sequence
    //from A -> B
    public static List<DorvimexTuple<int, int>> getSequence(DorvimexTuple<int, int> p1, DorvimexTuple<int, int> p2)
    {
        // Lists every cell from p1 to p2, both ends included, only when they share a column or a
        // row. (2,1) to (4,1) gives (2,1), (3,1), (4,1). Equal points or a diagonal move give an
        // empty list.
        List<DorvimexTuple<int, int>> sequenceList = new List<DorvimexTuple<int, int>>();
        if (p1.item1 == p2.item1)
        {
            if(p1.item2 > p2.item2)
            {
                for (int y = p1.item2; y >= p2.item2; y--)
                {
                    sequenceList.Add(new DorvimexTuple<int, int>(p1.item1, y));
                }
            }
            else if(p1.item2 < p2.item2)
            {
                for (int y = p1.item2; y <= p2.item2; y++)
                {
                    sequenceList.Add(new DorvimexTuple<int, int>(p1.item1, y));
                }
            }
        }
        else if (p1.item2 == p2.item2)
        {
            if(p1.item1 > p2.item1)
            {
                for (int x = p1.item1; x >= p2.item1; x--)
                {
                    sequenceList.Add(new DorvimexTuple<int, int>(x, p1.item2));
                }
            }
            else if(p1.item1 < p2.item1)
            {
                for (int x = p1.item1; x <= p2.item1; x++)
                {
                    sequenceList.Add(new DorvimexTuple<int, int>(x, p1.item2));
                }
            }
        }
        return sequenceList;
    }
    #endregion

    #region log debug
    //Debug
    public void RG_LOG(string log)
    {
    }
    #endregion
}
