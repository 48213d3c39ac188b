/*
 * Plays a list of strings one at a time as animated text objects under a parent, one every
 * delayTime seconds. Once the list is done, it asks the hero detail panel to show rank-up info.
 * Play copies the list and hands it to playRecordCoroutine, which stops any running sequence and
 * starts the new one on the singleton. The static AnimationCoroutine field holds the running
 * sequence so Stop can cancel it. Nothing plays unless an instance has woken in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroRaiseAnimationPlayer : MonoBehaviour
{
    public delegate IEnumerator PlayAnimationCoroutine(Queue<string> contentList, float delayTime, GameObject parent);
    public static IEnumerator AnimationCoroutine;

    private static HeroRaiseAnimationPlayer m_instance;
    public static HeroRaiseAnimationPlayer Instance { get { return m_instance; } }

    public static void Play(List<string> contentList, float delayTime, GameObject parent)
    {
        // A null or empty list does nothing. Otherwise the strings are copied into a new queue, so
        // dequeuing never empties the caller's list.
        if (contentList == null || contentList.Count == 0)
        {
            return;
        }

        Queue<string> tmpContentList = new Queue<string>();
        for (int i = 0; i < contentList.Count; i++)
        {
            tmpContentList.Enqueue(contentList[i]);
        }

        playRecordCoroutine(tmpContentList, delayTime, parent);
    }

    /// <summary>
    /// With three strings and a delay of 0.5, texts appear at 0, 0.5 and 1.0 seconds. The loop ends
    /// at 1.5 and showRankUpInfo follows 0.6 later, at 2.1, all in scaled time.
    /// </summary>
    public static IEnumerator PlayCoroutine(Queue<string> contentList, float delayTime, GameObject parent)
    {
        while (contentList.Count > 0)
        {
            string content = contentList.Dequeue();
            GameObject newObj = UI_PrefabLoader.Load(PrefabName.HeroRaiseUpAnimationText, parent, parent.GetType());

            newObj.GetComponent<Text>().text = content;

            Animator _anim = newObj.GetComponent<Animator>();
            if (_anim != null)
            {
                _anim.SetTrigger("Start");
            }

            yield return new WaitForSeconds(delayTime);
        }
        // This runs as its own coroutine, so once started, Stop on AnimationCoroutine does not
        // cancel it.
        Instance.StartCoroutine(Instance.playAfterTextDisapear());
        yield return null;
    }

    public IEnumerator playAfterTextDisapear() {
        yield return new WaitForSeconds(0.6f);
        UI_HeroDetailPanel.Instance.showRankUpInfo();
    }

    private static void playRecordCoroutine(Queue<string> contentList, float delayTime, GameObject parent)
    {
        if (Instance == null)
            return;

        // Only one sequence runs at a time: any running one is stopped before the new one starts.
        if (AnimationCoroutine != null)
            Stop();

        AnimationCoroutine = PlayCoroutine(contentList, delayTime, parent);
        Instance.StartCoroutine(AnimationCoroutine);
    }

    public static void Stop()
    {
        if (Instance == null)
            return;

        if (AnimationCoroutine != null)
        {
            Instance.StopCoroutine(AnimationCoroutine);
            AnimationCoroutine = null;
        }
    }

    void Awake()
    {
        // The first instance to wake is kept, and later ones do not replace it.
        if (m_instance == null)
            m_instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
