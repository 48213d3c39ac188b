/*
 * Plays a dialogue sequence as a pop-up: it shows each line's speakers, icons and optional music,
 * types the text out character by character, and can shake the panel. Show loads the dialogue
 * entries for an id into a queue. setUI lays out the front entry and flags it for display, and
 * Update then runs its command and starts the typing coroutine, which removes the entry from the
 * queue once its text is fully shown. A tap either finishes the current line at once, moves to the
 * next entry, or ends the story and calls the finish callback with the story id.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine.EventSystems;

public class UI_StoryPopUp : MonoBehaviour, IPointerDownHandler {
    public enum state {
        DataSetting,
        TextDisplay,
        EffectVibration,
    }

    public GameObject leftCharacter;
    public GameObject rightCharacter;

    public Image leftIcon;
    public Image rightIcon;

    public Text content;
    public Text leftName;
    public Text rightName;
    public Image centerIcon;
    /// <summary>
    /// TextDisplay with showNext set makes Update start a line; EffectVibration makes Update shake
    /// the panel.
    /// </summary>
    private state currentState = state.DataSetting;
    /// <summary>
    /// The front entry is the line on screen; it is dequeued only after its text has been fully
    /// shown.
    /// </summary>
    private Queue<DialogueExcelEntity> data;
    /// <summary>
    /// Text written into content every frame; the typing coroutine makes it longer step by step.
    /// </summary>
    private string realShowString;
    /// <summary>
    /// Asks Update to start the front entry, and is cleared as soon as Update starts it.
    /// </summary>
    private bool showNext;
    /// <summary>
    /// True while a line is still being typed; a tap clears it so the next coroutine step shows the
    /// full text.
    /// </summary>
    private bool isShowing;

    /// <summary>
    /// Position captured in Show; shaking offsets the panel from it and restores it when the shake
    /// ends.
    /// </summary>
    private Vector3 oriPosition;

    private float vibrationTime;
    private float vibrationForce;

    /// <summary>
    /// 計算時間差的數值
    /// </summary>
    private float previousRealTime;

    private int storyId;

    System.Action<int> finishCallback;

    /// <summary>
    /// An id of 0 or less, or an id with no dialogue entries, ends the story at once, so the
    /// callback still runs.
    /// </summary>
    public void Show(int id, System.Action<int> finishCallback = null) {
        // 關掉震動效果
        BattleContorller.Instance.m_mainCamera.stopTremble();

        this.storyId = id;
        this.finishCallback = finishCallback;
        this.oriPosition = transform.localPosition;

        if (id <= 0) {
            storyFinish();
            return;
        }

        // Resets the timer so the first frame's delta does not include time spent while hidden.
        previousRealTime = Time.realtimeSinceStartup;
        data = new Queue<DialogueExcelEntity>(DialogueExcelManager.Instance.getDialogue(id));
        if (data.Count <= 0) {
            storyFinish();
            return;
        }

        currentState = state.DataSetting;
        gameObject.SetActive(true);
        setUI();
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void setUI() {
        if (this.data.Count <= 0) {
            storyFinish();
        }

        // Lays out the front entry without removing it. An empty or null name hides that side's
        // character, and an empty icon field keeps the previous sprite.
        DialogueExcelEntity data = this.data.Peek();
        if(data.leftName!= null && data.leftName!= string.Empty)
        {
            leftCharacter.SetActive(true);
            leftName.text = data.leftName;
        }
        else
        {
            leftCharacter.SetActive(false);
        }
                   
        if(data.leftIcon!= null && data.leftIcon!= string.Empty)
        {
            leftIcon.sprite = ImageLoader.LoadPlayerIcon(data.leftIcon);
        }
        
        if(data.rightName!= null && data.rightName!= string.Empty)
        {
            rightCharacter.SetActive(true);
            rightName.text = data.rightName;
        }
        else
        {
            rightCharacter.SetActive(false);
        }    
        
        if(data.rightIcon!= null && data.rightIcon!= string.Empty)
        {
            rightIcon.sprite = ImageLoader.LoadPlayerIcon(data.rightIcon);
        }

        if (data.centerIcon != null && data.centerIcon != string.Empty)
        {
            centerIcon.gameObject.SetActive(true);
            centerIcon.sprite = ImageLoader.LoadOtherPic(data.centerIcon);
        }
        else
        {
            centerIcon.gameObject.SetActive(false);
        }

        if (data.BGM != null && data.BGM != string.Empty)
        {
            // The BGM field must match a PlayAudioType name exactly, since Enum.Parse throws on an
            // unknown name.
            PlayAudioType type = (PlayAudioType)System.Enum.Parse(typeof(PlayAudioType), data.BGM);
            AudioManager.Instance.PlayBGM(type);
        }

        setShowString();
    }

    public void setShowString(){
        currentState = state.TextDisplay;
        showNext = true;
    }

    /// <summary>
    /// Uses real time instead of Time.deltaTime, so typing delays and shaking keep running when the
    /// time scale is zero.
    /// </summary>
    void Update() {
        // 時間差 , 僅用一次 ... 
        float deltaTime = Time.realtimeSinceStartup - previousRealTime;

        // Starts a line once per request. The command runs first, so a vibration command switches
        // the state away from TextDisplay before typing begins.
        if (currentState == state.TextDisplay && showNext) {

            realShowString = string.Empty;
            isShowing = true;
            showNext = false;

            DialogueExcelEntity d = this.data.Peek();
            if (d.command != null) {
                commandFunction(d.command);
            }

            // Starting at -1 makes the first step show the first character.
            StartCoroutine(showStringController(-1));
        }

        content.text = realShowString;

        // Example: VibrationMedium sets force 10 and time 1, so for about one second the panel
        // jumps to random offsets within ±10 on x and y, then returns to its original position.
        // The state stays EffectVibration until the next setUI.
        if (currentState == state.EffectVibration) {

            float VibrationRate = 0f;

            vibrationTime -= deltaTime;
            VibrationRate = Mathf.Max(VibrationRate, vibrationForce);

            if (vibrationTime <= 0) {
                transform.localPosition = oriPosition;
            } else {
                Vector2 x2 = Vector2.one;
                x2 *= VibrationRate;

                transform.localPosition = new Vector3(Random.Range(-x2.x, x2.x), Random.Range(-x2.y, x2.y), 0f)
                    + oriPosition;
            }
        }

        previousRealTime = Time.realtimeSinceStartup;
    }

    private void DirectShowFullText() {
        if (data.Count > 0 && isShowing)
            isShowing = false;
    }

    private void ShowNextText() {
        if (data.Count > 0)
            showNext = true;
    }

    /// <summary>
    /// Moves on one character per step, waiting 0.01 real seconds and then starting a new coroutine
    /// for the next index. When a tap has cleared isShowing, it jumps to the full text. Past the
    /// end it clears isShowing and dequeues the entry.
    /// </summary>
    private IEnumerator showStringController(int endIndex, bool needEndTag = false) {
        string showString = string.Empty + data.Peek().content;

        if (isShowing)
            endIndex++;//一個字一個字跑
        else
        {
            endIndex = showString.Length;
            realShowString = showString;
        }

        if (endIndex + 1 > showString.Length) {
            isShowing = false;
            data.Dequeue();
            yield return null;
            yield break;
        }

        string endTagString = "</color>";

        // Rich-text tags are skipped whole. A closing tag is jumped over, and an opening tag is
        // skipped up to its '>' with a closing tag added so the partial text stays balanced.
        // Example: a<color=red>b</color> shows a, then a<color=red></color>, then
        // a<color=red>b</color>, then the full string.
        if (showString[endIndex] == '<') {
            if (endIndex + endTagString.Length <= showString.Length && showString.Substring(endIndex, endTagString.Length) == endTagString) {
                endIndex += endTagString.Length - 1;
                needEndTag = false;
            } else {
                needEndTag = true;
                while (showString[endIndex] != '>' && endIndex + 2 < showString.Length) {
                    endIndex++;
                }
            }
        }

        if (needEndTag) {
            realShowString = showString.Substring(0, endIndex + 1)
            + endTagString;
        } else {
            realShowString = showString.Substring(0, endIndex + 1);
        }

        yield return StartCoroutine(WaitForRealSeconds(0.01f));
        StartCoroutine(showStringController(endIndex, needEndTag));
    }

    /// <summary>
    /// Waits in real time, so the time scale does not affect it.
    /// </summary>
    public IEnumerator WaitForRealSeconds(float time) {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time) {
            yield return null;
        }
    }

    /// <summary>
    /// Compares the front entry's command with three vibration names, where higher levels shake
    /// harder and longer; any other command changes nothing.
    /// </summary>
    public void commandFunction(string command) {
        DialogueExcelEntity d = this.data.Peek();
        if (d.command == "VibrationLow") {
            vibrationForce = 5f;
            vibrationTime = 0.5f;
            currentState = state.EffectVibration;
        } else if (d.command == "VibrationMedium") {
            vibrationForce = 10f;
            vibrationTime = 1f;
            currentState = state.EffectVibration;
        } else if (d.command == "VibrationHigh") {
            vibrationForce = 15f;
            vibrationTime = 1.5f;
            currentState = state.EffectVibration;
        }
    }

    #region UGUI EventTrigger
    /// <summary>
    /// A tap while typing only completes the current line. Otherwise it lays out the next queued
    /// entry, or ends the story when the queue is empty.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        if (isShowing) {
            DirectShowFullText();
        } else if (data.Count > 0) {
            setUI();
            ShowNextText();
        } else {
            storyFinish();
        }
    }

    public void onClickSkipButton() {
        storyFinish();
    }

    /// <summary>
    /// Hides the pop-up before calling the callback with the story id; the callback is optional.
    /// </summary>
    public void storyFinish() {
        Hide();
        if (finishCallback != null)
            finishCallback(storyId);
    }
    #endregion

    private static UI_StoryPopUp _instance;
    /// <summary>
    /// Set only in Awake, so it is null until the pop-up object has been awakened.
    /// </summary>
    public static UI_StoryPopUp Instance {
        get { return UI_StoryPopUp._instance; }
    }

    void Awake() {
        UI_StoryPopUp._instance = this;
    }
}
