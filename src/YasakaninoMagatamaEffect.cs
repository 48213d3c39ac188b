/*
 * Keeps an effect attached to a unit: each frame it copies the unit's position, restores the loop
 * effect's scale captured at initialize, and replaces the local y with 1.3 times the unit's
 * Height.
 */
using UnityEngine;

public class YasakaninoMagatamaEffect : MonoBehaviour
{

    [SerializeField]
    private GameObject m_loopEffect;

    public BattleUnitController m_parent;
    private Vector3 m_origLoopScale;

    // Use this for initialization
    void Start()
    {
        initialize();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_parent != null)
        {
            transform.position = m_parent.transform.position;
            m_loopEffect.transform.localScale = new Vector3(m_origLoopScale.x, m_origLoopScale.y, m_origLoopScale.z);
            transform.localPosition = new Vector3(transform.localPosition.x, m_parent.Height * 1.3f, transform.localPosition.z);
        }
    }

    public void setParent(BattleUnitController parent)
    {
        m_parent = parent;
        if (m_parent != null)
        {
            initialize();
        }
    }

    public void initialize()
    {
        // Captured at each initialize, so later changes to the loop effect's scale are undone by
        // Update.
        m_origLoopScale = m_loopEffect.transform.localScale;
    }
}
