/*
 * Drives one battle unit in a Unity scene, from animator and rigidbody control to hit resolution,
 * healing, buffs and death. Start wires animator state behaviours and Spine events to callbacks,
 * and Update runs the skill queue, energy, buffs, speed sync, head-icon rotation and passive
 * regeneration each frame. A skill request goes through PublicCastSkill, which adjusts energy and
 * enqueues an OSkillInput. realCastingOSkill then dequeues it when isUnitAbleToCastSkill allows
 * and hands it to castingSkill. In CoopFight and RealPVP, moves, casts, hits, heals, buffs and
 * knockback go out as Photon RPCs that every client runs. Timed states run as coroutines that
 * share flags and counters with the methods that start them.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using System;
using Dorvimex.Core.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Spine.Unity;

public class BattleUnitController : MonoBehaviour
{
	/// <summary>
	/// Interval in seconds for passiveUpdate: recheckLife and regeneration run once for each whole
	/// interval that has elapsed.
	/// </summary>
	private const float PASSIVE_UPDATE_TIME = 1.0f;
	/// <summary>
	/// Seconds that each head buff icon stays shown before UpdateHeadIcon rotates to the next one.
	/// </summary>
	private const float HEAD_ICON_ROTATION_TIME = 0.8f;

	public enum AIMode
	{
		AI = 0x0,
		Manual = 0x1,
	}

	/// <summary>
	/// TARGET_MOVE is set by moveToTarget and PunMoveToTarget, and TargetMoveUpdate sets it back to
	/// NONE on arrival.
	/// </summary>
	public enum ActionMode
	{
		NONE = 0x0,
		NORMAL = 0x1,
		TARGET_MOVE = 0x2,
	}

	public enum UnitCamp
	{
		PLAYER = 0x0,
		ENEMY = 0x1,
		/// <summary>
		/// ALLY has the same value as PLAYER, so every check against PLAYER also matches ALLY, and
		/// setUnitCamp handles both through the PLAYER case.
		/// </summary>
		ALLY = PLAYER,
	}
	
    public delegate void KnockDropCallBack(BattleUnitController self);

    /// <summary>
    /// Treated as an attack interval in seconds. setAttackSpeed divides the attack clip length by
    /// it to get the animator speed, and IsNextAtkReady compares m_atkTimeCounter against it.
    /// checkInstantEnhancement overwrites it from BattleUnit.AtkSpeed whenever the two differ.
    /// </summary>
    public float m_atkSpeed = 2.0f;
    /// <summary>
    /// Uniform scale factor. changeSize writes it into localScale, with the x sign taken from the
    /// facing, and Height, Width, BarOffset and AtkCheckRange multiply by it.
    /// </summary>
    public float m_size = 1.0f;
    /// <summary>
    /// Copied into BattleUnitData.m_runSpeed when the unit is initialized, then kept equal to
    /// BattleUnit.RunSpeed by checkInstantEnhancement.
    /// </summary>
    public float m_maxSpeed = 30.0f;
    public AIMode m_mode = AIMode.Manual;
    public float m_TargetIngamePosition { get; set; }

	/// <summary>
	/// Its materials receive the _TextureFade and _GRAY shader floats, and its sortingOrder is
	/// raised or lowered while skills are cast.
	/// </summary>
	[SerializeField]
	protected MeshRenderer m_meshRender = default(MeshRenderer);
	/// <summary>
	/// A second collider that setUnitCamp moves to the PlayerMove or EnemyMove layer. It is
	/// switched off for flying units and disabled on death.
	/// </summary>
	[SerializeField]
	protected Collider2D m_movementCollider = default(Collider2D);
	[SerializeField]
	public Animator m_animator = default(Animator);
	[SerializeField]
	protected Transform m_atkCheck = default(Transform);
	/// <summary>
	/// Gates blink and gray-shader effects and the Spine animation-event wiring done in Start.
	/// </summary>
	[SerializeField]
	protected bool m_isSpine = false;
	[SerializeField]
	protected SkeletonRenderer m_skeletonRender = default(SkeletonRenderer);
	/// <summary>
	/// Anchor for the floating buff text and the stun effect; m_middlePoint is where dropped cubes
	/// spawn.
	/// </summary>
	public Transform m_topPoint = default(Transform);
    public Transform m_middlePoint = default(Transform);
    public List<Transform> m_skillCastPointList = new List<Transform>();
    public List<NormalAttack> normalAttackList = new List<NormalAttack>();
    public List<TypeEffect> typeEffectList = new List<TypeEffect>();
    public KnockDropCallBack m_knockDrop = null;
    
	//data
	private float p_height = 0.0f;
	/// <summary>
	/// Cache of the BoxCollider2D size, filled on first access. A value of 0 means "not read yet",
	/// so a collider of zero size is read again on every access.
	/// </summary>
	private float p_width = 0.0f;
	public float m_height {
		get {
			if (p_height == 0.0f) {
				p_height = gameObject.GetComponent<BoxCollider2D>().size.y;
			}
			return p_height;
		}
	}
	public float m_width {
		get {
			if (p_width == 0.0f) {
				p_width = gameObject.GetComponent<BoxCollider2D> ().size.x;
			}
			return p_width;
		}
	}

	/// <summary>
	/// Only valid after Start has fetched m_idleWalkBehavior; before that the field is null.
	/// </summary>
	public bool IsIdleOrWalk {
		get { return m_idleWalkBehavior.IsIdleOrWalk; }
	}

	public bool m_flyUnit = false;

	//move
	public ActionMode m_moveMode = ActionMode.NONE;
	/// <summary>
	/// Kept in step with the sign of localScale.x: flip and changeSize both write x as +m_size when
	/// facing right and -m_size when facing left.
	/// </summary>
	protected bool m_facingRight = true;
	protected UnitCamp m_unitCamp = UnitCamp.PLAYER;
	protected SpineHeroControllerHelper m_spineHelper = new SpineHeroControllerHelper();
	/// <summary>
	/// setUnitCamp sets these two to the opposing camp's layer names.
	/// </summary>
	protected string m_opponentLayer = "Enemy";
	protected string m_opponentMoveLayer = "EnemyMove";

	//battle
	protected BattleUnit m_unit = null;
	protected Rigidbody2D m_rigid = null;
	protected IdleWalkStateBehavior m_idleWalkBehavior = null;
	protected AttackRightStateBehavior m_attackBehavior = null;
	protected CastingSkillStateBehavior m_castingBehavior = null;
    protected SkillStateBehavior m_skillBehavior = null;
    protected DeadRightStateBehavior m_deadBehavior = null;
	protected bool m_isDead = false;
	protected bool m_isPause = false;
	protected bool m_isKnocked = false;
	protected HPBarControl m_hpBar = null;
	/// <summary>
	/// Horizontal move direction, -1, 0 or 1, chosen by TargetMoveUpdate.
	/// </summary>
	protected float m_move = 0.0f;
    protected float m_move_z = 0.0f;
	protected float m_targetZ = 0.0f;
    //attack ------
    protected bool m_isAtking = false;
    protected float m_atkAnimTime = 0.0f;
    protected float m_skillAnimTime = 0.0f;
    protected bool m_atkEnable = true;
    /// <summary>
    /// IsNextAtkReady compares this against m_atkSpeed. Start seeds it with m_atkSpeed, so the
    /// first check passes as long as attacks are enabled.
    /// </summary>
    protected float m_atkTimeCounter = 0;
    //blink
    protected bool m_isBlinking = false;
    /// <summary>
    /// Counts finished fade cycles; blinking stops once the count reaches 2.
    /// </summary>
    protected int m_blinkingCount = 0;
    protected bool m_currentBlink = false;
    protected float m_blinkTimeCounter = 0.0f;
    //text
    protected BuffTextControl m_buffText = null;
    protected DamageTextController m_damageText = null;
    /// <summary>
    /// Set only by the int overload of castingSkill, which also turns OSkill mode off.
    /// </summary>
    protected int m_castingSkillID = -1;
    protected GameObject m_castingFx = null;
    //skill
    protected bool m_isCasting = false;
    /// <summary>
    /// startCasting counts m_castingTimeCounter up to m_castingTime. A new cast that arrives while
    /// m_isCasting is set resets the counter instead of starting a second coroutine.
    /// </summary>
    protected float m_castingTime = 0.0f;
    protected float m_castingTimeCounter = 0.0f;
    protected bool m_isSkilling = false;
    protected bool m_skillEnable = true;
    
    //ianterrupt
    protected IEnumerator m_interruptIENumertator = null;

    //move
    protected bool m_moveEnable = true;
    protected Vector3 m_hpBarOffset = Vector3.zero;
	protected Vector2 m_targetMove = Vector2.zero;

	//size change
	protected bool m_isSizeChanging = false;
	/// <summary>
	/// Animated resize state. m_sizeDiffer is the target size minus the size at the moment the
	/// change was (re)started, and startSizeChange interpolates from it.
	/// </summary>
	protected float m_sizeChangeTimeCounter = 0.0f;
	protected float m_newSize = 0.0f;
	protected float m_sizeDiffer = 0.0f;
	protected float m_sizeChangeTime = 0.3f;

	//skill
    protected float m_skillTriggerLevel = 1;
    /// <summary>
    /// Holds the trigger gem count of the last skill dequeued by realCastingOSkill.
    /// </summary>
    protected GameObject m_preSkillEffect = null;
    protected int m_sortingIndexBeforeSkill = 0;

	//dazed
	protected bool m_isDazed = false;
    /// <summary>
    /// m_dazedTime is the remaining daze time; dazed() overwrites it, which can lengthen or shorten
    /// a running daze.
    /// </summary>
    protected float m_dazedTime = 0.0f;
    protected IEnumerator m_dazedIENumerator = null;

	//freeze
	protected bool m_isFrozen = false;
	/// <summary>
	/// m_frozenTimeCounter also drives the 0.3 s gray fade in startFreezen, so the fade counts
	/// toward m_frozenTime.
	/// </summary>
	protected float m_frozenTime = 0.0f;
	protected float m_frozenTimeCounter = 0.0f;

    //passive
    protected float m_passiveTimer = 0.0f;

	//buff effect
	public bool isUnitPause{
		// True while the stoned or frozen buff flags are set; these flags are separate from
		// m_isFrozen, which tracks the freeze coroutine.
		get{
            return isUnitStoned || isUnitFreeze;
		}
	}
	/// <summary>
	/// False when the unit is dead or under any of stone, freeze or daze.
	/// </summary>
	public bool isUnitActive{
		get{
            return !(m_isDead || isUnitStoned || isUnitFreeze || isUnitDazed);
		}
	}
	public bool isUnitAbleToCastSkill{
		get{
            // Gates realCastingOSkill. A queued skill waits while the unit is dead, stoned,
            // frozen, dazed or silenced, or already skilling or casting, and Update retries it
            // each frame.
            if (!(m_isDead || isUnitStoned || isUnitFreeze || isUnitDazed || isUnitSilence)){
                if (m_isSkilling || m_isCasting){
                    return false;
                }else{
                    return true;
                }
            }else{
                return false;
            }
		}
	}
	protected bool isUnitStoned = false;
	protected bool isUnitFreeze = false;
    protected bool isUnitDazed = false;
	protected bool isUnitSilence = false;
	/// <summary>
	/// Horizontal speed in units per second, measured in FixedUpdate from the position change.
	/// </summary>
	public float nowVelocity = 0.0f;
    
	//minion
	private bool m_isMinion = false;

	//Skill
	protected List<PSkillBase> pSkillList = new List<PSkillBase> ();
	/// <summary>
	/// m_onSkillTriggerDelegate is the onSkillTrigger of the OSkillBase created for the current
	/// cast. skillTrigger invokes it at the cast point. castingSkillQueue is first in, first out,
	/// and one entry is taken per realCastingOSkill call.
	/// </summary>
	protected OSkillInput m_currentSkillInput = null;
	protected Action m_onSkillTriggerDelegate = null;
	protected bool m_isOSkillMode = true;
	protected Queue<OSkillInput> castingSkillQueue = new Queue<OSkillInput>();

	//Status
	private OnHitPassiveBase _onHitPassive = null;
	public OnHitPassiveBase onHitPassive{
		get{
			return _onHitPassive;
		}
		// Finishes the old passive before starting the new one. Assigning the same instance again
		// finishes it and restarts it, and assigning null only finishes the old one.
		set{
			if (_onHitPassive != null) {
				_onHitPassive.onFinishPassive (this);
			}
			if (value != null) {
				value.onStartPassive (this);
			}
			_onHitPassive = value;
		}
	}

	/// <summary>
	/// Holds at most one effect object per key ("Freeze", "Daze"); dead destroys every stored
	/// object and clears the map.
	/// </summary>
	private Dictionary<string, GameObject> effectContainer = new Dictionary<string, GameObject>();
    
    private Vector3 lastPosition = Vector3.zero;

	/// <summary>
	/// Dereferences m_unit directly, so unitInitialzie must have run first. Sets up colliders,
	/// behaviour references, the buff view, the HP bar, floating texts, the shadow, Spine events
	/// and animation callbacks. It then reapplies the fly, attack-speed, size and camp fields
	/// through their setters so the scene object matches them.
	/// </summary>
	public virtual void Start ()
	{
		BoxCollider2D bodyCollider = gameObject.GetComponent<BoxCollider2D>();
		// Raises the body collider by half its height so its bottom edge sits at the pivot; for
		// example, size.y 4 gives an offset y of 2.
		bodyCollider.offset = new Vector2 (0, bodyCollider.size.y * 0.5f);
		m_movementCollider.offset = Vector2.zero;
		
		m_rigid = gameObject.GetComponent<Rigidbody2D>();
		
		// GetBehaviour returns the first matching StateMachineBehaviour on the controller, or
		// null. The attack, skill and casting references are used without null checks further
		// down.
		m_idleWalkBehavior = m_animator.GetBehaviour<IdleWalkStateBehavior>();
		m_attackBehavior = m_animator.GetBehaviour<AttackRightStateBehavior>();
		m_castingBehavior = m_animator.GetBehaviour<CastingSkillStateBehavior>();
		m_skillBehavior = m_animator.GetBehaviour<SkillStateBehavior>();
		m_deadBehavior = m_animator.GetBehaviour<DeadRightStateBehavior>();
        
		// Reuses a BuffViewController that is already on the object before adding a new one.
		if (m_unit.buffController == null) {
			m_unit.buffController = gameObject.GetComponent<BuffViewController> ();
			if (m_unit.buffController == null){
                m_unit.buffController = gameObject.AddComponent<BuffViewController>();
			}
		}
		
		//hp bar
		m_hpBarOffset = new Vector3 (0.0f, m_height + 2.0f, -2.0f);
		// The bar sits 2 units above the collider height and 2 units toward the camera; BarOffset
		// scales this by m_size. For example, height 3 and size 1.5 give (0, 5, -2) × 1.5 = (0,
		// 7.5, -3).
		GameObject barObject;
        if (m_unit.Data != null)
        {
			barObject = null;
			// Units with m_showBigHPBar use the shared big bar from IngameUIController and show
			// the boss name; other units get their own bar scaled to Size.
			if (m_unit.Data.m_showBigHPBar){
                barObject = IngameUIController.Instance.GetBigHPBar();
                barObject.GetComponent<BigHPBarController>().SetBossName(m_unit.Data.m_name);
			}else{
                barObject = UIHandler.Instance.CreateUI(GameplayPrefabHandler.Instance.m_hpBarPreFab, UIHandler.ContainerType.BATTLEFIELD);
                barObject.transform.localScale = Vector3.one * Size;
			}
			
			if (barObject != null){
                m_hpBar = barObject.GetComponent<HPBarControl>();
				m_hpBar.SetElementIcon(m_unit.Data.elementType);
                // The coop pointer and the owner's nickname are shown only on player-camp units in
                // CoopFight; the pointer is active only on the owning client.
                if (BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER && BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
				{
					m_hpBar.SetCoopPointerActive(GetComponent<PhotonView>().isMine);
                    string nickName = GetComponent<PhotonView>().owner.NickName;
					m_hpBar.SetPlayerName(nickName);
				}
				else
				{
					m_hpBar.SetCoopPointerActive(false);
					m_hpBar.SetPlayerName(string.Empty);
				}
			}
        }else{
            // Without Data a plain bar is still created, but it gets no element icon, pointer or
            // name.
            GameObject barObj = UIHandler.Instance.CreateUI(GameplayPrefabHandler.Instance.m_hpBarPreFab, UIHandler.ContainerType.BATTLEFIELD);
            m_hpBar = barObj.GetComponent<HPBarControl>();
            m_hpBar.transform.localScale = Vector3.one * Size;
        }

		//buff text
        GameObject buffObject = UIHandler.Instance.CreateUI (GameplayPrefabHandler.Instance.m_buffTextPrefab, UIHandler.ContainerType.BATTLEFIELD);
		m_buffText = buffObject.GetComponent<BuffTextControl> ();
		// Buff text follows the top point, and damage text follows the unit's root transform at
		// the prefab's own scale.
		m_buffText.targetFollow.m_followTarget = m_topPoint.transform;

		//damage text
        GameObject damageObject = UIHandler.Instance.CreateUI (GameplayPrefabHandler.Instance.m_DamageNumberPrefab, UIHandler.ContainerType.BATTLEFIELD);
		m_damageText = damageObject.GetComponent<DamageTextController> ();
		m_damageText.targetFollow.m_followTarget = transform;
		m_damageText.transform.localScale = GameplayPrefabHandler.Instance.m_DamageNumberPrefab.transform.localScale;

		//attack
		m_atkTimeCounter = m_atkSpeed;

		//shadow
		DorvimexAssetBundleReader.LoadAsset<GameObject>("_Shadow", "Assets/Media/Ingame/Shadow/{0}.prefab", "Ingame_Shadow.unity3d");
		// The shadow is a separate scene object that receives this controller in Init.
		ShadowController shadow = (Instantiate(GameplayPrefabHandler.Instance.m_shadowPrefab) as GameObject).GetComponent<ShadowController> ();
		shadow.Init (this);

        //spine
        if (m_isSpine)
        {
			// Spine units route normal-attack animation events to m_spineHelper, which gets this
			// controller and the data's attack effect list.
			SpineAnimationEvent spineEvent = m_animator.gameObject.GetComponent<SpineAnimationEvent> ();
			spineEvent.m_attackOn = m_spineHelper.StartNormalAtk;
			spineEvent.m_attackOff = m_spineHelper.EndNormalAttack;
			spineEvent.m_indexAttackOn = m_spineHelper.StartIndexNormalAtk;
			spineEvent.m_indexAttackOff = m_spineHelper.EndIndexNormalAtk;
            m_spineHelper.m_colliderParent = this;
            m_spineHelper.setAttackEffects(this.normalAttackList, m_unit.Data.attackEffectList);
        }

		//acuqire attack time
		foreach(AnimationClip clip in m_animator.runtimeAnimatorController.animationClips)
		{
			// Each clip whose name starts with "attack" overwrites m_atkAnimTime, so with several
			// attack clips the last one listed wins. A clip named exactly "skill" sets
			// m_skillAnimTime. With no attack clip, m_atkAnimTime stays 0 and setAttackSpeed sets
			// the animator AtkSpeed to 0.
			if(clip.name.StartsWith("attack"))
			{
				m_atkAnimTime = clip.length;
			}
			else if(clip.name == "skill")
			{
				m_skillAnimTime = clip.length;
			}
		}

		//animation event
        m_attackBehavior.m_onAtkEnd = atkFinish;
		
		// Callbacks are added in order: preSkillEffectCreate, then skillTrigger, then skillStart.
		// skillTrigger goes into the behaviour list only when no SpineAnimationEvent exists;
		// otherwise the Spine m_onSkillCast event fires it.
		SkillStateBehavior.OnSkillTrigger onTrigger = preSkillEffectCreate;
        m_skillBehavior.m_onSkillTriggerList.Add(onTrigger);
        SpineAnimationEvent skillAnimeEvent = m_animator.gameObject.GetComponent<SpineAnimationEvent> ();
        if (skillAnimeEvent != null)
        {
            skillAnimeEvent.m_onSkillCast = skillTrigger;
        }else{
            SkillStateBehavior.OnSkillTrigger skillTriggerObj = skillTrigger;
            m_skillBehavior.m_onSkillTriggerList.Add(skillTriggerObj);
        }

        SkillStateBehavior.OnSkillTrigger skillStartTrigger = skillStart;
        m_skillBehavior.m_onSkillTriggerList.Add(skillStartTrigger);
        m_skillBehavior.m_onSkillLeave = skillFinish;

        m_castingBehavior.m_onCastingSkillTrigger = startCastingAnim;
        m_castingBehavior.m_onCastingSkillLeave = finishCastingAnim;

		// Reapplying the fields through their setters makes gravity, the movement collider, the
		// animator AtkSpeed, the scale and the layers match the serialized values.
		setUnitFly (m_flyUnit);
		setAttackSpeed (m_atkSpeed);
		changeSize (m_size);
		setUnitCamp (m_unitCamp);

        // Seeds lastPosition so the first FixedUpdate does not measure velocity from the origin.
        lastPosition = transform.position;
	}

	/// <summary>
	/// Does nothing until m_unit is set. A pending skill is tried first each frame, before energy,
	/// buffs, the speed sync, icon rotation and passive ticks.
	/// </summary>
	public virtual void Update ()
	{
		if (m_unit != null)
        {
			realCastingOSkill ();
			m_unit.energyUpdate (Time.deltaTime);
			m_unit.buffUpdate (this);
			checkInstantEnhancement ();
            UpdateHeadIcon ();
            passiveUpdate (Time.deltaTime);
        }
    }

    public virtual void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step. For example, moving 0.6 units
        // in 0.02 s gives 30; moving left gives a negative value.
        nowVelocity = (transform.position.x - lastPosition.x) / Time.deltaTime;
        lastPosition = transform.position;
    }

    /// <summary>
    /// Within 0.5 units of the target x counts as arrived: the unit stops, turns to face right and
    /// returns to NONE. Otherwise m_move is ±1 toward the target and the facing follows; for
    /// example, target 10 from x 8 gives m_move 1, facing right.
    /// </summary>
    protected void TargetMoveUpdate()
    {
        if (Mathf.Abs(m_targetMove.x - transform.position.x) <= 0.5f)
        {
            if (!m_facingRight)
            {
                flip();
            }
            m_move = 0;
            m_moveMode = ActionMode.NONE;
		}else{
            if (m_targetMove.x >= transform.position.x){
                m_move = 1.0f;
                if (!m_facingRight)
                {
                    flip();
                }
            }else{
                m_move = -1.0f;
                if (m_facingRight)
                {
                    flip();
                }
            }
        }
    }
    
	/// <summary>
	/// Registered as the attack behaviour's m_onAtkEnd, so the end of an attack clears both the
	/// attack and skill flags.
	/// </summary>
	protected void atkFinish()
	{
		m_isSkilling = false;
		m_isAtking = false;
	}

    protected void skillStart()
    {
        m_isAtking = false;
        m_isSkilling = true;
    }
    
    /// <summary>
    /// Acts only for casts made through the OSkillInput overload; the int overload turns
    /// m_isOSkillMode off, so an older delegate is not invoked.
    /// </summary>
    public void skillTrigger()
    {
        if (m_isOSkillMode)
        {
            if (m_onSkillTriggerDelegate != null)
            {
                m_onSkillTriggerDelegate.Invoke();
            }
        }
    }
    
	/// <summary>
	/// Registered as m_onSkillLeave: leaving the skill state removes any pre-skill effect and ends
	/// the skilling flag.
	/// </summary>
	protected void skillFinish()
	{
		if (m_preSkillEffect != null) {
			Destroy (m_preSkillEffect);
			m_preSkillEffect = null;
		}
		m_isSkilling = false;
	}

	/// <summary>
	/// Counts frame time up to m_castingTime, then fires CastingEnd. With m_castingTime 0 it fires
	/// on the first frame. m_isCasting stays set until finishCastingAnim clears it.
	/// </summary>
	protected IEnumerator startCasting ()
	{
		m_isCasting = true;
		m_castingTimeCounter = 0.0f;
		
		bool end = false;
		while (!end) {
			if (m_castingTimeCounter >= m_castingTime) {
				end = true;
			} else {
				m_castingTimeCounter += Time.deltaTime;
				yield return null;
			}
		}

		// It's come to skill now. Animation will trigger "casting" and "skill"
		if(m_animator){
			m_animator.SetTrigger("CastingEnd");
		}
	}

	/// <summary>
	/// Multiplies the casting effect's x and y scale by m_size, leaving z alone; each call
	/// compounds on the current scale.
	/// </summary>
	protected void startCastingAnim() {
		
		if (m_castingFx != null) {
			m_castingFx.transform.localScale = new Vector3(m_castingFx.transform.localScale.x*this.m_size,m_castingFx.transform.localScale.y*this.m_size,m_castingFx.transform.localScale.z);
		}
		
	}
	
	/// <summary>
	/// Registered as m_onCastingSkillLeave: destroys the casting effect and ends the casting flag.
	/// </summary>
	protected void finishCastingAnim ()
	{
		if (m_castingFx != null) {
			Destroy (m_castingFx);
		}
		m_castingFx = null;
		m_isCasting = false;
	}

	public void preSkillEffectCreate(){
		
	}

    /// <summary>
    /// Spawns the cut-in at the unit's mid height, scaled in x and y by m_size.
    /// </summary>
    private void CreateUltimateCutIn()
    {
        if (GameplayPrefabHandler.Instance.m_ultimateCutInPrefab != null)
        {
            GameObject cutInObject = FXHandler.Instance.CreateFX(GameplayPrefabHandler.Instance.m_ultimateCutInPrefab, new Vector3(transform.position.x, transform.position.y + Height / 2.0f, transform.position.z), Quaternion.Euler(Vector3.zero));
            cutInObject.transform.localScale = new Vector3(cutInObject.transform.localScale.x * m_size, cutInObject.transform.localScale.y * m_size, cutInObject.transform.localScale.z);
        }
    }

    public void startCastingAnimate()
    {
        // Clearing CastingEnd first stops a leftover trigger from ending the new cast right away.
        m_animator.ResetTrigger("CastingEnd");
        m_animator.SetTrigger("Casting");
    }
    
    public void endCastingAnimate()
    {
        // Casting is not ended while a skill is playing.
        if (!m_isSkilling)
        {
            m_animator.SetTrigger("CastingEnd");
        }
    }

	/// <summary>
	/// Turns players to face right and enemies to face left, records that facing in the input,
	/// creates the skill through OSkillController and keeps its trigger callback. Without a skill
	/// entity and its excel data, only the input is stored.
	/// </summary>
	protected void castingSkill(OSkillInput skillInput)
	{
		m_isOSkillMode = true;
		m_currentSkillInput = skillInput;
		if (m_currentSkillInput != null && m_currentSkillInput.skillEntity != null && m_currentSkillInput.skillEntity.excelData != null)
        {
           
			

			if (m_unitCamp == BattleUnitController.UnitCamp.PLAYER && !IsFacingRight) {
				flip();
			} 
			else if (m_unitCamp == BattleUnitController.UnitCamp.ENEMY && IsFacingRight) {
				flip();
			}

			m_currentSkillInput.isCastingRight = m_facingRight;

            OSkillBase skillBase = OSkillController.Instance.realCastSkill(this, skillInput);
            m_onSkillTriggerDelegate = skillBase.onSkillTrigger;

			m_castingTime = skillInput.skillEntity.excelData.chantinTime;
			m_castingTime = 0;
            
            // For Ultimate, the cut-in shows only for player-camp units, and the UI is notified
            // unless the mode is InfinityTest.
            if (skillInput.triggerType == OSkillTriggerType.Ultimate)
            {
                if (BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
                {
                    CreateUltimateCutIn();
                }
                if (skillInput.skillEntity.excelData != null && IngameUIController.Instance != null && BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.InfinityTest)
                {
                    IngameUIController.Instance.unlimitSkillCast(this, skillInput.skillName);
                }
            }
            
			// A non-positive casting time fires the Skill trigger at once. Otherwise the Casting
			// state plays and startCasting runs, or its counter restarts if it is already running.
			if(m_castingTime <= 0.0f){
				m_animator.SetTrigger("Skill");
				m_isSkilling = true;
			}else{
	            m_animator.ResetTrigger("CastingEnd");
	            m_animator.SetTrigger("Casting");
	            if (m_isCasting){
	                m_castingTimeCounter = 0.0f;
	            }else{
	                StartCoroutine(startCasting());
	            }
            }
        }
	}

	/// <summary>
	/// Turns OSkill mode off, then draws the caster above its own camp. A hero gets an order equal
	/// to the hero count while the other heroes are renumbered 0, 1, 2… in list order; an enemy
	/// gets 1 and the rest 0. For example, with three heroes and the caster second, the others get
	/// 0 and 1 and the caster gets 3.
	/// </summary>
	protected void castingSkill(int skillID)
	{
		m_isOSkillMode = false;
		m_castingSkillID = skillID;

        m_castingTime = 0.0f;

        if (m_castingTime <= 0.0f)
        {
            m_animator.SetTrigger("Skill");
            m_isSkilling = true;
        }else{
            m_animator.ResetTrigger("CastingEnd");
            m_animator.SetTrigger("Casting");
            if (m_isCasting)
            {
                m_castingTimeCounter = 0.0f;
            }
            else
            {
                StartCoroutine(startCasting());
            }
        }
        
        if (m_meshRender != null && BattleContorller.Instance != null)
        {
			// Sorting is changed only when a renderer and a battle controller exist.
			int sortOffset = 0;
			BattleContorller controlle = BattleContorller.Instance;

			if (BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
            {
				foreach(BattleUnitController unit in controlle.BattleHeroList)
				{
					if (unit == this)
					{
						m_meshRender.sortingOrder = controlle.BattleHeroList.Count;
					}else{
						unit.setSortingLayerOrder(sortOffset);
						sortOffset++;
					}
                }
			}else if (BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
            {
				foreach(BattleUnitController unit in controlle.BattleEnemyList)
				{
					if (unit == this)
					{
						m_meshRender.sortingOrder = 1;
					}else{
						unit.setSortingLayerOrder(0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Switches _TextureFade between 1 and 0 every 0.05 s. A cycle counts when the fade returns to
	/// 0, so after two cycles blinking stops with the texture back at 0. startBlink seeds the timer
	/// at 0.05 so the first call switches to 1 at once.
	/// </summary>
	protected void blinking()
	{	
		m_blinkTimeCounter += Time.deltaTime;

		if (m_currentBlink) {
			if (m_blinkTimeCounter >= 0.05f) {
				m_blinkTimeCounter = 0.0f;
				foreach (Material mat in m_meshRender.materials) {
					mat.SetFloat ("_TextureFade", 0);
				}
				m_currentBlink = !m_currentBlink;
				m_blinkingCount++;
			}
		} else {
			if (m_blinkTimeCounter >= 0.05f) {
				m_blinkTimeCounter = 0.0f;
				foreach (Material mat in m_meshRender.materials) {
					mat.SetFloat ("_TextureFade", 1);
				}
				m_currentBlink = !m_currentBlink;
			}
		}

		if (m_blinkingCount >= 2) {
			m_isBlinking = false;
		}
	}

	/// <summary>
	/// The loop yields before subtracting, so the daze lasts at least one frame. A call to dazed()
	/// while this runs changes m_dazedTime and so changes when it ends. The stored handle is
	/// cleared at the end.
	/// </summary>
	protected IEnumerator startDazed(){
		
		m_animator.ResetTrigger("DazedEnd");
		m_animator.SetTrigger("Dazed");
		m_isDazed = true;
        bool end = false;
		while(!end)
        {
			if(m_dazedTime > 0)
            {
				yield return null;
				m_dazedTime -= Time.deltaTime;
			}
            else
            {
				end = true;
			}
		}
		
		m_isDazed = false;
		m_animator.SetTrigger("DazedEnd");

        m_dazedIENumerator = null;
	}
	
    /// <summary>
    /// Plays Interrupt, waits the given time, then sets InterruptEnd; interrupt() stores the handle
    /// so that it can replace a running one.
    /// </summary>
    protected IEnumerator startInterrupt(float time)
    {
        m_animator.ResetTrigger("InterruptEnd");
        m_animator.SetTrigger("Interrupt");
        yield return new  WaitForSeconds(time);
        m_animator.SetTrigger("InterruptEnd");
        m_interruptIENumertator = null;
    }

	/// <summary>
	/// Pauses the unit, then for Spine units fades _GRAY from 0 to 1 over 0.3 s on the same counter
	/// the main wait uses. For example, with m_frozenTime 2, that is a 0.3 s fade then 1.7 s more.
	/// It then unpauses, clears the gray, pulses Interrupt for one frame and clears m_isFrozen.
	/// </summary>
	public IEnumerator startFreezen(){
		
		m_isFrozen = true;
		m_frozenTimeCounter = 0.0f;
		pause ();
		if (m_isSpine) {
			bool grayLevel = false;
			while(!grayLevel){
				if(m_frozenTimeCounter >= 0.3f){
					// Clamping to 0.3 keeps the main wait counting from exactly the fade length.
					m_frozenTimeCounter = 0.3f;
					foreach (Material mat in m_meshRender.materials) {
						mat.SetFloat("_GRAY",1.0f);
					}
					grayLevel = true;
				}else{
					m_frozenTimeCounter += Time.deltaTime;
					float gray = Mathf.Lerp(0,1,m_frozenTimeCounter/0.3f);
					foreach (Material mat in m_meshRender.materials) {
						mat.SetFloat("_GRAY",gray);
					}
					yield return null;
				}
			}
		}
		bool end = false;
		while(!end){
			if(m_frozenTimeCounter >= m_frozenTime){
				end = true;
			}else{
				m_frozenTimeCounter+=Time.deltaTime;
				yield return null;
			}
		}
		endPause ();
		if (m_isSpine) {
			foreach (Material mat in m_meshRender.materials) {
				mat.SetFloat("_GRAY",0);
			}
		}
        
        m_animator.ResetTrigger("InterruptEnd");
        m_animator.SetTrigger("Interrupt");
        yield return null;
        m_animator.SetTrigger("InterruptEnd");

        m_isFrozen = false;
    }

	/// <summary>
	/// Creates the ice effect at mid height, scaled by Width/2.5 in x and Height/4 in y, and
	/// parents it to the unit. For example, Width 5 and Height 8 double both axes.
	/// </summary>
	public void startBuffFreeze(){
		OSkillBase effectPrefab = OSkillController.Instance.getCommonBuffEffectPrefab<OSkillBase> ("BuffEffect_Ice");

		OSkillBase effect = GameObject.Instantiate<OSkillBase> (effectPrefab);
		Vector3 offset = new Vector3 (0, Height / 2.0f, 0);
		effect.gameObject.transform.position = transform.position + offset;
        effect.gameObject.transform.localScale = new Vector3(effect.gameObject.transform.localScale.x * Width/2.5f, effect.gameObject.transform.localScale.y * Height/4, effect.gameObject.transform.localScale.z);
        effect.gameObject.transform.SetParent (transform);

		// The stored reference is replaced with the new effect object.
		if (effectContainer.ContainsKey ("Freeze")) {
			effectContainer ["Freeze"] = effect.gameObject;
		} else {
			effectContainer.Add ("Freeze", effect.gameObject);
		}
	}
	public void endBuffFreeze(){
		if (effectContainer.ContainsKey ("Freeze")) {
			GameObject.Destroy (effectContainer ["Freeze"]);
			effectContainer.Remove ("Freeze");
		}
	}

	/// <summary>
	/// Stone shows as full gray right away, for Spine units only.
	/// </summary>
	public void startBuffStoned(){
		if (m_isSpine) {
			bool grayLevel = false;
			foreach (Material mat in m_meshRender.materials) {
				mat.SetFloat ("_GRAY", 1.0f);
			}
		}
	}

	public void endBuffStoned(){
		if (m_isSpine) {
			bool grayLevel = false;
			foreach (Material mat in m_meshRender.materials) {
				mat.SetFloat ("_GRAY", 0.0f);
			}
		}
	}

    /// <summary>
    /// Plays Dazed and places the stun effect 1 unit above the top point, scaled by Size. It sets
    /// m_isDazed without a timer, so the daze lasts until endBuffDazed or dead.
    /// </summary>
    public void startBuffDazed()
    {

        m_animator.ResetTrigger("DazedEnd");
        m_animator.SetTrigger("Dazed");

        OSkillBase effectPrefab = OSkillController.Instance.getCommonBuffEffectPrefab<OSkillBase>("BuffEffect_Stun");

        OSkillBase effect = GameObject.Instantiate<OSkillBase>(effectPrefab);


        effect.gameObject.transform.position = m_topPoint.position + new Vector3(0, 1.0f, 0);
        effect.gameObject.transform.localScale = Vector3.one * Size;
        Vector3 scale = effect.gameObject.transform.localScale;
        scale = new Vector3(Math.Abs(scale.x), Math.Abs(effect.gameObject.transform.localScale.y), Math.Abs(effect.gameObject.transform.localScale.z));
        effect.gameObject.transform.SetParent(transform);

        if (effectContainer.ContainsKey("Daze"))
        {
            effectContainer["Daze"] = effect.gameObject;
        }
        else
        {
            effectContainer.Add("Daze", effect.gameObject);
        }
        
        m_isDazed = true;

    }
    
	/// <summary>
	/// Clears the daze flag, plays DazedEnd and destroys the stun effect if one is stored.
	/// </summary>
	public void endBuffDazed(){
		
		m_isDazed = false;
		m_animator.SetTrigger("DazedEnd");
		if (effectContainer.ContainsKey ("Daze")) {
			GameObject.Destroy (effectContainer ["Daze"]);
			effectContainer.Remove ("Daze");
		}
	}

	/// <summary>
	/// Interpolates linearly: size = target − diff × (1 − t/T). For example, from 1 to 2 over 0.3
	/// s, t 0.15 gives 2 − 1 × 0.5 = 1.5. Once the counter passes T, it sets the exact target.
	/// </summary>
	protected IEnumerator startSizeChange()
	{
		bool end = false;
		while (!end) {
			if(m_sizeChangeTimeCounter > m_sizeChangeTime){
				changeSize(m_newSize);
				end = true;
			}else{
				m_sizeChangeTimeCounter += Time.deltaTime;
				float size = m_newSize - m_sizeDiffer * (1.0f - (m_sizeChangeTimeCounter / m_sizeChangeTime));
				changeSize(size);

				yield return null;
			}
		}
		
		m_isSizeChanging = false;
	}

	/// <summary>
	/// Pulls attack and run speed from BattleUnit, which enhancements can change. setAttackSpeed
	/// runs only when the value differs, so the animator parameter is not rewritten every frame.
	/// </summary>
	protected void checkInstantEnhancement()
	{
		if(m_atkSpeed != m_unit.AtkSpeed){
			setAttackSpeed(m_unit.AtkSpeed);
		}
		if(m_maxSpeed != m_unit.RunSpeed){
			m_maxSpeed = m_unit.RunSpeed;
		}
	}

	/// <summary>
	/// Switching layer also resets the order within the layer to 0.
	/// </summary>
	public void setSortingLayer(string layerName)
	{
		if (m_meshRender != null) {
			m_meshRender.sortingLayerName = layerName;
			m_meshRender.sortingOrder = 0;
		}
	}

	public void setSortingLayerOrder(int order)
	{
		if (m_meshRender != null) {
			m_meshRender.sortingOrder = order;
		}
	}

	/// <summary>
	/// Returns 0 when there is no renderer.
	/// </summary>
	public int getSortingLayerOrder()
	{
		int orderInLayer = 0;
		
		if (m_meshRender != null) {
			orderInLayer = m_meshRender.sortingOrder;
		}
		return orderInLayer;
	}

	/// <summary>
	/// Puts the whole hierarchy on the camp layer and tags the root. If the movement collider sits
	/// in that hierarchy, the next assignment then overrides its layer with the camp's move layer.
	/// </summary>
	public void setUnitCamp(UnitCamp camp)
	{
		m_unitCamp = camp;
		switch (m_unitCamp) {
		case UnitCamp.PLAYER:
                SetLayerRecursive(this.gameObject, "Player");
			this.gameObject.tag = "Player";
			m_movementCollider.gameObject.layer = LayerMask.NameToLayer("PlayerMove");
			m_opponentLayer = "Enemy";
			m_opponentMoveLayer = "EnemyMove";
			break;
		case UnitCamp.ENEMY:
                SetLayerRecursive(this.gameObject, "Enemy");
			this.gameObject.tag = "Enemy";
			m_movementCollider.gameObject.layer = LayerMask.NameToLayer("EnemyMove");
			m_opponentLayer = "Player";
			m_opponentMoveLayer = "PlayerMove";
			break;
		}
	}

	/// <summary>
	/// Depth first over every child transform, so nested children get the layer too.
	/// </summary>
	public void SetLayerRecursive(GameObject obj, string layer)
	{
		obj.layer = LayerMask.NameToLayer(layer);
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursive(child.gameObject, layer);
		}
	}
	
	/// <summary>
	/// Writes the controller's attack and run speed into the passed data, builds the BattleUnit
	/// from it, then reads both speeds back from the BattleUnit. The data's temporary on-hit
	/// passive goes through the property, which fires its start callback. A null argument changes
	/// nothing.
	/// </summary>
	public void unitInitialzie(BattleUnitData unit)
	{
		if (unit != null) {
			m_isDead = false;
			m_size = unit.m_size;
			unit.m_attackSpeed = m_atkSpeed;
			unit.m_runSpeed = m_maxSpeed;
			m_unit = new BattleUnit (unit);
			m_maxSpeed = m_unit.RunSpeed;
			setAttackSpeed (m_unit.AtkSpeed);

			onHitPassive = unit.tempOnHitPassive;
		}
	}
	
	/// <summary>
	/// Same as the overload above, with a level passed to BattleUnit, but it does not set
	/// onHitPassive.
	/// </summary>
	public void unitInitialzie(BattleUnitData unit, int level)
	{
		if (unit != null) {
			m_isDead = false;
			m_size = unit.m_size;
			unit.m_attackSpeed = m_atkSpeed;
			unit.m_runSpeed = m_maxSpeed;
			m_unit = new BattleUnit (unit, level);
			m_maxSpeed = m_unit.RunSpeed;
			setAttackSpeed (m_unit.AtkSpeed);
		}
	}

	/// <summary>
	/// The bar value is HP/MaxHP as a float; for example, 250 of 1000 gives 0.25. A big bar also
	/// gets its count and the text "250/1000".
	/// </summary>
	public void barUpdate()
	{
		if (m_hpBar != null && m_unit != null)
        {
            if (m_unit.Data.m_showBigHPBar)
            {
                (m_hpBar as BigHPBarController).SetFullCount(m_unit.Data.hpBarCount);
                (m_hpBar as BigHPBarController).SetHPText(m_unit.HP.ToString() + "/" + m_unit.MaxHP.ToString());
            }
			m_hpBar.SetBarValue((float)m_unit.HP / m_unit.MaxHP);
		}
    }

    /// <summary>
    /// Stops any blink first so the material is not left mid-fade, then freezes the animator and
    /// zeroes the velocity.
    /// </summary>
    public void pause()
	{
		stopBlink ();
		m_isPause = true;
		m_animator.enabled = false;
		
		m_rigid.velocity = Vector2.zero;
	}

	public void endPause()
	{
		m_isPause = false;
		m_animator.enabled = true;
	}

	/// <summary>
	/// Ignored for non-Spine units. Restarting during a blink only resets the cycle count, which
	/// extends it.
	/// </summary>
	public void startBlink()
	{		
		if (!m_isSpine) {
			return;
		}
		if (!m_isBlinking) {
			m_isBlinking = true;
			m_currentBlink = false;
			m_blinkTimeCounter = 0.05f;
			m_blinkingCount = 0;
		} else {
			// reset blinking
			m_blinkingCount = 0;
		}
	}
	
	/// <summary>
	/// Restores _TextureFade to 0 and resets every blink field.
	/// </summary>
	public void stopBlink()
	{
		if (m_isBlinking) {
			foreach (Material mat in m_meshRender.materials) {
				mat.SetFloat ("_TextureFade", 0);
			}
			
			m_isBlinking = false;
			m_currentBlink = false;
			m_blinkTimeCounter = 0;
			m_blinkingCount = 0;
		}
	}

    /// <summary>
    /// In networked modes only the view owner sends the request, and every client, the owner
    /// included, sets the target in PunMoveToTarget. Buffered RPCs are replayed to clients that
    /// join later. The target keeps the unit's current y.
    /// </summary>
    public void moveToTarget(float x)
    {
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            if (GetComponent<PhotonView>().isMine)
            {
				GetComponent<PhotonView>().RPC("PunMoveToTarget", PhotonTargets.AllBufferedViaServer, new object[] { x });
            }
		}else{
			m_targetMove = new Vector2(x, transform.position.y);
			m_moveMode = ActionMode.TARGET_MOVE;
		}
    }
    
    [PunRPC]
    public void PunMoveToTarget(float x)
    {
        m_targetMove = new Vector2(x, transform.position.y);
        m_moveMode = ActionMode.TARGET_MOVE;
    }

	/// <summary>
	/// Ignored on dead units. While already dazed it only replaces the remaining time; for example,
	/// 0.5 s left followed by dazed(2) leaves 2 s.
	/// </summary>
	public void dazed(float times)
	{
		if (m_isDead) {
			return;
		}
        
        if (!m_isDazed)
        {
            m_dazedTime = times;
            m_dazedIENumerator = startDazed();
            StartCoroutine(m_dazedIENumerator);
        }else{
			m_dazedTime = times;
		}
	}

	/// <summary>
	/// Flying units keep only the horizontal push. The first knock zeroes velocity and the animator
	/// Speed before the impulse, and later knocks add onto the current velocity. Movement is turned
	/// off.
	/// </summary>
	public void knocked(Vector2 force)
	{
        if (m_rigid == null)
        {
            return;
        }
		if(m_flyUnit){
			force.y = 0;
		}

		if (!m_isKnocked) {
			if (m_rigid != null)
            {
				m_rigid.velocity = new Vector2(0, 0);
			}
			m_animator.SetFloat ("Speed", 0.0f);
		}
		
		m_rigid.AddForce(force, ForceMode2D.Impulse);
		m_isKnocked = true;
		m_moveEnable = false;
	}
    
    /// <summary>
    /// RPC form of knocked with the same body; realApplyForce sends it to all clients in networked
    /// modes.
    /// </summary>
    [PunRPC]
    public void knockedPUN(Vector2 force)
    {
        if (m_rigid == null)
        {
            return;
        }
        if(m_flyUnit){
            force.y = 0;
        }
        
        if (!m_isKnocked) {
            if (m_rigid != null)
            {
                m_rigid.velocity = new Vector2(0, 0);
            }
            m_animator.SetFloat ("Speed", 0.0f);
        }
        
        m_rigid.AddForce(force, ForceMode2D.Impulse);
        m_isKnocked = true;
        m_moveEnable = false;
    }

	/// <summary>
	/// Sets the animator AtkSpeed to the clip length ÷ (interval × ATTACK_SPEED_RATIO). For
	/// example, if the ratio were 0.5, a 1 s clip with interval 2 gives speed 1, and interval 4
	/// gives 0.5, a slower swing.
	/// </summary>
	public void setAttackSpeed(float time)
	{
		m_atkSpeed = time;
		float timeRatio = m_atkSpeed * BattleContorller.Instance.ATTACK_SPEED_RATIO;
		
		float animSpeed = m_atkAnimTime / timeRatio;
		m_animator.SetFloat("AtkSpeed", animSpeed);
	}
    
	/// <summary>
	/// The x sign follows the facing; for example, size 1.5 facing left gives (-1.5, 1.5, 1.5).
	/// </summary>
	public void changeSize(float size)
	{
		m_size = size;
		this.gameObject.transform.localScale = new Vector3 (m_size * ((!m_facingRight) ? -1 : 1), m_size, m_size);
	}
    
	/// <summary>
	/// When idle, it starts the coroutine only if the size actually changes. While a change runs, a
	/// different target restarts the timer and measures the difference from the current size, and
	/// the same target is ignored.
	/// </summary>
	public void changeSizeAnimated(float size, float time)
    {
        //animate size transforming
        if (!m_isSizeChanging)
        {
            if (size != m_size)
            {
                m_newSize = size;
                m_sizeChangeTime = time;
                m_sizeChangeTimeCounter = 0;
                m_sizeDiffer = m_newSize - m_size;
	            m_isSizeChanging = true;
                StartCoroutine(startSizeChange());
            }
        }
        else
        {
            if (size != m_newSize)
            {
                m_newSize = size;
                m_sizeChangeTime = time;
                m_sizeChangeTimeCounter = 0;
                m_sizeDiffer = m_newSize - m_size;
            }
        }
	}
	
	/// <summary>
	/// Skipped while dazed, frozen or dead. A new interrupt stops the running one and starts a
	/// fresh 0.1 s window.
	/// </summary>
	public void interrupt()
	{
        if (m_isDazed || m_isFrozen || m_isDead){
            return;
        }
        
        if (m_interruptIENumertator == null)
        {
            m_interruptIENumertator = startInterrupt(0.1f);
            StartCoroutine(m_interruptIENumertator);
        }else{
            StopCoroutine(m_interruptIENumertator);
            m_interruptIENumertator = startInterrupt(0.1f);
            StartCoroutine(m_interruptIENumertator);
        }
	}
	
	/// <summary>
	/// Ignored on dead units. Refreezing resets the counter and keeps the longer duration. For
	/// example, 2 s into a 3 s freeze, freezen(1) leaves m_frozenTime at 3 and restarts the count,
	/// so 3 s more.
	/// </summary>
	public void freezen(float time)
	{
		if (m_isDead) {
			return;
		}
		if(m_isFrozen){
			m_frozenTimeCounter = 0;
			if(m_frozenTime <= time){
				m_frozenTime = time;
			}
		}else{
			m_frozenTime = time;
			StartCoroutine(startFreezen());
		}
	}

	/// <summary>
	/// Flying units get no gravity and no movement collider.
	/// </summary>
	public void setUnitFly(bool fly)
	{
		m_flyUnit = fly;
		if (m_flyUnit) {
			m_rigid.gravityScale = 0.0f;
			m_movementCollider.gameObject.SetActive (false);
		} else {
			m_rigid.gravityScale = 1.0f;
			m_movementCollider.gameObject.SetActive (true);
		}
	}
	
	public void setFacingRight(bool right)
	{
		if (right != m_facingRight) {
			flip();
		}
	}
	
	/// <summary>
	/// GemConnection maps to skill list index 0 and Ultimate to index 1. Other trigger types, or a
	/// list that is too short, leave skillEntity null, and callers check for that before casting.
	/// </summary>
	public OSkillInput GetSkillInput(OSkillTriggerType triggerType, int triggerGems = 1, bool isFeverCast = false, int chain = 1, int combo = 0)
	{
		OSkillInput skillInput = new OSkillInput ()
		{
			triggerType = triggerType,
			triggerGems = triggerGems,
			skillEntity = null,
			isCastingRight = m_facingRight,
			isFeverCast = isFeverCast,
            chain = chain,
            combo = combo
		};
		
		if (triggerType == OSkillTriggerType.GemConnection) {
			if(m_unit.Data.m_skillList.Count > 0){
				skillInput.skillEntity = m_unit.Data.m_skillList[0];
			}
		} else if (triggerType == OSkillTriggerType.Ultimate) {
			if(m_unit.Data.m_skillList.Count > 1){
				skillInput.skillEntity = m_unit.Data.m_skillList[1];
			}
		}
		
		return skillInput;
	}
    
    /// <summary>
    /// In networked modes the owner broadcasts a buffered RPC with the enum sent as a byte. Each
    /// client builds the input itself from its own copy of the unit, including the facing.
    /// </summary>
    public void PublicCastSkillByType(OSkillTriggerType triggerType, int triggerGems = 1, bool isFeverCast = false, int chain = 1, int combo = 0)
    {
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("PunPublicCastSkillByType", PhotonTargets.AllBufferedViaServer, new object[] { (byte)triggerType, triggerGems, isFeverCast, chain, combo });
            }
		}else{
            OSkillInput skillInput = GetSkillInput(triggerType, triggerGems, isFeverCast, chain, combo);
			if (skillInput.skillEntity != null)
			{
				PublicCastSkill(skillInput);
			}
		}
	}
    
    /// <summary>
    /// Casts the byte back to the trigger type and casts only when a skill entity was found.
    /// </summary>
    [PunRPC]
    public void PunPublicCastSkillByType(byte triggerType, int triggerGems = 1, bool isFeverCast = false, int chain = 1, int combo = 0)
    {
        OSkillInput skillInput = GetSkillInput((OSkillTriggerType)triggerType, triggerGems, isFeverCast, chain, combo);
        if (skillInput.skillEntity != null)
        {
            PublicCastSkill(skillInput);
        }
    }
	
	// 0 == GemConnection
	// 1 == Ultimate
	public void PublicCastSkill(int index, float level = 1)
	{
        // level is floored into triggerGems, so 2.7 becomes 2. Indices other than 0 and 1 find no
        // skill, and nothing is cast.
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("PunPublicCastSkill", PhotonTargets.AllBufferedViaServer, new object[] { index, level });
            }
		}else{
			if (m_unit != null) {
				OSkillInput  skillInput = new OSkillInput ()
				{
					triggerType = OSkillTriggerType.GemConnection,
					triggerGems = Mathf.FloorToInt(level),
					skillEntity = null,
					isCastingRight = m_facingRight,
				};
				
				if (index == 0) {
					skillInput.triggerType = OSkillTriggerType.GemConnection;
					if(m_unit.Data.m_skillList.Count > 0){
						skillInput.skillEntity = m_unit.Data.m_skillList[0];
					}
				} else if (index == 1) {
					skillInput.triggerType = OSkillTriggerType.Ultimate;
					if(m_unit.Data.m_skillList.Count > 1){
						skillInput.skillEntity = m_unit.Data.m_skillList[1];
					}
				}
				
				if (skillInput.skillEntity != null)
				{
					PublicCastSkill(skillInput);
				}
			}
		}
	}
    
    /// <summary>
    /// Runs the same input building on every client for the networked form.
    /// </summary>
    [PunRPC]
    public void PunPublicCastSkill(int index, float level = 1)
    {
        if (m_unit != null) {
            OSkillInput  skillInput = new OSkillInput ()
            {
                triggerType = OSkillTriggerType.GemConnection,
                triggerGems = Mathf.FloorToInt(level),
                skillEntity = null,
                isCastingRight = m_facingRight,
            };
            
            if (index == 0) {
                skillInput.triggerType = OSkillTriggerType.GemConnection;
                if(m_unit.Data.m_skillList.Count > 0){
                    skillInput.skillEntity = m_unit.Data.m_skillList[0];
                }
            } else if (index == 1) {
				skillInput.triggerType = OSkillTriggerType.Ultimate;
                if(m_unit.Data.m_skillList.Count > 1){
                    skillInput.skillEntity = m_unit.Data.m_skillList[1];
                }
            }
            
            if (skillInput.skillEntity != null)
            {
                PublicCastSkill(skillInput);
            }
        }
    }
    
	/// <summary>
	/// Energy is settled when the skill is queued, not when it plays: Ultimate removes the ultimate
	/// energy, and a gem connection adds triggerGems. The queue is then tried at once; a busy unit
	/// leaves the input queued for Update.
	/// </summary>
	public void PublicCastSkill(OSkillInput skillInput)
	{
		if (skillInput.triggerType == OSkillTriggerType.Ultimate) {
			Unit.removeUltimateEnergy();
		} else if (skillInput.triggerType == OSkillTriggerType.GemConnection) {
			Unit.increaseEnergy(skillInput.triggerGems);
		}

        castingSkillQueue.Enqueue(skillInput);
		realCastingOSkill ();
	}

	/// <summary>
	/// Takes at most one input per call. SkillIndex 0.5 selects the Ultimate animation and 0 the
	/// gem connection one; other trigger types leave SkillIndex unchanged.
	/// </summary>
	private void realCastingOSkill(){
		
		if (castingSkillQueue.Count > 0 && isUnitAbleToCastSkill && m_unit != null) {
			
			OSkillInput skillInput = castingSkillQueue.Dequeue ();
			
			if (m_unit != null) {
				if (skillInput.triggerType == OSkillTriggerType.Ultimate) {
					m_animator.SetFloat ("SkillIndex", 0.5f);
				} else if (skillInput.triggerType == OSkillTriggerType.GemConnection) {
					m_animator.SetFloat ("SkillIndex", 0.0f);
				}
				m_skillTriggerLevel = skillInput.triggerGems;
				castingSkill (skillInput);
			}
		}
	}
	
	/// <summary>
	/// Virtual so subclasses can change how the unit is removed; OnDestroy does the cleanup.
	/// </summary>
	public virtual void selfDestroy()
	{
		GameObject.Destroy (gameObject);
	}
	
	/// <summary>
	/// After dead, m_hpBar and m_buffText are already null, so this only clears buffs and removes
	/// what is left. The shared big bar is hidden, not destroyed.
	/// </summary>
	private void OnDestroy()
    {
        if (Unit != null)
        {
            Unit.clearAllBuffs(this);
        }
		if (m_hpBar != null){
            if (m_unit.Data.m_showBigHPBar)
            {
                IngameUIController.Instance.HideBigHPBar();
            }else{
                Destroy(m_hpBar.gameObject);
            }
			m_hpBar = null;
		}
		if (m_buffText != null) {
			Destroy(m_buffText.gameObject);
		}
		if (m_damageText != null) {
			Destroy(m_damageText.gameObject);
		}
	}

	/// <summary>
	/// Sets x to exactly ±m_size, so any other x scale is lost.
	/// </summary>
	public virtual void flip()
	{
		m_facingRight = !m_facingRight;
		Vector3 theScale = transform.localScale;
		if (m_facingRight) {
			theScale.x = 1 * m_size;
		} else {
			theScale.x = -1 * m_size;
		}
		transform.localScale = theScale;
	}
    
	/// <summary>
	/// Handles several elapsed intervals in one frame and keeps the remainder. For example, timer
	/// 0.9 plus a 1.5 s frame gives 2.4: count 2, 0.4 kept, and two intervals of regeneration.
	/// </summary>
	public void passiveUpdate(float deltaTime)
	{
		m_passiveTimer += deltaTime;

        if (m_passiveTimer > PASSIVE_UPDATE_TIME)
        {
			int count = Mathf.FloorToInt(m_passiveTimer / PASSIVE_UPDATE_TIME);
			m_passiveTimer -= count * PASSIVE_UPDATE_TIME;

			recheckLife ();
			regenLifeByPassive (count);
        }
	}

	/// <summary>
	/// When the Life attribute no longer matches MaxHP, the HP rate read before the change is
	/// written back after it, so the unit keeps its share of HP.
	/// </summary>
	public void recheckLife(){
		
		long curMaxhp = Unit.MaxHP;
		long newMaxhp = (long)Unit.getCurrentAttrValue (AttributeType.Life);

		if (curMaxhp != newMaxhp) {
			
			float hpRate = Unit.HP_Rate;
			Unit.MaxHP = newMaxhp;
			Unit.HP_Rate = hpRate;
		}
	}

	/// <summary>
	/// In networked modes only the owner regenerates, and the heal spreads through heal's RPCs. The
	/// amount is LifeRegen percent of MaxHP per interval; for example, 2 × 1 × 5000 × 0.01 = 100,
	/// truncated to a long.
	/// </summary>
	public void regenLifeByPassive(int count)
	{
		if ((BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP) && !GetComponent<PhotonView>().isMine)
        {
            return;
		}
        
        float hpRegen = Unit.getCurrentAttrValue(Dorvimex.Game.Utilities.AttributeType.LifeRegen);
        if (hpRegen > 0)
        {
            long healing = (long)(hpRegen * count * Unit.MaxHP * 0.01f);
            heal(this, healing);
		}
	}

	/// <summary>
	/// Only the owning client resolves hits in networked modes, and dead units return false. With
	/// an on-hit passive set, damage, force, buffs and cleansing apply even after a miss or block,
	/// but the return value still comes from checkHit.
	/// </summary>
	public virtual bool recieveHit(OFullAttackData attackData)
    {
        if ((BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP) && !GetComponent<PhotonView>().isMine)
        {
            return false;
		}
        
        if (m_isDead) {
            return false;
		}
        
        bool isHit = checkHit(attackData);

        if (isHit || onHitPassive != null)
        {
			if (BattleContorller.Instance.forceNewCreateEnemyMoveToNone) {
				return false;
			}
            applyHit(attackData);
            applyForce(attackData);
            applyBuffAndDebuff(attackData);
            cleanBuffAndDebuff(attackData);
        }

		return isHit;
	}

    /// <summary>
    /// Equal stats give the middle rate. Below agi, an arctangent curve is used; for example, dex 0
    /// gives atan(-2.5)/2.4 + 0.5 ≈ 0.004, close to the minimum. Between 1× and 2×, the rate rises
    /// by the squared excess; at 2× and above, a cubic falls toward the maximum. Both forms give
    /// middle + half the upper gap at exactly 2×.
    /// </summary>
    private float GetHitChance(float attackerDex, float myAgi)
    {
        float minHitRate = IngameDefaultValue.MinHitRate;
        float maxHitRate = IngameDefaultValue.MaxHitRate;
        float middleHitRate = IngameDefaultValue.MiddleHitRate;

		if (attackerDex == myAgi){
			return middleHitRate;
		}
		
		if (attackerDex < myAgi){
			return ((Mathf.Atan((attackerDex - myAgi * 0.5f) / (myAgi * 0.2f))) / 2.4f + 0.5f) * (middleHitRate - minHitRate) + minHitRate;
		}else if(attackerDex < myAgi * 2){
			return middleHitRate + ((attackerDex / myAgi - 1) * (attackerDex / myAgi - 1)) * (maxHitRate - middleHitRate) * 0.5f;
		}else{
			return maxHitRate - (maxHitRate - middleHitRate) * (myAgi / attackerDex) * (myAgi / attackerDex) * (myAgi / attackerDex) * 4;
		}
	}
	/// <summary>
	/// (res − dex)/(res + dex) of the maximum block rate, floored at the minimum; for example, res
	/// 300 and dex 100 give half the maximum. Res at or below dex gives the minimum.
	/// </summary>
	private float GetBlockChance(float attackerDex, float myRes)
    {
		return Mathf.Max(IngameDefaultValue.MinBlockedRate, ((myRes - attackerDex) / (myRes + attackerDex)) * IngameDefaultValue.MaxBlockedRate);
	}
    /// <summary>
    /// Mirror of the block chance: dex 300 against res 100 gives half the maximum penetrate rate.
    /// </summary>
    private float GetPenetrateChance(float attackerDex, float myRes)
    {
		return Mathf.Max(IngameDefaultValue.MinPenetrateRate, -((myRes - attackerDex) / (myRes + attackerDex)) * IngameDefaultValue.MaxPenetrateRate);
	}
	/// <summary>
	/// Same three-part curve as GetHitChance, comparing the attacker's Agi with the target's Res.
	/// </summary>
	private float GetCriticalChance(float attackerAgi, float myRes)
    {
        float minCriticalRate = IngameDefaultValue.MinCriticalRate;
        float maxCriticalRate = IngameDefaultValue.MaxCriticalRate;
        float middleCriticalRate = IngameDefaultValue.MiddleCriticalRate;

		if (attackerAgi == myRes){
			return middleCriticalRate;
		}
		
		if (attackerAgi < myRes){
			return ((Mathf.Atan((attackerAgi - myRes * 0.5f) / (myRes * 0.2f))) / 2.4f + 0.5f) * (middleCriticalRate - minCriticalRate) + minCriticalRate;
		}else if(attackerAgi < myRes * 2){
			return middleCriticalRate + ((attackerAgi / myRes - 1) * (attackerAgi / myRes - 1)) * (maxCriticalRate - middleCriticalRate) * 0.5f;
		}else{
			return maxCriticalRate - (maxCriticalRate - middleCriticalRate) * (myRes / attackerAgi) * (myRes / attackerAgi) * (myRes / attackerAgi) * 4;
		}
	}
	/// <summary>
	/// Atk × (1 − reduce% + additive%), with the reduction dropped on penetration and the result
	/// floored at the minimum. For example, atk 100 and def 50 with maxima of 60 and 30 give reduce
	/// 30 and additive 20, so 90, or 120 when penetrating.
	/// </summary>
	private float GetBaseDamage(float attackerAtk, float myDef, bool isPenetrate)
    {
        return Mathf.Max(IngameDefaultValue.MinBaseDagamge, attackerAtk * (1f - (isPenetrate ? 0f : GetBaseDamageReduce(attackerAtk,myDef)) * 0.01f + GetBaseDamageAdditive(attackerAtk, myDef) * 0.01f));
	}

	/// <summary>
	/// Grows toward the full additive maximum as atk outweighs def.
	/// </summary>
	private float GetBaseDamageAdditive(float attackerAtk, float myDef)
    {
		return (attackerAtk / (myDef + attackerAtk)) * IngameDefaultValue.MaxDamageAdditive;
	}
	/// <summary>
	/// Defence counts double here, so def equal to atk gives two thirds of the maximum reduction.
	/// </summary>
	private float GetBaseDamageReduce(float attackerAtk, float myDef)
    {
		return (myDef * 2 / (myDef * 2 + attackerAtk)) * IngameDefaultValue.MaxDamageReduce;
	}
    
    /// <summary>
    /// Forced hit types and heals skip the rolls. Otherwise a dodge roll, then a block roll, can
    /// end the hit with Miss or Guard text, which is sent to every client in networked modes.
    /// </summary>
    private bool checkHit(OFullAttackData fullData)
    {
        OSkillDamageData damageData = fullData.skillAttack.damage;
        
        if (damageData.hitType == HitType.MustNotHit)
        {
			return false;
		}
        if (damageData.hitType == HitType.MustHit)
        {
			return true;
		}
		
		if (damageData.damageType == DamageType.Heal || damageData.damageType == DamageType.HealOverTime)
        {
			return true;
		}
        
        float attackerDex = fullData.caster.Unit.getCurrentAttrValue(AttributeType.Dex);
        float myAgi = Unit.getCurrentAttrValue(AttributeType.Agi);
		
		// The value is the chance to be hit, in percent, after the caster's HitChance and the
		// target's DodgeChance; a roll above it misses. For example, at 85 a roll of 90 misses and
		// a roll of 40 goes on to the block check.
		float missProbability = GetHitChance(attackerDex, myAgi);
		missProbability += fullData.caster.Unit.getCurrentAttrValue (AttributeType.HitChance);
		missProbability -= Unit.getCurrentAttrValue (AttributeType.DodgeChance);
		missProbability = Mathf.Clamp (missProbability, IngameDefaultValue.MinHitRate, IngameDefaultValue.MaxHitRate);

		//miss and check avoid
		if(missProbability < 100){
            // Targets that cannot dodge skip the roll.
            if (Unit.isAbleToDodge)
            {
                float randomValue = UnityEngine.Random.Range(0f, 100f);
                if (randomValue > missProbability)
                {
                    if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
                    {
						PhotonView view = GetComponent<PhotonView>();
						view.RPC ("ApplyDamageText", PhotonTargets.AllViaServer, 
                                  new object[] { (int)DamageTextController.TextType.Miss, "Miss", 2.0f});
					}else{
						m_damageText.addOneString (DamageTextController.TextType.Miss, "Miss", 2.0f);
					}
                    return false;
                }
            }
		}
        
        // The block chance compares the target's Res with the attacker's Dex, adds BlockChance and
        // is clamped; a roll below it blocks, and targets that cannot parry skip it.
        float blockProbability = Unit.getCurrentAttrValue(AttributeType.Res);
        blockProbability = GetBlockChance(attackerDex, blockProbability);
		blockProbability += Unit.getCurrentAttrValue (AttributeType.BlockChance);
		blockProbability = Mathf.Clamp (blockProbability, IngameDefaultValue.MinBlockedRate, IngameDefaultValue.MaxBlockedRate);
		
        //block and check parry
        if (blockProbability > 0)
        {
            if (Unit.isAbleToParry)
            {
                float randomValue = UnityEngine.Random.Range(0f, 100f);
                if (randomValue < blockProbability)
                {
                    if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
                    {
						PhotonView view = GetComponent<PhotonView>();
						view.RPC ("ApplyDamageText", PhotonTargets.AllViaServer, 
                                  new object[] { (int)DamageTextController.TextType.Guard, "Guard", 2.0f});
					}else{
						m_damageText.addOneString (DamageTextController.TextType.Guard, "Guard", 2.0f);
					}
                    return false;
                }
            }
        }
		return true;
	}
    
	/// <summary>
	/// Rolls critical and penetration, lets the on-hit passive rewrite fullData, then branches on
	/// damage type. damageData was read before the passive ran, so the branches keep using that
	/// record while caster and skillInput come from the returned data.
	/// </summary>
	private void applyHit(OFullAttackData fullData)
    {
        OSkillDamageData damageData = fullData.skillAttack.damage;
        
        //critical
        bool isCritical = false;
        if (damageData.isAbleToCritical)
        {
            
            float attackerAgi = fullData.caster.Unit.getCurrentAttrValue(AttributeType.Agi);
            float myRes = Unit.getCurrentAttrValue(AttributeType.Res);
            
            float criticalProbability = GetCriticalChance(attackerAgi, myRes);
            criticalProbability += fullData.caster.Unit.getCurrentAttrValue (AttributeType.CriticalChance);
            criticalProbability = Mathf.Clamp (criticalProbability, IngameDefaultValue.MinCriticalRate, IngameDefaultValue.MaxCriticalRate);
            
            // A chance of 100 or more always crits, and a chance of 0 or less never does.
            if (criticalProbability >= 100)
            {
                isCritical = true;
            }else if (criticalProbability > 0)
            {
                float randomValue = UnityEngine.Random.Range(0f, 100f);
                if (randomValue < criticalProbability)
                {
                    isCritical = true;
                }
            }
        }
        
        //penerate
        bool isPenetrate = false;
        if (damageData.isAbleToPenetrate)
        {
            // Penetration compares the caster's Dex with the target's Res.
            float attackerAgi = fullData.caster.Unit.getCurrentAttrValue(AttributeType.Dex);
            float myDef = Unit.getCurrentAttrValue(AttributeType.Res);
            
            float penetrateProbability = GetPenetrateChance(attackerAgi, myDef);
            penetrateProbability += fullData.caster.Unit.getCurrentAttrValue (AttributeType.PenetrateChance);
            penetrateProbability = Mathf.Clamp (penetrateProbability, IngameDefaultValue.MinPenetrateRate, IngameDefaultValue.MaxPenetrateRate);

            if (penetrateProbability >= 100)
            {
                isPenetrate = true;
            } else if (penetrateProbability > 0)
            {
                float randomValue = UnityEngine.Random.Range(0f, 100f);
                if (randomValue < penetrateProbability)
                {
                    isPenetrate = true;
                }
            }
        }

        if (onHitPassive != null)
        {
            fullData = onHitPassive.apply (fullData, this);
        }

        // Magic and physical both read Atk; any other source type adds only skillAttackValue.
        float stat = 0;
        if (damageData.fromDamageType == DamageType.MagicDamage)
        {
            stat = fullData.caster.Unit.getCurrentAttrValue(AttributeType.Atk);
        }else if (damageData.fromDamageType == DamageType.PhysicalDamage)
        {
            stat = fullData.caster.Unit.getCurrentAttrValue(AttributeType.Atk);
        }
        
        float skillPoint = stat + damageData.skillAttackValue;
        
        //apply gem ratio
        float skillDifficultyRatio = 1f;
        if (fullData.skillInput.triggerType == OSkillTriggerType.GemConnection) {
            skillDifficultyRatio = fullData.caster.Unit.getCurrentAttrValue (AttributeType.Skill01Ratio);
        }else if (fullData.skillInput.triggerType == OSkillTriggerType.Ultimate) {
            skillDifficultyRatio = fullData.caster.Unit.getCurrentAttrValue (AttributeType.Skill02Ratio);
        }
        
        // A percentage: 100 means no change for trigger types other than gem connection and
        // Ultimate.
        float gemRatio = 100;
        if (fullData.skillInput.triggerType == OSkillTriggerType.GemConnection || fullData.skillInput.triggerType == OSkillTriggerType.Ultimate)
        {
            gemRatio = IngameRatio.getGemRatio (fullData.skillInput.triggerGems, fullData.skillInput.isFeverCast, fullData.skillInput.combo, fullData.caster.Unit.getCurrentAttrValue (AttributeType.GemCountRatio));
        }

        //apply chain ratio
        float chainRatio = 1;
		
		// The chain ratio is a direct multiplier that also depends on whether the mode is RealPVP.
		chainRatio = IngameRatio.GetChainAtkRatio(fullData.skillInput.chain,BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP,fullData.caster.Unit.getCurrentAttrValue(AttributeType.ChainRatio));

        // apply team up cube ratio if team up is activated
        float teamUpCubeDamageRatio = 1;
        // Non-normal attacks from units in CharaList get the team-up multiplier for their slot
        // index.
        if (fullData.skillInput.triggerType != OSkillTriggerType.NormalAttack && BattleContorller.Instance.CharaList.Contains(fullData.caster))
        {
            int index = BattleContorller.Instance.CharaList.IndexOf(fullData.caster);
            if (LittleCubeManager.Instance != null)
            {
                teamUpCubeDamageRatio = LittleCubeManager.Instance.GetDamageUpRatioByIndex(index);
            }
        }

		// Percent steps multiply by value × 0.01. For example, base 90 × final ratio 150 gives
		// 135; attack ratio 100, no crit, and gem ratio 120 give 162. Chain, cube and difficulty
		// at 1, floating ratio 100 and a last-damage value of 100 leave 162.
		if (damageData.damageType == DamageType.MagicDamage ||
			damageData.damageType == DamageType.PhysicalDamage ||
			damageData.damageType == DamageType.MagicOverTime ||
		    damageData.damageType == DamageType.PhysicalOverTime)
        {
            float defence = Unit.getCurrentAttrValue(AttributeType.Def);
            
            float finalDamage = GetBaseDamage(skillPoint, defence, isPenetrate) * damageData.skillFinalRatio * 0.01f;
            
            // ran runs from 0 to 100 inclusive, so a chance of 30 triggers on 30 of 101 values.
            System.Random random = new System.Random();
            int ran = random.Next(0, 101);

            if (ran < damageData.additionalDamageChance)
            {
                finalDamage *= (100f + damageData.additionalDamagePercentage) * 0.01f;
            }

            finalDamage = finalDamage * damageData.skillAttackRatio * 0.01f;
            
            // A critical multiplies by 100 + the base critical value + the caster's
            // CriticalMultiply, in percent.
            finalDamage = finalDamage * (isCritical ? (100f + IngameDefaultValue.CriticalMultiplyBaseValue + fullData.caster.Unit.getCurrentAttrValue (AttributeType.CriticalMultiply)) : 100) * 0.01f;

            finalDamage = finalDamage * gemRatio * 0.01f;

            finalDamage *= chainRatio;

            finalDamage *= teamUpCubeDamageRatio;

            //apply skillratio
            finalDamage *= skillDifficultyRatio;
            
            finalDamage = finalDamage * IngameRatio.getFloatingRatio() * 0.01f;

            // 100 + the target's LastDamageDecrease − the caster's LastDamageIncrease, floored at
            // 0. For example, 10 and 30 give 80, so ×0.8.
            float lastDamageDecrease = 100f + Unit.getCurrentAttrValue (AttributeType.LastDamageDecrease) - fullData.caster.Unit.getCurrentAttrValue (AttributeType.LastDamageIncrease);
            finalDamage *= (lastDamageDecrease > 0) ? lastDamageDecrease : 0f;
            finalDamage *= 0.01f;

            finalDamage = ApplyTypeEffect(fullData.caster, finalDamage);

            // Summed from both units' element attributes and floored at 0; GetElementRatio uses it
            // to scale how far the element ratio moves from 1.
            float elementAdjustRatio = Mathf.Max(0f, 1f + fullData.caster.Unit.getCurrentAttrValue (AttributeType.ElementEffectUp) - fullData.caster.Unit.getCurrentAttrValue (AttributeType.ElementEffectDown) + Unit.getCurrentAttrValue (AttributeType.ElementEffectUp) - Unit.getCurrentAttrValue (AttributeType.ElementEffectDown));

            finalDamage = ApplyElementEffect(fullData.caster, finalDamage, elementAdjustRatio);
			
			// PVP modes cut the damage by the target's PVPDefence percent.
			if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP)
			{
				finalDamage = finalDamage * (100f - Unit.getCurrentAttrValue(AttributeType.PVPDefence)) * 0.01f;
			}

            //damage
            float elementRatioForVisual = GetElementRatio(fullData.caster.Unit.Data.elementType, Unit.Data.elementType, BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP, elementAdjustRatio);
            // Text size follows the element matchup: 2 for an advantage, 0.6 for a disadvantage,
            // 1.2 for neutral.
            float sizeRatioForVisual = 1.2f; // default size
            if (elementRatioForVisual > 1f)
            {
                sizeRatioForVisual = 2f; // big
            } else if (elementRatioForVisual < 1f)
            {
                sizeRatioForVisual = 0.6f; // small
            }

            // Raised to at least 1, then truncated to a long.
            long value = (long)Mathf.Clamp (finalDamage, 1f, float.MaxValue);
            hitted (fullData.caster, (isCritical ? DamageTextController.TextType.Critical : DamageTextController.TextType.Hit), value, isCritical, true, true, sizeRatioForVisual);
            
            lifeLeech(fullData, value);

            // Only player-camp casters update the battle's best single hit and total damage.
            if (fullData.caster.BattleUnitCamp == UnitCamp.PLAYER)
            {
                BattleContorller.Instance.MaxSingleDamage = (value <= BattleContorller.Instance.MaxSingleDamage) ? BattleContorller.Instance.MaxSingleDamage : value;
                BattleContorller.Instance.TotalDamage += value;
            }

		}else if (damageData.damageType == DamageType.TrueDamage)
        {
            // True damage ignores defence. It adds percent adjustments from the target and the
            // skill, then flat adjustments after all the ratios, and the result is rounded to an
            // int.
            float defence = 0.0f;
            float finalDamage = (skillPoint - defence) * damageData.skillFinalRatio * 0.01f;
            
            //situation and element
            finalDamage = finalDamage * damageData.skillAttackRatio * 0.01f;
            finalDamage = finalDamage * (isCritical ? (100f + IngameDefaultValue.CriticalMultiplyBaseValue + fullData.caster.Unit.getCurrentAttrValue (AttributeType.CriticalMultiply)) : 100) * 0.01f;
            
            // (100 + the target's atk adjust + the skill adjust + the target's def adjust)
            // percent.
            finalDamage = finalDamage * (100f + Unit.getAdjustAtkRatio (DamageType.TrueDamage) + damageData.skillAdjustRatio +  Unit.getAdjustDefRatio (DamageType.TrueDamage)) * 0.01f;

            //gem
            finalDamage = finalDamage * gemRatio * 0.01f;

            finalDamage *= chainRatio;

            finalDamage *= teamUpCubeDamageRatio;

            //apply skillratio
            finalDamage *= skillDifficultyRatio;
            
            finalDamage = finalDamage * IngameRatio.getFloatingRatio() * 0.01f;
            
            //adjust
            finalDamage += Unit.getAdjustAtkValue (DamageType.TrueDamage) + damageData.skillAdjustValue + Unit.getAdjustDefValue (DamageType.TrueDamage);

            finalDamage = ApplyTypeEffect(fullData.caster, finalDamage);
            
            float elementAdjustRatio = Mathf.Max(0f, 1f + fullData.caster.Unit.getCurrentAttrValue (AttributeType.ElementEffectUp) - fullData.caster.Unit.getCurrentAttrValue (AttributeType.ElementEffectDown) + Unit.getCurrentAttrValue (AttributeType.ElementEffectUp) - Unit.getCurrentAttrValue (AttributeType.ElementEffectDown));
			finalDamage = ApplyElementEffect(fullData.caster, finalDamage, elementAdjustRatio);
            
            //damage
            float elementRatioForVisual = GetElementRatio(fullData.caster.Unit.Data.elementType, Unit.Data.elementType, BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP, elementAdjustRatio);
            float sizeRatioForVisual = 1.2f; // default size
            if (elementRatioForVisual > 1f)
            {
                sizeRatioForVisual = 2f; // big
            } else if (elementRatioForVisual < 1f)
            {
                sizeRatioForVisual = 0.6f; // small
            }

            int value = Mathf.RoundToInt( Mathf.Clamp(finalDamage,1f,float.MaxValue));
            hitted (fullData.caster, (isCritical ? DamageTextController.TextType.CriticalTrue : DamageTextController.TextType.HitTrue), value, isCritical, true, true, sizeRatioForVisual);
            
            lifeLeech(fullData, value);

            if (fullData.caster.BattleUnitCamp == UnitCamp.PLAYER)
            {
                BattleContorller.Instance.MaxSingleDamage = (value <= BattleContorller.Instance.MaxSingleDamage) ? BattleContorller.Instance.MaxSingleDamage : value;
                BattleContorller.Instance.TotalDamage += value;
            }

		}else if (damageData.damageType == DamageType.Heal)
		{
			// Heals add the caster's HealBonus percent and the adjustments, like true damage,
			// without type or element effects, and then call heal instead of hitted.
			float defence = 0.0f;
			float finalDamage = (skillPoint - defence) * damageData.skillFinalRatio * 0.01f;
			
			//situation and element
			finalDamage = finalDamage * damageData.skillAttackRatio * 0.01f;
			finalDamage = finalDamage * (100f + fullData.caster.Unit.getCurrentAttrValue(AttributeType.HealBonus)) * 0.01f;
			finalDamage = finalDamage * (isCritical ? (100f + IngameDefaultValue.CriticalMultiplyBaseValue + fullData.caster.Unit.getCurrentAttrValue (AttributeType.CriticalMultiply)) : 100) * 0.01f;
			
			finalDamage = finalDamage * (100f + Unit.getAdjustAtkRatio (DamageType.Heal) + damageData.skillAdjustRatio +  Unit.getAdjustDefRatio (DamageType.Heal)) * 0.01f;
			
			//gem
			if(fullData.isFeverCast)
			{
				// Fever heals cap the gem ratio at the fever heal maximum.
				gemRatio = Mathf.Min(gemRatio, GameDefinitions.Instance.INGAME_HEAL_MAXIMUM_RATIO_IN_FEVER);
			}
			
			finalDamage = finalDamage * gemRatio * 0.01f;

            finalDamage *= chainRatio;

            finalDamage *= teamUpCubeDamageRatio;

			//apply skillratio
            finalDamage *= skillDifficultyRatio;
			
			finalDamage = finalDamage * IngameRatio.getFloatingRatio() * 0.01f;
			
			//adjust
			finalDamage += Unit.getAdjustAtkValue (DamageType.Heal) + damageData.skillAdjustValue + Unit.getAdjustDefValue (DamageType.Heal);

			int value = Mathf.RoundToInt( Mathf.Clamp(finalDamage,1f,float.MaxValue));
			heal (fullData.caster, value, isCritical);

		}else if (damageData.damageType == DamageType.HealOverTime)
        {
            // Heal over time uses HealBonus and crit but no adjustments and no fever cap.
            float defence = 0.0f;
            float finalDamage = (skillPoint - defence) * damageData.skillFinalRatio * 0.01f;
            
            //situation and element
            finalDamage = finalDamage * damageData.skillAttackRatio * 0.01f;
            finalDamage = finalDamage * (100f + fullData.caster.Unit.getCurrentAttrValue (AttributeType.HealBonus)) * 0.01f;
            finalDamage = finalDamage * (isCritical ? (100f + IngameDefaultValue.CriticalMultiplyBaseValue + fullData.caster.Unit.getCurrentAttrValue (AttributeType.CriticalMultiply)) : 100) * 0.01f;
            
            //gem
            finalDamage = finalDamage * gemRatio * 0.01f;

            finalDamage *= chainRatio;

            finalDamage *= teamUpCubeDamageRatio;

            //apply skillratio
            finalDamage *= skillDifficultyRatio;
            
            finalDamage = finalDamage * IngameRatio.getFloatingRatio() * 0.01f;

            int value = Mathf.RoundToInt( Mathf.Clamp(finalDamage,1f,float.MaxValue));
            heal (fullData.caster, value, isCritical);
        }else if (damageData.damageType == DamageType.RatioOfCurrentLife)
        {
            // The larger of |ratio|% of current HP and |skillAttackValue|, rounded up and at least
            // 1. A positive ratio heals, a negative one deals true damage, and 0 does nothing. For
            // example, HP 800, ratio -10 and value 50 give max(80, 50) = 80 damage.
            float ratioFloat = Unit.HP * Mathf.Abs(damageData.skillFinalRatio) * 0.01f;
            float staticFloat = Mathf.Abs(damageData.skillAttackValue);
            float biggerFloat = Mathf.Max(ratioFloat, staticFloat);
            int biggerInt = Mathf.CeilToInt(Mathf.Clamp (biggerFloat, 1f, float.MaxValue));
            if (damageData.skillFinalRatio > 0)
            {
                heal(fullData.caster, biggerInt, isCritical);
            }
            else if (damageData.skillFinalRatio < 0)
            {
                hitted (fullData.caster, (isCritical ? DamageTextController.TextType.CriticalTrue : DamageTextController.TextType.HitTrue), biggerInt, isCritical, true, true, 1.2f);
            }
        }else if (damageData.damageType == DamageType.RatioOfMaxLife)
        {
            // Same rule with MaxHP; the damaging case also leeches life.
            float ratioFloat = Unit.MaxHP * Mathf.Abs(damageData.skillFinalRatio) * 0.01f;
            float staticFloat = Mathf.Abs(damageData.skillAttackValue);
            float biggerFloat = Mathf.Max(ratioFloat, staticFloat);
            int biggerInt = Mathf.CeilToInt(Mathf.Clamp (biggerFloat, 1f, float.MaxValue));
            if (damageData.skillFinalRatio > 0)
            {
                heal(fullData.caster, biggerInt, isCritical);
            }
            else if (damageData.skillFinalRatio < 0)
            {
                hitted (fullData.caster, (isCritical ? DamageTextController.TextType.CriticalTrue : DamageTextController.TextType.HitTrue), biggerInt, isCritical, true, true, 1.2f);
                lifeLeech(fullData, biggerInt);
            }
            if (fullData.caster.BattleUnitCamp == UnitCamp.PLAYER)
            {
                BattleContorller.Instance.MaxSingleDamage = (biggerInt <= BattleContorller.Instance.MaxSingleDamage) ? BattleContorller.Instance.MaxSingleDamage : biggerInt;
                BattleContorller.Instance.TotalDamage += biggerInt;
            }
        }
	}

    /// <summary>
    /// Leech percent = the skill's leech + the caster's LifeLeech, less 5% for each level the
    /// target is above the attacker. For example, 20% with levels 12 and 10 gives 18%, so 500
    /// damage heals 90. A gap of 20 levels or more gives nothing.
    /// </summary>
    private void lifeLeech(OFullAttackData attackData, long finalValue)
    {
        if (attackData.skillAttack.damage.isAbleToLeech)
        {
			float leechLifePercent = 0.01f * (attackData.skillAttack.damage.skillLeechLife + attackData.caster.Unit.getCurrentAttrValue(AttributeType.LifeLeech));
            leechLifePercent *= 1f - 0.05f * (Unit.Data.unitLevel - attackData.attackerLevel);
            long lifeLeech = (long)(finalValue * leechLifePercent);

            if (lifeLeech > 0)
            {
                switch (attackData.skillAttack.damage.leechTarget)
                {
	                case LeechTarget.Caster:
	                    attackData.caster.heal(attackData.caster, lifeLeech);
	                    break;
	                    
	                case LeechTarget.AllAllies:
                        if (BattleContorller.Instance != null)
                        {
	                        if (attackData.caster.BattleUnitCamp == UnitCamp.PLAYER)
	                        {
	                            // Every hero in the caster's camp list, the caster included,
	                            // receives the same amount.
	                            foreach (BattleUnitController tUnit in BattleContorller.Instance.BattleHeroList)
	                            {
	                                tUnit.heal(attackData.caster, lifeLeech);
	                            }

							}else{

	                            foreach (BattleUnitController tUnit in BattleContorller.Instance.BattleEnemyList)
	                            {
	                                tUnit.heal(attackData.caster, lifeLeech);
	                            }
	                        }
	                    }
	                    break;
	                    
	                default:
	                    break;
	                }
	            }
	        }
	    }
		
		private void applyForce(OFullAttackData attackData)
		{
			if (Unit.isAbleToKnock) {
				// The caster's ForceChance is scaled by 100 before adding, so 0.25 adds 25 points.
				// At 100 or more the knock always happens; otherwise a roll below it knocks.
				float forcePercent = attackData.skillAttack.force.forceChance + attackData.caster.Unit.getCurrentAttrValue (AttributeType.ForceChance) * 100.0f;
				if (forcePercent >= 100.0f) {
					realApplyForce (attackData.skillAttack.force, attackData.skillInput.isCastingRight);
				} else {
					float tmpForce = UnityEngine.Random.Range (0.0f, 100.0f);
					if (forcePercent > tmpForce) {
						realApplyForce (attackData.skillAttack.force, attackData.skillInput.isCastingRight);
					}
				}
			}
		}
		
		/// <summary>
		/// Takes a random force for the cast direction and scales it by the horizontal and vertical
		/// ratios. In networked modes it is sent to all clients without buffering.
		/// </summary>
		private void realApplyForce(OSkillForceData force, bool isRight)
		{
			Vector2 knock = force.getRandomForce (isRight);
			knock = new Vector2(knock.x * BattleContorller.Instance.HORIZONTAL_KNOCK_RATIO, knock.y * BattleContorller.Instance.VERTICAL_KNOCK_RATIO);
			if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
            {
				PhotonView view = GetComponent<PhotonView>();
				view.RPC ("knockedPUN", PhotonTargets.AllViaServer, new object[] { knock });
			}else{
				knocked (knock);
			}
		}

		/// <summary>
		/// Each entry rolls on its own: a chance of 0 or less never applies, and 100 or more always
		/// applies. A refused attachment shows immune text.
		/// </summary>
		public void applyBuffAndDebuff(OFullAttackData attackData)
        {
            foreach (OSkillApplyBuffData applyData in attackData.skillAttack.applyBuffList)
            {
                bool shouldApply = false;
                if (applyData.applyChance <= 0)
                {
                    
                }else if (applyData.applyChance >= 100)
                {
                    shouldApply = true;
                }else
                {
                    float random = UnityEngine.Random.Range(0f, 100f);
                    shouldApply = (applyData.applyChance > random);
                }
                
                if (shouldApply)
                {
                    BuffBase buff = applyData.getBuff(attackData);
                    if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
                    {
						PhotonView view = GetComponent<PhotonView>();
						// Networked modes serialize the buff to a string and send it with the
						// caster's view ID so every client can attach it.
						string buffBaseString = OperationBase.Serialize<BuffBase> (buff);
						view.RPC ("PUNApplyBuffAndDebuff", PhotonTargets.AllViaServer, new object[] { buff.caster.GetComponent<PhotonView>().viewID, buffBaseString});
					}else{
						bool isAttach = Unit.attachBuff (buff, this);
						if (!isAttach)
                        {
							m_damageText.addOneString (DamageTextController.TextType.Immue, "Immue", 1.2f);
						}
					}
                }
            }
		}

        [PunRPC]
        public void PUNApplyBuffAndDebuff(int casterPhotonViewId, string buffBaseString)
        {
            // Nothing is attached when the caster's view is not found on this client.
            PhotonView casterView = PhotonView.Find(casterPhotonViewId);
		
            if (casterView != null)
            {
                BuffBase buff = OperationBase.Deserialize<BuffBase> (buffBaseString);
				bool isAttach = Unit.attachBuff (buff, this);
				
				if (!isAttach)
                {
					m_damageText.addOneString (DamageTextController.TextType.Immue, "Immue", 1.2f);
				}
			}
		}
        
		private void cleanBuffAndDebuff(OFullAttackData attackData)
		{
			foreach (OSkillAlterBuffData alterData in attackData.skillAttack.alterList) {

				bool shouldAlter = false;
				if (alterData.cleanBuffChance <= 0) {

				}
                else if (alterData.cleanBuffChance >= 100)
                {
					shouldAlter = true;
				}
                else
                {
					// The int overload of Random.Range excludes the maximum, so the roll is 0–99
					// and a chance of 30 succeeds on 30 of 100 values.
					float random = UnityEngine.Random.Range(0, 100);
					shouldAlter = (alterData.cleanBuffChance > random);
				}

				if (shouldAlter) {

					// Removes cleanBuffCount buffs one call at a time; in networked modes that is
					// one RPC per buff.
					for (int count = 0; count < alterData.cleanBuffCount; count++) {
						if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
                        {
							PhotonView view = GetComponent<PhotonView>();
							view.RPC ("PUNCleanBuffAndDebuff", PhotonTargets.AllViaServer, new object[] { alterData.buffCategory});
						}else{
							m_unit.cleanOneBuff (this, alterData.buffCategory);
						}
					}
				}
			}
		}

        [PunRPC]
        public void PUNCleanBuffAndDebuff(List<BuffCategory> buffCategory)
        {
            m_unit.cleanOneBuff( this, buffCategory);
        }

		/// <summary>
		/// Places the effect at a random spot within ±1.5 horizontally and ±1 around the top of the
		/// unit, at z -5.
		/// </summary>
		public void showHitText(Color color, GameObject prefab)
		{
			if (m_unit != null && !m_isDead) {
				Vector3 effectPosition;
				GameObject hitEffectObj;
				effectPosition = new Vector3 (gameObject.transform.position.x + UnityEngine.Random.Range (-1.5f, 1.5f),
			                              gameObject.transform.position.y + Height + UnityEngine.Random.Range (-1.0f, 1.0f), -5);
				hitEffectObj = FXHandler.Instance.CreateFX (prefab, effectPosition, Quaternion.Euler (0, 0, 0));
			}
		}

	/// <summary>
	/// In networked modes it sends an unbuffered RPC for visuals and a buffered one for the HP
	/// loss, so clients that join later replay the damage. Offline, it animates, blinks, records
	/// the damage, shows text, subtracts HP, and at 0 or below runs the death steps.
	/// </summary>
	public virtual void hitted(BattleUnitController caster, DamageTextController.TextType textType, long damage = 0, bool isCritical = false, bool shouldAnimate = true, bool shouldBlink = true, float size = 1.2f)
	{
		if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
			PhotonView view = GetComponent<PhotonView>();
			view.RPC("PUNHit", PhotonTargets.AllViaServer, new object[] {shouldAnimate, shouldBlink, (int)textType, damage});
			view.RPC("PUNHitBufferd", PhotonTargets.AllBufferedViaServer, new object[]{damage, caster.GetComponent<PhotonView>().viewID});
		}else{
            if (shouldAnimate)
            {
				// The Hitted animation plays only from idle or walk, so attacks and skills are not
				// cut off.
				if (m_idleWalkBehavior != null && m_idleWalkBehavior.IsIdleOrWalk)
                {
					m_animator.SetTrigger ("Hitted");
				}
			}
			if (shouldBlink)
            {
				startBlink ();
			}
            
			if (m_unit != null && !m_isDead) {
                
                caster.Unit.Data.recordDamage(damage);

				Vector3 effectPosition;

				effectPosition = new Vector3 (gameObject.transform.position.x + UnityEngine.Random.Range (-1.5f, 1.5f),
				                              gameObject.transform.position.y + Height + UnityEngine.Random.Range (-1.0f, 1.0f), -5);
				
				if (m_damageText!=null) {
					m_damageText.addOneString (textType, damage.ToString (), size);
				}
				
				m_unit.hpVariation (-damage);
                
				if (m_unit.HP <= 0)
                {
					dead ();
					// Freeze disables the animator; re-enabling it lets the Dead trigger play.
					if (m_isFrozen)
					{
						endPause();
					}
					m_unit.enhancementRemoveAll ();
					gameObject.layer = LayerMask.NameToLayer("Dead");
					m_movementCollider.enabled = false;
				}
			}
		}
	}
    
    /// <summary>
    /// Visual part of a networked hit: animation, blink and text only, with HP untouched.
    /// </summary>
    [PunRPC]
    public void PUNHit(bool shouldAnimate, bool shouldBlink, int textTypeInt, long damage = 0)
    {
		if (shouldAnimate && m_idleWalkBehavior.IsIdleOrWalk)
        {
			m_animator.SetTrigger ("Hitted");
		}
		if (shouldBlink)
        {
			startBlink ();
		}
        
		if (m_unit != null && !m_isDead) {
			m_damageText.addOneString ((DamageTextController.TextType)textTypeInt, damage.ToString (), 1.2f);
		}
    }
    
    /// <summary>
    /// State part of a networked hit: records the damage against the caster's view ID, subtracts HP
    /// and runs the same death steps as hitted.
    /// </summary>
    [PunRPC]
    public void PUNHitBufferd(long damage = 0, int photonViewID = -1)
    {
	    if (m_unit != null && !m_isDead) {
	        
            BattleContorller.Instance.recordDamageByPhotonViewID(damage, photonViewID);
	        
	        m_unit.hpVariation (-damage);
	        
	        if (m_unit.HP <= 0)
	        {
	            dead ();
	            if (m_isFrozen)
	            {
	                endPause();
	            }
	            m_unit.enhancementRemoveAll ();
	            gameObject.layer = LayerMask.NameToLayer("Dead");
	            m_movementCollider.enabled = false;
	        }
	    }
    }

	/// <summary>
	/// Networked heals split into a visual RPC and a buffered HP RPC, like hitted. Offline, dead or
	/// uninitialized targets are skipped; otherwise the heal is credited to the caster and added to
	/// HP.
	/// </summary>
	public virtual void heal(BattleUnitController caster, long healPoint = 0, bool isCritical = false)
	{
		if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
			PhotonView view = GetComponent<PhotonView>();
			view.RPC ("PUNHeal", PhotonTargets.AllViaServer, new object[] { healPoint, isCritical});
			view.RPC ("PUNHealBuffered", PhotonTargets.AllBufferedViaServer, new object[] { healPoint, caster.GetComponent<PhotonView>().viewID});
		}else if (m_unit != null && !m_isDead) {
            
            caster.Unit.Data.recordHeal(healPoint);
            
			m_damageText.addOneString ((!isCritical)?DamageTextController.TextType.Heal:DamageTextController.TextType.CriticalHeal, healPoint.ToString (), 1.2f);
			m_unit.hpVariation (healPoint);
		}
	}
    
    [PunRPC]
    public void PUNHeal(long healPoint, bool isCritical = false)
    {
		if (m_unit != null && !m_isDead) {
			m_damageText.addOneString ((!isCritical)?DamageTextController.TextType. Heal:DamageTextController.TextType.CriticalHeal, healPoint.ToString (), 1.2f);
		}
    }

    [PunRPC]
    public void PUNHealBuffered(long healPoint = 0, int photonViewID = -1)
    {
		if (m_unit != null && !m_isDead) {
            BattleContorller.Instance.recordHealByPhotonViewID(healPoint, photonViewID);
			m_unit.hpVariation (healPoint);
		}
    }

	public void DeadAfterTime(float time){
        StartCoroutine(WaitForDead(time));
	}
    
    /// <summary>
    /// Acts only if the object exists and m_isDead is still false when the delay ends.
    /// </summary>
    IEnumerator WaitForDead(float time)
    {
        yield return new WaitForSeconds(time);
        if ((gameObject != null) && !m_isDead){
                m_spineHelper.InactiveAllAtkCollider ();
			// A fallen player hero that is not a minion is swapped with a living bench hero. The
			// loop keeps overwriting the index, so the last living one in the bench list is
			// chosen. With none, it is hidden if it is in CharaList and destroyed otherwise.
			if (BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER && !IsMinion) {
				int charaIndex = BattleContorller.Instance.CharaList.IndexOf(this);
                
                // get bench hero index
                int benchCharIndex = -1;
                foreach (BattleUnitController unit in BattleContorller.Instance.BenchCharaList)
                {
                    if (!unit.IsDead)
                    {
                        benchCharIndex = BattleContorller.Instance.BenchCharaList.IndexOf(unit);
                    }
                }
                if (benchCharIndex != -1)
                {
                    BattleContorller.Instance.SwitchHeroFromBench(charaIndex, benchCharIndex);
                }else{
                    if (charaIndex > -1)
                    {
                        gameObject.SetActive(false);
                    }else{
                        BattleContorller.Instance.battleUnitDestroy(this);
                    }
                }
			} else {
				BattleContorller.Instance.battleUnitDestroy(this);
			}
        }
    }

	/// <summary>
	/// Coop enemies drop cubes. Buffs, attacks, daze and stored effects are cleared, the Dead
	/// animation plays and the HP bar and buff text are released. Flying units drop with gravity, a
	/// push and spin. Positions for the camp are then recomputed.
	/// </summary>
	public virtual void dead()
	{
	    if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight && BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
	        StartCoroutine(GenerateCubes(GetCubeCount()));
	    }
        
		m_unit.clearAllBuffs (this);
		m_spineHelper.EndNormalAttack ();
		m_spineHelper.InactiveAllAtkCollider ();

		if (m_isDazed) {
			m_isDazed = false;
			m_dazedTime = 0;
        }
        
		foreach (KeyValuePair<string, GameObject> pair in effectContainer) {
			GameObject.Destroy(pair.Value);
		}
		effectContainer.Clear ();

		m_isDead = true;

		m_animator.SetTrigger ("Dead");
        
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + 3);

        if (m_hpBar!=null)
        {
            if (m_unit.Data.m_showBigHPBar)
            {
                IngameUIController.Instance.HideBigHPBar();
            }else{
                GameObject.Destroy(m_hpBar.gameObject);
            }
            m_hpBar = null;
        }
        
		if (m_buffText != null) {
			GameObject.Destroy(m_buffText.gameObject);
			m_buffText = null;
		}

		if (m_flyUnit) {
			m_rigid.gravityScale = 1.0f;
			// The push goes against the facing: facing right gives x -10.
			m_rigid.AddForce (new Vector2 (10.0f * (!m_facingRight ? 1.0f : -1.0f), 8.0f), ForceMode2D.Impulse);
			m_rigid.freezeRotation = false;
			m_rigid.AddTorque (50.0f, ForceMode2D.Impulse);
		}
		BattleContorller.Instance.computeIngamePosition (m_unitCamp);
	}
    
    /// <summary>
    /// The int Random.Range excludes max; size 1 gives min 5 and max 7, so 5 or 6 cubes.
    /// </summary>
    private int GetCubeCount()
    {
        int min = Mathf.FloorToInt(3 + m_size * 2);
        int max = Mathf.FloorToInt(5 + m_size * 2);
        return UnityEngine.Random.Range(min, max);
    }
    
    /// <summary>
    /// Rolls a gem colour for each count; only colours with a matching team slot spawn a cube and
    /// wait 0.1 s. For example, 5 colours and 3 heroes make rolls of 3 or 4 spawn nothing.
    /// </summary>
    private IEnumerator GenerateCubes(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            int colorIndex = UnityEngine.Random.Range(0, ReGemController.Instance.SPRITE_NORMAL_GEMS.Count);
            if (colorIndex < BattleContorller.Instance.CharaList.Count)
            {
                LittleCubeController cubeObject = UIHandler.Instance.CreateUI(GameplayPrefabHandler.Instance.littleCubePrefab.gameObject, UIHandler.ContainerType.BATTLEFIELD).GetComponent<LittleCubeController>();
                Vector3 randomOffset = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0);
                cubeObject.transform.position = m_middlePoint.position + randomOffset;
                cubeObject.Init(colorIndex, LittleCubeManager.Instance.OnGetCube, LittleCubeManager.Instance.OnGetCube);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

	/// <summary>
	/// Returns false while an attack is running. A pending monster skill is built into an input and
	/// queued without the energy changes of PublicCastSkill; otherwise the unit faces the opponent
	/// and plays Attack. The helper's attack index advances either way.
	/// </summary>
	public virtual bool attack()
	{
		if (!m_isAtking) {

			if (m_spineHelper.NextMonsterAttack.skillType != MonsterAttack.SkillType.None) {
				HeroSkillDBEntity entity = new HeroSkillDBEntity ();
				entity.level = 1;
				// Looks up the excel entry by function name. When none is found, a minimal one
				// with that name and an empty parameter list is attached instead.
				HeroSkillExcelEntity excel = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetList.Find ((a) => {
					return a.skillFunctionName == m_spineHelper.NextMonsterAttack.prefabName;
				});
				if (excel != null) {
					entity.skillId = excel.id;
				} else {
					entity.excelData = new HeroSkillExcelEntity () {
						skillFunctionName = m_spineHelper.NextMonsterAttack.prefabName,
						skillParams = new List<int> (),
					};
				}
				OSkillInput skillInput = null;
				if (m_spineHelper.NextMonsterAttack.skillType == MonsterAttack.SkillType.GemConnection) {
					skillInput = new OSkillInput () {
						skillEntity = entity,
						triggerType = OSkillTriggerType.GemConnection,
						triggerGems = m_spineHelper.NextMonsterAttack.gemCount,
                        isCastingRight = IsFacingRight,
					};
				} else {
					// Any skill type other than GemConnection is cast as Ultimate with 2 gems.
					skillInput = new OSkillInput () {
						skillEntity = entity,
						triggerType = OSkillTriggerType.Ultimate,
						triggerGems = 2,
                        isCastingRight = IsFacingRight,
					};
				}
				skillInput.skillName = m_spineHelper.NextMonsterAttack.skillName;
				castingSkillQueue.Enqueue (skillInput);
				realCastingOSkill ();

			} else {

				if (m_unitCamp == BattleUnitController.UnitCamp.PLAYER && !IsFacingRight) {
					flip ();
				} else if (m_unitCamp == BattleUnitController.UnitCamp.ENEMY && IsFacingRight) {
					flip ();
				}

				m_animator.SetTrigger ("Attack");
				m_isAtking = true;

				m_isSkilling = false;
			}
                        
            m_spineHelper.AddAtkIndex();

			return true;
		}

		return false;
	}

	/// <summary>
	/// Plays the Dead animation without running dead(), so the unit's state is unchanged.
	/// </summary>
	public virtual void timesUp()
	{
		m_animator.SetTrigger ("Dead");
	}
	
	public virtual void victory()
	{
		m_animator.SetTrigger ("Victory");
	}
	
	/// <summary>
	/// Speeds are synced right away so the new enhancement shows without waiting for Update.
	/// </summary>
	public virtual bool enhancementAttach(Enhancement en)
	{
		bool isAttach = false;
		if(m_unit != null){
			isAttach = m_unit.enhancementAttach (en);
			checkInstantEnhancement();
		}
		return isAttach;
	}

    #region Buff Icon Rotation

    /// <summary>
    /// The first node of headIconList is the icon on show; rotation moves it to the back.
    /// </summary>
    private float headIconRotationTimer = HEAD_ICON_ROTATION_TIME;
    private LinkedList<BuffIconOnHead> headIconList = new LinkedList<BuffIconOnHead>();
    
    /// <summary>
    /// A new icon takes the front and is shown at once, the previous front is hidden and the
    /// rotation timer restarts.
    /// </summary>
    public void registerHeadIcon(BuffIconOnHead headIcon)
    {
        headIcon.setSkillLayer(isSkillSuperFX);
        
        if ((headIconList.Count > 0) && (headIconList.First.Value.gameObjectActive))
        {
            headIconList.First.Value.gameObjectActive = false;
        }
        headIcon.gameObjectActive = true;
        
        headIconList.AddFirst(headIcon);
        headIconRotationTimer = HEAD_ICON_ROTATION_TIME;
    }
    
    /// <summary>
    /// When the icon on show is removed, the next front icon is shown and the timer restarts.
    /// </summary>
    public void unRegisterHeadIcon(BuffIconOnHead headIcon)
    {
        bool shouldResumeRotation = false;
        if (headIcon.gameObjectActive)
        {
            shouldResumeRotation = true;
        }
        headIconList.Remove(headIcon);
        if ((shouldResumeRotation) && (headIconList.Count > 0))
        {
            headIconList.First.Value.gameObjectActive = true;
            headIconRotationTimer = HEAD_ICON_ROTATION_TIME;
        }
    }
    
    /// <summary>
    /// Every 0.8 s the front icon moves to the back and is hidden, and the new front is shown. With
    /// one icon it is hidden and shown again in the same step, so it stays visible.
    /// </summary>
    protected void UpdateHeadIcon()
    {
        headIconRotationTimer -= Time.deltaTime;
        if (headIconRotationTimer <= 0)
        {
            if (headIconList.Count > 0)
            {
                BuffIconOnHead icon = headIconList.First.Value;
                headIconList.RemoveFirst();
                headIconList.AddLast(icon);
                
                icon.gameObjectActive = false;
                headIconList.First.Value.gameObjectActive = true;
            }
            
            headIconRotationTimer = HEAD_ICON_ROTATION_TIME;
        }
    }
    #endregion


    //Layer seting
    #region Layer Setting
    
    private List<OSkillBase> effectList = new List<OSkillBase>();
    
    public void registerSkillEffect(OSkillBase skillEffect)
    {
        effectList.Add(skillEffect);
        skillEffect.setSkillLayer(isSkillSuperFX);
    }
    
    /// <summary>
    /// Destroyed effects and icons compare equal to null in Unity, so rebuilding the lists while
    /// setting layers also drops them.
    /// </summary>
    public void setAllSkillsLayer(bool isSuperFX)
    {
        setUnitLayer(isSuperFX);
        
        isSkillSuperFX = isSuperFX;
        
        //skill effects
        List<OSkillBase> tempList = new List<OSkillBase>();
        foreach (OSkillBase skillEffect in effectList)
        {
            if (skillEffect != null)
            {
                tempList.Add(skillEffect);
                skillEffect.setSkillLayer(isSuperFX);
            }
        }
        effectList = tempList;
        
        //head icon
        LinkedList<BuffIconOnHead> tempHeadIconList = new LinkedList<BuffIconOnHead>();
        foreach (BuffIconOnHead headIcon in headIconList)
        {
            if (headIcon != null)
            {
                tempHeadIconList.AddLast(headIcon);
                headIcon.setSkillLayer(isSuperFX);
            }
        }
        headIconList = tempHeadIconList;
    }
    
    private bool isSkillSuperFX = false;
    private bool isSuperFX = false;
    /// <summary>
    /// Super FX puts the renderer on the "Super_FX" sorting layer; otherwise it uses "Player". Both
    /// reset the order to 0.
    /// </summary>
    public void setUnitLayer(bool isSuperFX)
    {
        this.isSuperFX = isSuperFX;
        if (this.isSuperFX)
        {
            setSortingLayer("Super_FX");
        }else{
            setSortingLayer("Player");
        }
    }
    
    /// <summary>
    /// Passes the root's current layer and the Invisible layer to the recursive helper, then turns
    /// renderers off; setUnitToVisible passes them back using the camp's layer.
    /// </summary>
    public void setUnitToInvisible()
    {
        int defaultLayer = this.gameObject.layer;
        int invisibleLayer = LayerMask.NameToLayer("Invisible");
        GameObjectExtension.setLayerRecursive(this.gameObject, defaultLayer, invisibleLayer);
        GameObjectExtension.setRendererRecursive(this.gameObject, false);
    }
    
    public void setUnitToVisible()
    {
        int invisibleLayer = LayerMask.NameToLayer("Invisible");
        
        int targetLayer = 0;
        if (BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
        {
            targetLayer = LayerMask.NameToLayer("Player");
        }else if (BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            targetLayer = LayerMask.NameToLayer("Enemy");
        }
        GameObjectExtension.setLayerRecursive(this.gameObject, invisibleLayer, targetLayer);
        GameObjectExtension.setRendererRecursive(this.gameObject, true);
    }
    #endregion

    #region PSkill
    public void addPassive(PSkillBase pSkill)
    {
        pSkillList.Add (pSkill);
    }
    
	/// <summary>
	/// Every registered passive gets the check, in the order they were added.
	/// </summary>
	public virtual void checkPassive(PSkillType checkType, List<BattleUnitController> inputUnits = null, float specialParam = 0)
	{
		foreach (PSkillBase pSkill in pSkillList) {
			pSkill.onCheck (checkType, inputUnits, specialParam);
		}
	}
    #endregion
    #region status
    
	public bool IsMinion{
		get{ 
			return m_isMinion;
		}
	}
	
	public void SetAsMinion(){
		m_isMinion = true;
	}
    
	/// <summary>
	/// Each entry that matches the target's type multiplies by its percent, and several matches
	/// compound; for example, 150 and 120 give ×1.8.
	/// </summary>
	public float ApplyTypeEffect(BattleUnitController caster, float damage)
	{
		if(caster.typeEffectList != null && Unit.Data != null)
        {
			foreach (TypeEffect te in caster.typeEffectList)
            {
				if (te.type == Unit.Data.abType)
                {
					damage = damage * te.value * 0.01f;
				}
			}
		}
        
		return damage;
	}
	
	/// <summary>
	/// Left unchanged when either unit has no Data.
	/// </summary>
	public float ApplyElementEffect(BattleUnitController caster, float damage, float elementAdjustRatio)
	{
		if (caster.Unit.Data != null && Unit.Data != null)
        {
			damage *= GetElementRatio(caster.Unit.Data.elementType,Unit.Data.elementType, BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP, elementAdjustRatio);
		}
        
		return damage;
	}
	
	public void SetTargetZ(float targetZ)
	{
	    m_targetZ = targetZ;
	}

	public float GetTargetZ()
	{
	    return m_targetZ;
	}

	/// <summary>
	/// Fire beats Nature, Water beats Fire and Nature beats Water, each resisted in reverse. Light
	/// and Darkness beat each other and resist their own element. Every other pair gives 1.
	/// </summary>
	public float GetElementRatio(ElementType type_atk, ElementType type_def, bool isRealPVP = false, float adjustRatio = 1)
	{
		float restraineRatio = 1;
        float resistRatio = 1;
		
		if (isRealPVP) {

			// adjustRatio scales how far each ratio moves from 1: (R − 1) × adj + 1. For example,
			// R 1.5 with adj 0.5 gives 1.25, and adj 0 gives 1.
			restraineRatio = (GameDefinitions.Instance.REALPVP_ELEMENT_RESTRAINT_RATIO - 1.0f) * adjustRatio + 1f;
			resistRatio = (GameDefinitions.Instance.REALPVP_ELEMENT_RESIST_RATIO - 1.0f) * adjustRatio + 1f;

		} else {
			
			restraineRatio = (GameDefinitions.Instance.ELEMENT_RESTRAINT_RATIO - 1.0f) * adjustRatio + 1f;
			resistRatio = (GameDefinitions.Instance.ELEMENT_RESIST_RATIO - 1.0f) * adjustRatio + 1f;
		}
		
		if (type_atk == ElementType.Fire) {
			if (type_def == ElementType.Nature) {
				return restraineRatio;
			} else if(type_def == ElementType.Water){
				return resistRatio;
			} else {
				return 1f;
			}
		} else if (type_atk == ElementType.Water) {
			if (type_def == ElementType.Nature) {
				return resistRatio;
			} else if(type_def == ElementType.Fire){
				return restraineRatio;
			} else {
				return 1f;
			}
		} else if (type_atk == ElementType.Nature) {
			if (type_def == ElementType.Water) {
				return restraineRatio;
			} else if(type_def == ElementType.Fire){
				return resistRatio;
			} else {
				return 1f;
			}
		} else if (type_atk == ElementType.Light) {
			if (type_def == ElementType.Darkness) {
				return restraineRatio;
			} else if(type_def == ElementType.Light){
				return resistRatio;
			} else {
				return 1f;
			}
		} else if (type_atk == ElementType.Darkness) {
			if (type_def == ElementType.Light) {
				return restraineRatio;
			} else if(type_def == ElementType.Darkness){
				return resistRatio;
			} else {
				return 1f;
			}
		}
		return 1f;
	}
    #endregion

    /// <summary>
    /// RPC target that checkHit uses to show Miss and Guard text on every client.
    /// </summary>
    [PunRPC]
    public void ApplyDamageText(int typeInt, string text, float size = 1.2f)
    {
        m_damageText.addOneString((DamageTextController.TextType)typeInt, text, size);
    }

	public void ShowStamp(string stampName)
	{
		if (m_hpBar != null) {
			m_hpBar.ShowStamp (stampName);
		}
	}

	public SkeletonRenderer getSkeleton ()
	{
		return m_skeletonRender;
	}

    /// <summary>
    /// Renderer.isVisible is true while any camera renders the mesh.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            return m_meshRender.isVisible;
        }
    }

	public BuffTextControl BuffText{
		get{
			return m_buffText;
		}
	}
    
	public DamageTextController DamageText{
		get{
			return m_damageText;
		}
	}

	public bool IsFacingRight {
		get {
			return m_facingRight;
		}
	}

	public bool IsDead {
		get {
			return m_isDead;
		}
	}

	public bool IsAtkEnable {
		get {
			return m_atkEnable;
		}
	}

    public bool IsMoveEnable {
        get {
            return m_moveEnable;
        }
        set {
            m_moveEnable = value;
        }
    }

	public bool IsSkillEnable {
		get {
			return m_skillEnable;
		}
	}

	public UnitCamp BattleUnitCamp {
		get {
			return m_unitCamp;
		}
	}

	public BarControl HpBar {
		get {
			return m_hpBar;
		}
	}

	/// <summary>
	/// Scales with the unit so a resized unit keeps its bar above its head.
	/// </summary>
	public Vector3 BarOffset {
		get {
			return m_hpBarOffset * m_size;
		}
	}

	public Transform AtkCheck {
		get {
			return m_atkCheck;
		}
	}

	/// <summary>
	/// Uses the check point's local x, which flipping the parent's scale does not change, so the
	/// range is the same for both facings.
	/// </summary>
	public float AtkCheckRange { 
		get {
			return m_atkCheck.localPosition.x * m_size;
		}
	}

	/// <summary>
	/// Ready once the counter reaches the attack interval and attacks are enabled.
	/// </summary>
	public bool IsNextAtkReady {
		get {
			if (m_atkTimeCounter >= m_atkSpeed && m_atkEnable) {
				return true;
			} else {
				return false;
			}
		}
	}

	public BattleUnit Unit {
		get {
			return m_unit;
		}
	}

	public float Height{ 
		get {
			return m_height * m_size;
		}
	}

	public float Width {
		get {
			return m_width * m_size;
		}
	}

	public float Size {
		get {
			return m_size;
		}
	}
	
	/// <summary>
	/// False when there is no battle controller or no bench list.
	/// </summary>
	public bool IsBench {
		get {
            if (BattleContorller.Instance == null || BattleContorller.Instance.BenchCharaList == null)
            {
                return false;
            }
            return BattleContorller.Instance.BenchCharaList.Contains(this);
		}
	}
}
