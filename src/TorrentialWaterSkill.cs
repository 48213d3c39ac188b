/*
 * Casts a row of water columns in front of the caster under a black screen mask. Awake creates the
 * TorrentialUnit children, initialize positions them and points their hit callback at OnHit, and
 * startSkill opens the mask and starts a coroutine that triggers the columns one after another,
 * m_frameOffset frames apart, fading the mask out a second after the last. Each column reports its
 * own hit, which launches and damages opposing units over it. Update finishes once every column
 * has deactivated itself, then restarts or destroys the skill the next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TorrentialWaterSkill : BaseSkill
{
    [SerializeField]
    private GameObject m_torrentialUnitPrefab;
    /// <summary>
    /// A float bound: each loop compares an int index against it, so 5 gives five columns and 5.5
    /// would give six.
    /// </summary>
    [SerializeField]
    private float m_WaterCount = 5f;
    [SerializeField]
    private float m_distance = 5.5f;
    [SerializeField]
    private bool m_loop;
    [SerializeField]
    private int m_frameOffset = 5;

    private List<TorrentialUnit> m_torrentialUnitList = new List<TorrentialUnit>();
    /// <summary>
    /// Rebuilt on every startSkill; the same caller goes to startBlackMask and later to
    /// blackMaskFadeOut.
    /// </summary>
    private MaskCaller m_selfCaller;

    // Use this for initialization
    void Awake()
    {
        for (int i = 0; i < m_WaterCount; ++i)
        {
            GameObject torrentialUnit = GameObject.Instantiate(m_torrentialUnitPrefab) as GameObject;
            torrentialUnit.transform.SetParent(this.transform);
            m_torrentialUnitList.Add(torrentialUnit.gameObject.GetComponent<TorrentialUnit>());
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
            bool allWaterInactive = true;
            for (int i = 0; i < m_WaterCount; ++i)
            {
                if (m_torrentialUnitList[i].gameObject.activeSelf)
                {
                    allWaterInactive = false;
                    break;
                }
            }

            if (allWaterInactive)
            {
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

    void OnHit(Transform point)
    {
        if (m_parentController != null)
        {
            string opponentLayer = "Enemy";
            switch (m_parentController.BattleUnitCamp)
            {
                case BattleUnitController.UnitCamp.PLAYER:
                    opponentLayer = "Enemy";
                    break;
                case BattleUnitController.UnitCamp.ENEMY:
                    opponentLayer = "Player";
                    break;
            }
            Vector2 pos;
            Collider2D[] targets = null;

            pos = new Vector2(point.position.x, point.position.y);
            targets = null;
            // The hit box spans 2.5 units either side of the column and runs from 1 below to 30
            // above it, covering the column's height.
            targets = Physics2D.OverlapAreaAll(pos + new Vector2(-2.5f, -1f), pos + new Vector2(2.5f, 30f), 1 << LayerMask.NameToLayer(opponentLayer));
            if (targets != null)
            {
                foreach (Collider2D unit in targets)
                {
                    BattleUnitController target = unit.gameObject.GetComponent<BattleUnitController>();
                    if (target != null)
                    {
                        // Each target is knocked straight up with (0, 25) before the magic damage
                        // is applied.
                        target.knocked(new Vector2(0,25));
                        hitFunction(m_parentController, target, m_skillDamageMultiple, m_skillDamageAdd, BaseSkill.AtkAttri.MAGIC);
                    }
                }
            }
        }
    }

    IEnumerator startEffect()
    {
        for (int i = 0; i < m_WaterCount; ++i)
        {
            m_torrentialUnitList[i].gameObject.SetActive(true);
            m_torrentialUnitList[i].startEffect();
            for (int count = 0; count < m_frameOffset; ++count)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(1);
        BattleContorller.Instance.blackMaskFadeOut(m_selfCaller);
    }

    void startSkill()
    {
        StartCoroutine(startEffect());
        m_isFinished = false;
        m_selfCaller = new MaskCaller();
        m_selfCaller.m_skill = this;
        if (m_parentController != null)
        {
            m_selfCaller.m_units.Add(m_parentController);
        }
        
        BattleContorller.Instance.startBlackMask(m_selfCaller);
    }

    public override void initialize()
    {
        if (m_parentController != null)
        {
            Vector3 pos = m_parentController.transform.position;
            // The skill root sits half of Width plus m_distance ahead of the caster; with Width 2
            // and the default 5.5 that is 3.75 units, negated for a left facing.
            transform.position = pos + new Vector3((m_parentController.Width + m_distance) / 2, 0, 0) * (m_facingRight ? 1 : -1);
        }
        for (int i = 0; i < m_WaterCount; ++i)
        {
            m_torrentialUnitList[i].m_onHit = OnHit;
            // Columns are spaced m_distance apart along the facing. Local y and z are zero, so the
            // columns sit at the parent's height.
            m_torrentialUnitList[i].transform.localPosition = new Vector3(0 + m_distance * i * (m_facingRight ? 1 : -1), 0, 0);
        }
    }

    /// <summary>
    /// Forwards the sorting layer to every column.
    /// </summary>
    public override void setRenderLayer(string layerName)
    {
        for (int i = 0; i < m_WaterCount; ++i)
        {
            m_torrentialUnitList[i].setLayerName(layerName);
        }
    }
}
