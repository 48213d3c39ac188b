/*
 * Shows queued tutorial texts one at a time with a typewriter effect. AddShowString queues an
 * entry and raises showNext. Update starts typing the head entry once nothing is showing or typing
 * and showNext is set, and it copies realShowString into the content label every frame. ShowString
 * reveals one more character per showDelayTime by starting a fresh coroutine for each step.
 * OnForegroundClick finishes the current entry at once, lets the next queued one start, or closes
 * when the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
public class TutorialLargeTextController : TutorialTextController
{
    private static TutorialLargeTextController _instance;
    public static TutorialLargeTextController Instance
    {
        get { return _instance; }
    }

    private List<TutorialTextExcelEntity> waitingShowText = new List<TutorialTextExcelEntity>();
    /// <summary>
    /// isShowing means typing is in progress and has not been skipped; isTyping stays set until the
    /// final step removes the head entry; showNext allows the next entry to start.
    /// </summary>
    private bool isShowing;
    private bool isTyping;
    private float showTime;
    private bool showNext;
    public float showDelayTime = 0.2f;

    private string realShowString = string.Empty;

    /// <summary>
    /// Only the first instance to Awake is kept; later instances leave it unchanged.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// Hides the main page character while tutorial text is up; OnForegroundClick shows it again
    /// when it closes on an empty queue.
    /// </summary>
    public override void AddShowString(TutorialTextExcelEntity ttee)
    {
        if (UI_MainPagePanel.Instance != null)
        {
            UI_MainPagePanel.Instance.SetCharacterActive(false);
        }
        base.AddShowString(ttee);

        waitingShowText.Add(ttee);
        showNext = true;
        
    }

    void Update()
    {
        if (isShowing == false && !isTyping && waitingShowText.Count > 0 && showNext)
        {
            realShowString = string.Empty;
            isShowing = true;
            isTyping = true;
            showNext = false;
            showTime = 0;

            if (waitingShowText[0].tutorialTitleName == "0" || waitingShowText[0].tutorialTitleName == string.Empty)
            {
                titleNameText.text = string.Empty;
                if (titleBGImage != null)
                {
                    titleBGImage.gameObject.SetActive(false);
                }
            }
            else
            {
                if (titleBGImage != null)
                {
                    titleBGImage.gameObject.SetActive(true);
                }
                // set nick name for tutorial hero
                if (waitingShowText[0].tutorialTitleNameID == 999)
                {
                    titleNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
                }
                else
                {
                    titleNameText.text = waitingShowText[0].tutorialTitleName;
                }
            }

            StartCoroutine(ShowString(-1));
        }

        // Runs every frame, so any text set on contentText elsewhere is replaced by the typed
        // prefix.
        contentText.text = realShowString;
    }

    private void DirectShowFullText()
    {
        if (waitingShowText.Count > 0 && isShowing)
        {
            isShowing = false;
        }
    }

    private void ShowNextText()
    {
        if (waitingShowText.Count > 0)
        {
            showNext = true;
        }
    }

    /// <summary>
    /// Each call moves endIndex forward by one, or jumps to the full length once a click has
    /// cleared isShowing. A '&lt;' that opens a tag pulls the index to its '&gt;' and appends
    /// &lt;/color&gt; so the shown prefix stays balanced, while a '&lt;' that starts &lt;/color&gt;
    /// skips the whole closer. For "&lt;color=red&gt;Hi&lt;/color&gt;" (21 chars) the steps show
    /// "&lt;color=red&gt;&lt;/color&gt;", "&lt;color=red&gt;H&lt;/color&gt;",
    /// "&lt;color=red&gt;Hi&lt;/color&gt;", then the full string, and the next step removes the
    /// entry.
    /// </summary>
    private IEnumerator ShowString(int endIndex, bool needEndTag = false)
    {
        string showString = string.Empty + waitingShowText[0].tutorialContent;

        if (isShowing)
        {
            endIndex += 1;
        }
        else
        {
            endIndex = showString.Length;
            realShowString = showString;
        }

        // The finishing step runs after the last character or right after a skip; it removes the
        // entry and clears both flags so Update can start the next one once showNext is set.
        if (endIndex + 1 > showString.Length)
        {
            isShowing = false;
            waitingShowText.RemoveAt(0);
            isTyping = false;
            yield return null;
        }
        else
        {
            string endTagString = "</color>";
            if (showString[endIndex] == '<')
            {
                if (endIndex + endTagString.Length <= showString.Length && showString.Substring(endIndex, endTagString.Length) == endTagString)
                {
                    endIndex += endTagString.Length;
                    needEndTag = false;
                }
                else
                {
                    needEndTag = true;
                    while (showString[endIndex] != '>' && endIndex + 2 < showString.Length)
                    {
                        endIndex++;
                    }
                }
            }

            if (needEndTag)
            {
                realShowString = showString.Substring(0, endIndex + 1) + endTagString;
            }
            else
            {
                realShowString = showString.Substring(0, Mathf.Min(endIndex + 1, showString.Length));
            }

            yield return new WaitForSeconds(showDelayTime);
            StartCoroutine(ShowString(endIndex, needEndTag));
        }
    }

    public void OnForegroundClick()
    {
        if (isShowing == true)
        {
            DirectShowFullText();
        }
        else
        {
            if (waitingShowText.Count > 0)
            {
                ShowNextText();
            }
            else
            {
                if (UI_MainPagePanel.Instance != null)
                {
                    UI_MainPagePanel.Instance.SetCharacterActive(true);
                }
                Close();
            }
        }
    }
}
