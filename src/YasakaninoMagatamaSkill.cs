/*
 * Plays a start effect at the skill target and, when its Spine animation event fires, gives every
 * unit in the caster's camp a JadeEnhancement. Each enhancement spawns a YasakaninoMagatamaEffect
 * on its unit when enabled and destroys it when disabled. Update calls m_skillFinish once the
 * start effect's GameObject has turned inactive, then next frame restarts or destroys the skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class YasakaninoMagatamaSkill : BaseSkill
{
    [SerializeField]
    private GameObject m_startEffect;
    [SerializeField]
    private SpineAnimationEvent m_startEffectAnimeEvent;
    [SerializeField]
    private GameObject m_YasakaninoMagatamaPrefab;
    public bool m_loop;

    private Vector3 m_startPos = Vector3.zero;

    public class JadeEnhancement : Enhancement
    {
        /// <summary>
        /// Static and shared by every JadeEnhancement; initialize sets it, and Enable spawns from
        /// it, so it must be set before any enhancement is enabled.
        /// </summary>
        public static GameObject m_effectPrefab;
        private BattleUnitController m_parent;
        private GameObject m_effect;
        public JadeEnhancement(BattleUnitController parent) : base(1013, 5.0f, new Enhance[] 
        { 
            new Enhance(Enhance.EnhancementType.ATK_MUTIPLE, 1.0f) 
        })
        {
            m_parent = parent;
            m_onEnable = Enable;
            m_onDisable = Disable;
        }

        public void Enable()
        {
            if (m_parent != null)
            {
                // The spawned effect is bound to the unit so it follows that unit.
                m_effect = FXHandler.Instance.CreateFX(m_effectPrefab, m_parent.transform.position, Quaternion.Euler(Vector3.zero));
                m_effect.GetComponent<YasakaninoMagatamaEffect>().setParent(m_parent);
            }
        }

        public void Disable()
        {
            if (m_effect != null)
            {
                Destroy(m_effect.gameObject);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        initialize();
        startSkill();
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_isFinished)
        {
            if (!m_startEffect.activeSelf)
            {
                if (m_skillFinish != null) m_skillFinish();
				m_isFinished = true;
            }
        }
        else
        {
            if (m_loop)
            {
                startSkill();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    void castEnhancement()
    {

        List<BattleUnitController> list = null;
        // Only PLAYER and ENEMY camps map to a unit list; any other camp leaves list null and
        // nothing is attached.
        switch (m_parentController.BattleUnitCamp)
        {
            case BattleUnitController.UnitCamp.PLAYER:
                list = BattleContorller.Instance.BattleHeroList;
                break;
            case BattleUnitController.UnitCamp.ENEMY:
                list = BattleContorller.Instance.BattleEnemyList;
                break;
        }

        if (list != null)
        {
            foreach (BattleUnitController unit in list)
            {
                // Each unit gets its own enhancement instance, so each holds its own effect
                // object.
                JadeEnhancement enhancement = new JadeEnhancement(unit);
				unit.enhancementAttach(enhancement);
            }
        }
    }

    public override void initialize()
    {
        if (m_skillTarget != null)
        {
            if (m_skillTarget.ObjectList.Count > 0)
            {
                m_startPos = m_skillTarget.ObjectList[0].transform.position;
            }
            else if (m_skillTarget.PosList.Count > 0)
            {
                m_startPos = m_skillTarget.PosList[0];
            }
        }
        JadeEnhancement.m_effectPrefab = m_YasakaninoMagatamaPrefab;
        // With the event wired here, the enhancement is applied when the animation signals the
        // cast, not when startSkill runs.
        m_startEffectAnimeEvent.m_onSkillCast = castEnhancement;
    }

    public void startSkill()
    {
        m_isFinished = false;
        m_startEffect.SetActive(true);
        transform.position = m_startPos;
    }
}
