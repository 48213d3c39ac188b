/*
 * Strikes the ground at the skill target: a dust animation and land-break animations play while a
 * row of particle emitters across the collider's width bursts, and the attack collider reports
 * hits to OnHit for damage. initialize places the skill and builds the emitters; startSkill plays
 * everything, and Start calls them in that order because startSkill bursts the emitters initialize
 * created. Update calls m_skillFinish once no emitter has live particles, then next frame restarts
 * or destroys the skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ToDustSkill : BaseSkill
{
	[SerializeField]
    private SkeletonAnimator m_dustAnim;
	[SerializeField]
	private SkeletonAnimator[] m_landbreakAnim;
	[SerializeField]
    private GameObject m_particlePrefab;
	[SerializeField]
    private BoxCollider2D m_boxCollider;
	[SerializeField]
    private SkillAttackCollider m_atkCollider;
	
    private List<ParticleSystem> m_particles = new List<ParticleSystem>();
    public float m_particleDistance = 5f;

    /// <summary>
    /// Stays at the origin when there is no target object or position.
    /// </summary>
    private Vector3 m_startPos = Vector3.zero;
    public bool m_loop;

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
            // Burst emitters are judged by IsAlive, so the cast ends only after the last emitted
            // particle has died.
            bool allParticlesDead = true;
            foreach (ParticleSystem particle in m_particles)
            {
                if (particle.IsAlive())
                {
                    allParticlesDead = false;
                    break;
                }
            }

            if (allParticlesDead)
            {
                if (m_skillFinish != null) m_skillFinish();
				m_isFinished = true;
            }
        }
        else
        {
            if (m_loop)
            {
                m_isFinished = false;
                startSkill();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    void OnHit(GameObject target)
    {
        BattleUnitController targetController = target.GetComponent<BattleUnitController>();
        if (targetController != null)
        {
            hitFunction(m_parentController, targetController, m_skillDamageMultiple, m_skillDamageAdd, BaseSkill.AtkAttri.NORMAL);
        }
    }

    IEnumerator delaySpineAnim(SkeletonAnimator anim, int count)
    {
        anim.enabled = false;
        for (int i = 0; i < count; ++i)
        {
            yield return null;
        }
        anim.enabled = true;
    }

    /// <summary>
    /// Waits frameCount frames, then shows each land-break animator with a further two-frame hold
    /// on its animation.
    /// </summary>
    IEnumerator delayPlayLandbreak(int frameCount)
    {
        for (int i = 0; i < frameCount; ++i)
        {
            yield return null;
        }

		foreach (SkeletonAnimator landbreakAnim in m_landbreakAnim)
		{
			landbreakAnim.gameObject.SetActive(true);
			StartCoroutine(delaySpineAnim(landbreakAnim, 2));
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
        transform.position = m_startPos;
        
        // Emitters sit 2 units above the placement point.
        m_startPos += new Vector3(0, 2, 0);
        float boundX = m_boxCollider.size.x;
        // One centre emitter plus a mirrored pair per step of m_particleDistance out to half the
        // box width. For a box 20 wide and distance 5, (int)(20 / 2 / 5) + 1 = 3, giving emitters
        // at 0, plus and minus 5, and plus and minus 10, five in all.
        int particleCount = (int)(boundX / 2 / m_particleDistance) + 1;

        m_particles.Clear();
        for (int i = 0; i < particleCount; ++i)
        {
            if (i == 0)
            {
                GameObject particle = GameObject.Instantiate(m_particlePrefab) as GameObject;
                particle.transform.SetParent(this.transform);
                particle.transform.position = m_startPos;
                ParticleSystem ps = particle.GetComponent<ParticleSystem>();
                m_particles.Add(ps);
            }
            else
            {
                GameObject particle = GameObject.Instantiate(m_particlePrefab) as GameObject;
                particle.transform.SetParent(this.transform);
                particle.transform.position = new Vector3(m_startPos.x + (m_particleDistance * i), m_startPos.y, m_startPos.z);
                m_particles.Add(particle.GetComponent<ParticleSystem>());

                particle = GameObject.Instantiate(m_particlePrefab) as GameObject;
                particle.transform.SetParent(this.transform);
                particle.transform.position = new Vector3(m_startPos.x - (m_particleDistance * i), m_startPos.y, m_startPos.z);
                m_particles.Add(particle.GetComponent<ParticleSystem>());
            }
        }

        // The collider attacks for the caster and routes each hit to OnHit, which skips objects
        // without a BattleUnitController.
        m_atkCollider.setParent(m_parentController);
        m_atkCollider.m_onHit = OnHit;
    }

    public void startSkill()
    {
        m_isFinished = false;
        m_dustAnim.gameObject.SetActive(true);
        StartCoroutine(delaySpineAnim(m_dustAnim, 2));
        StartCoroutine(delayPlayLandbreak(5));
        foreach(ParticleSystem ps in m_particles)
        {
            // Each emitter releases its maximum particle count in one burst instead of playing
            // continuously.
            ps.Emit(ps.maxParticles);
        }
    }
}
