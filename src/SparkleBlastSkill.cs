/*
 * Casts a timed area spell in front of the caster: smoke starts, sparkle follows after
 * m_sparckleTimeOffset, then after m_explosionTimeOffset explosions spawn one every 0.15 s, each
 * damaging opposing units within m_hitRadius. Start runs initialize before startSkill because
 * initialize hides both particle systems and turns their looping off, while the coroutine that
 * startSkill launches turns them back on. Update treats the cast as finished once smoke, sparkle
 * and every spawned explosion report stopped. On the next frame it restarts the cast when m_loop
 * is set, or destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SparkleBlastSkill : BaseSkill
{
    [SerializeField]
    private float m_sparckleTimeOffset = 0.30f;
    [SerializeField]
    private float m_explosionTimeOffset = 0.10f;
    [SerializeField]
    private ParticleSystem m_smoke;
    [SerializeField]
    private ParticleSystem m_sparkle;
    [SerializeField]
    private GameObject m_explosionPrefab;
    [SerializeField]
    private Vector2 m_effectBound = new Vector2(10,6);
    [SerializeField]
    private Vector2 m_effectBoundOffset = new Vector2(5,4);
    [SerializeField]
    private int m_landFrameOffset = 5;
    /// <summary>
    /// Set only in Awake, and left null when the shared land-break prefab is missing.
    /// </summary>
    private SkeletonAnimator m_landbreakEffect;
    [SerializeField]
    private int m_hitCount = 4;
    [SerializeField]
    private float m_hitRadius = 2.5f;
    [SerializeField]
    private bool m_loop;

    /// <summary>
    /// Holds each explosion spawned by sparkle so Update can wait for all of them; it is emptied
    /// only on the looping path.
    /// </summary>
    private List<ParticleSystem> m_explosionList = new List<ParticleSystem>();

    // Use this for initialization
    void Awake()
    {
        // The land-break copy is parented to this skill, doubled in size and hidden until
        // startSkill activates it.
        GameObject prefab = SkillCommonPrefabHandler.Instance.m_landBreakPrefab;
        if (prefab != null)
        {
            GameObject landBreak = GameObject.Instantiate(prefab) as GameObject;
            landBreak.transform.SetParent(this.transform);
            landBreak.transform.localScale = new Vector3(2f, 2f, 2f);
            landBreak.gameObject.SetActive(false);
            m_landbreakEffect = landBreak.GetComponent<SkeletonAnimator>();
        }
    }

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
            // Smoke and sparkle have to stop on their own, which relies on initialize having set
            // loop to false.
            if (m_smoke.isStopped && m_sparkle.isStopped)
            {
                bool allExplosionsStopped = true;
                foreach (ParticleSystem exp in m_explosionList)
                {
                    if (!exp.isStopped)
                    {
                        allExplosionsStopped = false;
                        break;
                    }
                }

                if (allExplosionsStopped)
                {
					m_isFinished = true;
                    // Old explosions are destroyed only when looping, so the next cast starts with
                    // an empty list; otherwise they go with this object.
                    if (m_loop)
                    {
                        foreach (ParticleSystem exp in m_explosionList)
                        {
                            Destroy(exp.gameObject);
                        }
                        m_explosionList.Clear();
                    }
                }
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

    IEnumerator sparkle()
    {
        m_smoke.gameObject.SetActive(true);
        m_smoke.Play();

        yield return new WaitForSeconds(m_sparckleTimeOffset);
        
        m_sparkle.gameObject.SetActive(true);
        m_sparkle.Play();

        yield return new WaitForSeconds(m_explosionTimeOffset);

        // Without a caster no explosions spawn, so the list stays empty and Update waits only on
        // smoke and sparkle.
        if (m_parentController != null)
        {
            string opponentLayer = "Enemy";
            // A PLAYER caster hits the Enemy layer and an ENEMY caster the Player layer; any other
            // camp keeps the Enemy default.
            switch (m_parentController.BattleUnitCamp)
            {
                case BattleUnitController.UnitCamp.PLAYER:
                    opponentLayer = "Enemy";
                    break;
                case BattleUnitController.UnitCamp.ENEMY:
                    opponentLayer = "Player";
                    break;
            }

            Vector3 pos = transform.position;
            Vector2 currentPoint = new Vector2(pos.x, transform.position.y);

            for (int i = 0; i < m_hitCount; ++i)
            {
                // The span beyond the offset is cut into m_hitCount equal slots and explosion i
                // lands at a random spot in slot i, so explosions march outward. With the
                // defaults, BoundX = (10 - 5) / 4 = 1.25 and explosion 2 lands 7.5 to 8.75 units
                // out, negated when facing left, at a random height of 4 to 6.
                float BoundX = (m_effectBound.x - m_effectBoundOffset.x) / m_hitCount;
                float randomX = (m_effectBoundOffset.x + Random.Range(0f, BoundX) + BoundX * i) * (m_facingRight ? 1 : -1);
                float randomY = Random.Range(m_effectBoundOffset.y, m_effectBound.y);
                Vector2 explosionPoint = new Vector2(currentPoint.x + randomX, currentPoint.y + randomY);

                GameObject explosion = GameObject.Instantiate(m_explosionPrefab) as GameObject;
                explosion.transform.SetParent(this.transform);
                explosion.transform.position = new Vector3(explosionPoint.x, explosionPoint.y, 0);
                m_explosionList.Add(explosion.GetComponent<ParticleSystem>());

                Collider2D[] targets = null;
                targets = Physics2D.OverlapCircleAll(explosionPoint, m_hitRadius, 1 << LayerMask.NameToLayer(opponentLayer));

                if (targets != null)
                {
                    foreach (Collider2D unit in targets)
                    {
                        BattleUnitController target = unit.gameObject.GetComponent<BattleUnitController>();
                        if (target != null)
                        {
                            hitFunction(m_parentController, target, m_skillDamageMultiple, m_skillDamageAdd, BaseSkill.AtkAttri.MAGIC);
                        }
                    }
                }

                yield return new WaitForSeconds(0.15f);
            }
        }
    }

    /// <summary>
    /// Keeps the Spine animator off for count frames, delaying the land-break animation after it is
    /// shown.
    /// </summary>
    IEnumerator delaySpineAnim(SkeletonAnimator anim, int count)
    {
        anim.enabled = false;
        for (int i = 0; i < count; ++i)
        {
            yield return null;
        }
        anim.enabled = true;
    }

    void startSkill()
    {
        StartCoroutine(sparkle());
        // The land-break effect plays only when Awake created it from the shared prefab.
        if (m_landbreakEffect != null)
        {
            m_landbreakEffect.gameObject.SetActive(true);
            StartCoroutine(delaySpineAnim(m_landbreakEffect, m_landFrameOffset));
        }
        // Reset so Update watches the new cast instead of restarting or destroying again.
        m_isFinished = false;
    }

    public override void initialize()
    {
        if (m_facingRight)
        {
            // A 180-degree turn about y mirrors the whole effect for a left-facing caster.
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        if (m_parentController != null)
        {
            Vector3 pos = m_parentController.transform.position;
            // The effect sits one caster Width ahead in the facing direction, at the caster's
            // height.
            transform.position = pos + new Vector3(m_parentController.Width, 0, 0) * (m_facingRight ? 1 : -1);
        }

        m_smoke.gameObject.SetActive(false);
        m_smoke.loop = false;
        m_sparkle.gameObject.SetActive(false);
        m_sparkle.loop = false;
    }
}
