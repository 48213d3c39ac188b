/*
 * Drives one water column: startEffect plays its particle systems, shows two land-break animations
 * and, m_hitOffset seconds later, calls m_onHit with the column's transform so the owner can
 * resolve the hit. Update marks the column finished once every particle system has stopped and
 * deactivates the GameObject on the next frame, which an owner can observe through activeSelf.
 * Looping is turned off in initialize so the particles stop on their own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TorrentialUnit : MonoBehaviour
{
    public delegate void OnHit(Transform self);
    public OnHit m_onHit;

    [SerializeField]
    private ParticleSystem[] m_particles;
    private bool m_isFinished;
    [SerializeField]
    private float m_hitOffset=0.2f;

    private List<SkeletonAnimator> m_landbreakList = new List<SkeletonAnimator>();
    void Awake()
    {
        GameObject prefab = SkillCommonPrefabHandler.Instance.m_landBreakPrefab;
        if (prefab != null)
        {
            // Two mirrored land-break copies: the first is flipped on x and placed 2.5 units
            // right, the second unflipped and 2.5 units left.
            for (int i = 0; i < 2; ++i)
            {
                GameObject landBreak = GameObject.Instantiate(prefab) as GameObject;
                landBreak.transform.SetParent(this.transform);
                landBreak.transform.localScale = new Vector3(1.5f * (i == 0 ? -1 : 1), 1.5f, 1.5f);
               landBreak.transform.localPosition= new Vector3(2.5f * (i == 0 ? 1 : -1), 0, 0);
               landBreak.gameObject.SetActive(false);
                m_landbreakList.Add(landBreak.GetComponent<SkeletonAnimator>());
            }
        }
        // Runs from Awake, so the particles are already stopped before any startEffect call.
        initialize();
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_isFinished)
        {
            bool allParticlesStopped = true;
            foreach (ParticleSystem particle in m_particles)
            {
                if (!particle.isStopped)
                {
                    allParticlesStopped = false;
                    break;
                }
            }

            if (allParticlesStopped)
            {
                m_isFinished = true;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Activates every animator at once but holds their animation for count frames, then releases
    /// them together.
    /// </summary>
    IEnumerator delaySpineAnim(List<SkeletonAnimator> animList,int count)
    {
        foreach (SkeletonAnimator anim in animList)
        {
            anim.gameObject.SetActive(true);
            anim.enabled = false;
        }
        for (int i = 0; i < count; ++i)
        {
            yield return null;
        }

        foreach (SkeletonAnimator anim in animList)
        {
            anim.enabled = true;
        }
    }

    IEnumerator hitDelay()
    {
        yield return new WaitForSeconds(m_hitOffset);

        if (m_onHit != null) m_onHit(this.transform);
    }

    void initialize()
    {
        foreach (ParticleSystem particle in m_particles)
        {
            particle.loop = false;
            particle.Stop();
        }
    }

    public void startEffect()
    {
        foreach (ParticleSystem particle in m_particles)
        {
            particle.Play();
		}
		StartCoroutine(delaySpineAnim(m_landbreakList, 2));
		StartCoroutine(hitDelay());
        m_isFinished = false;
    }

    /// <summary>
    /// Puts both particle renderers and land-break renderers on one sorting layer so the column
    /// draws as a unit.
    /// </summary>
    public void setLayerName(string layerName)
    {
        foreach (ParticleSystem particle in m_particles)
        {
            particle.GetComponent<ParticleSystemRenderer>().sortingLayerName = layerName;
        }

        foreach (SkeletonAnimator anim in m_landbreakList)
        {
            anim.gameObject.GetComponent<Renderer>().sortingLayerName = layerName;
        }
    }
}
