/*
 * Fires one straight-flying arrow from the caster's first skill cast point toward the facing side.
 * startSkill builds a BulletSkillUnit from the prefab, passes it the damage values, speed,
 * acceleration and the OnHit callback, and records it. Update waits until every recorded arrow has
 * deactivated, destroys them and marks the cast finished; the next frame restarts the cast when
 * m_loop is set, or destroys the skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class StormArrowSkill : BaseSkill
{

    [SerializeField]
    private float m_speed = 60f;
    [SerializeField]
    private float m_acce = 120f;
    [SerializeField]
    private GameObject m_stormArrowPrefab;
    [SerializeField]
    private Vector2 m_pushBack = new Vector2(20f, 0f);

    [SerializeField]
    private bool m_loop;

    /// <summary>
    /// 0 for a right-facing caster and 180 for a left-facing one; used both as the spawn rotation
    /// about z and as the path direction.
    /// </summary>
    private float m_angle;

    private List<BulletSkillUnit> m_arrowList = new List<BulletSkillUnit>();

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
            bool allArrowsInactive = true;
            foreach (BulletSkillUnit arrow in m_arrowList)
            {
                if (arrow.gameObject.activeSelf)
                {
                    allArrowsInactive = false;
                    break;
                }
            }

            if (allArrowsInactive)
            {
				m_isFinished = true;
                foreach (BulletSkillUnit arrow in m_arrowList)
                {
                    Destroy(arrow.gameObject);
                }
                m_arrowList.Clear();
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

    void OnHit(GameObject target)
    {
        if (m_parentController != null)
        {
            BattleUnitController targetController = target.GetComponent<BattleUnitController>();
            hitFunction(m_parentController, targetController, m_skillDamageMultiple, m_skillDamageAdd, BaseSkill.AtkAttri.NORMAL);
            // The push runs against the target's facing: with the default (20, 0), a target facing
            // right is knocked by (-20, 0) and one facing left by (20, 0).
            targetController.knocked(new Vector2(m_pushBack.x * (targetController.IsFacingRight ? -1 : 1), m_pushBack.y));
        }
    }

    void startSkill()
    {
        Vector3 pos = transform.position;
        GameObject stormArrow = GameObject.Instantiate(m_stormArrowPrefab, pos, Quaternion.Euler(0, 0, m_angle)) as GameObject;
        stormArrow.transform.SetParent(this.transform);
        BulletSkillUnit arrowUnit = stormArrow.GetComponent<BulletSkillUnit>();
        arrowUnit.m_bulletDamageMultiple = m_skillDamageMultiple;
        arrowUnit.m_bulletDamageAdd = m_skillDamageAdd;

        arrowUnit.LinePathInitialize(m_angle, m_speed, m_acce);
        arrowUnit.setParent(m_parentController);
        arrowUnit.m_onHit = OnHit;
        m_arrowList.Add(arrowUnit);
        m_isFinished = false;
    }

    public override void initialize()
    {
        m_angle = m_facingRight ? 0 : 180;

        if (m_parentController != null)
        {
            Vector3 pos = m_parentController.transform.position;
            
            // Keeps the caster's own position when the cast point list is null or empty.
            if (m_parentController.m_skillCastPointList != null && m_parentController.m_skillCastPointList.Count > 0)
            {
                pos = m_parentController.m_skillCastPointList[0].position;
            }
            
            transform.position = pos;
        }
    }
}
