/*
 * Drives the in-battle HUD as a scene singleton. Each frame it refreshes the clock, the wave
 * counter, queued skill-name popups and the enemy on-hit tip from BattleContorller state. It also
 * exposes entry points the battle flow calls for the opening slide-in, warnings, wave banners,
 * fever, pause, and the times-up, game-over and victory endings. The timed endings are coroutines
 * that share one m_timeCounter: an ...Initialize call resets the counter and clears the matching
 * finish flag, then a start... call runs the coroutine, which calls onClicked_FinishGame at its
 * end. Animator-driven banners report completion through an EndStateBehavior m_onEnd callback that
 * sets a flag callers poll through the Is...Finish properties, and battle speed is applied as
 * Time.timeScale and saved per mode into client player data.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// UI顯示方法集合
/// </summary>
public class IngameUIController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance returns the instance that awoke last, or
    /// null once it is destroyed.
    /// </summary>
    private static IngameUIController m_instance;

    //for Animation
    public RectTransform m_backgroundPanel;
    /// <summary>
    /// Pushed below its laid-out position by its own height in beginGameInitialize;
    /// m_backgroundPanel is moved to that same position, which is derived from this panel rather
    /// than from the background's own rect.
    /// </summary>
    public RectTransform m_gemPanel;
    /// <summary>
    /// Raised above its laid-out position by its own height in beginGameInitialize.
    /// </summary>
    public RectTransform m_uiPanelUp;
    /// <summary>
    /// Shown or hidden by changePause.
    /// </summary>
    public RectTransform m_uiPanelPause;
    /// <summary>
    /// Disabled in beginGameInitialize and re-enabled by OnBeginGameEnd, so HUD input stays blocked
    /// during the opening animation; closeAllUI deactivates its whole GameObject instead.
    /// </summary>
    public GraphicRaycaster m_rayCaster;
    /// <summary>
    /// Main HUD animator, driven by the Enter, Exit, ReEnter, ReadyToFever, Fever and FeverEnd
    /// triggers; startBeginGame hooks its EndStateBehavior.
    /// </summary>
    public Animator ingameUIAnimator;

    /// <summary>
    /// Moved up by its own height in endGameTimesUpInitialize, then slid back down by the first
    /// phase of timesUp.
    /// </summary>
    public RectTransform m_timesUpPanel;
    /// <summary>
    /// Faded from transparent to half-transparent black in the second phase of timesUp.
    /// </summary>
    public Image m_timesUpBg;

    /// <summary>
    /// Faded from alpha 0 to 1 by gameOver.
    /// </summary>
    public CanvasGroup m_gameOver;

    /// <summary>
    /// Faded from alpha 0 to 1 by victory.
    /// </summary>
    public CanvasGroup m_victory;

    /// <summary>
    /// Indexed in parallel with starTextList by changePause for three star rules, so both lists
    /// need at least three entries.
    /// </summary>
    public List<Image> starImageList = new List<Image>();

    public List<Text> starTextList = new List<Text>();

    /// <summary>
    /// The three warning panels below share m_isWarningFinish; each end callback hides its own
    /// panel and sets that flag.
    /// </summary>
    public Animator m_warningPanel;
    public Animator m_raidWarningPanel;
    public Animator m_bigWarningPanel;

    /// <summary>
    /// Written outside RealPVP; in RealPVP m_clockObj is hidden and m_realPvpClock is written
    /// instead.
    /// </summary>
    public Text m_clock;
    public GameObject m_clockObj;
    public Text m_realPvpClock;

    /// <summary>
    /// Its parent is hidden in PVP, SummitPVP and RealPVP, so m_wave needs a parent object.
    /// </summary>
    public Text m_wave;
    public GameObject elementIcon;

    /// <summary>
    /// Banner played by StartWaveInfo and hidden by OnWaveInfoFinish.
    /// </summary>
    public Animator m_waveInfo;
    public Text m_waveInfoText;

    /// <summary>
    /// Stage-start banner, activated by beginGameInitialize only when stage data is available.
    /// </summary>
    public Animator m_stageStart;
    public Text m_stageName;
    public Image m_chapterSprite;

    /// <summary>
    /// Instantiated once per queued popup in chaSkillUpdate; a null prefab leaves the queue
    /// untouched.
    /// </summary>
    public ChaSkillController chaSkillPrefab;
    public RectTransform chaSkillContainer;
    /// <summary>
    /// Local-space distance each existing popup of a side is pushed up when a new one arrives; with
    /// 2 and three popups, the oldest sits at y=4, the next at y=2 and the newest at y=0.
    /// </summary>
    public float chaSkillDeltaY = 2f;

    /// <summary>
    /// Shown by tipUpdate by activating its GameObject and hidden through the TipOut trigger.
    /// </summary>
    public Animator tipAnimator;
    public Text tipText;

    /// <summary>
    /// Disabled in Start, activated by StartFeverCountDown and disabled again by EndFever.
    /// </summary>
    public GameObject feverEffect;

    //fever下雨
    public GameObject feverRainEffect;

    //fever倒數的倒數
    public Animator feverStartEffect;

    public GameObject cutInInfo;

    public GameObject cutInBack;

    /// <summary>
    /// Hidden by default in beginGameInitialize and shown only for early stages of one configured
    /// episode.
    /// </summary>
    public GameObject tutorialButton;
    public GameObject tutorialPicture;

    /// <summary>
    /// Handed out by GetBigHPBar only while it is inactive.
    /// </summary>
    public HPBarControl bigHpBarObj;

    public Text pauseResumeText, pauseRetireText;

    public GameObject starContentObj;
    public Text starTitleText;
    /// <summary>
    /// Picked per star rule in changePause by whether the rule is currently met.
    /// </summary>
    public Sprite emptyStarSprite, fullStarSprite;

    /// <summary>
    /// Laid-out position captured in beginGameInitialize before the gem panel is offset.
    /// </summary>
    private Vector3 m_gemPanelOrigPos = Vector3.zero;

    private Vector3 m_uiPanelUpOrigPos = Vector3.zero;

    /// <summary>
    /// Resting position captured by endGameTimesUpInitialize; the first phase of timesUp ends with
    /// the panel back here.
    /// </summary>
    private Vector3 m_timesUpPanelOrigPos = Vector3.zero;

    /// <summary>
    /// Elapsed seconds shared by the timesUp, gameOver and victory coroutines; the initialize
    /// methods and OnBeginGameEnd reset it, and two coroutines running together would both add
    /// Time.deltaTime to it.
    /// </summary>
    private float m_timeCounter = 0.0f;

    /// <summary>
    /// Each finish flag is cleared when its sequence starts and set when the matching animation
    /// callback or coroutine ends; callers read them through the properties below.
    /// </summary>
    private bool m_isBeginGameFinish = false;

    private bool m_isTimesUpFinish = false;

    private bool m_isGameOverFinish = false;

    /// <summary>
    /// Shared by all three warning kinds, so it tracks whichever warning was started or ended last.
    /// </summary>
    private bool m_isWarningFinish = false;

    private bool m_isWaveInfoFinish = false;

    /// <summary>
    /// True from when a tip is shown until all enemies are gone, so tipUpdate neither reshows nor
    /// rehides the tip every frame.
    /// </summary>
    private bool isShowingTip = false;

    /// <summary>
    /// Filled by unlimitSkillCast; chaSkillUpdate turns at most one entry into a popup per frame.
    /// </summary>
    private Queue<DorvimexTuple<BattleUnitController, string>> waitingShowString = 
        new Queue<DorvimexTuple<BattleUnitController, string>>();

    /// <summary>
    /// Live popups per side (key 0 for the player camp, 1 for any other camp), ordered oldest
    /// first; RemoveText takes entries out.
    /// </summary>
    private Dictionary<int, LinkedList<ChaSkillController>> chaSkillQueueList = new Dictionary<int, LinkedList<ChaSkillController>>();

    public Text battleSpeedText;
    
    public Button battleSpeedButton;

    public GameObject battleSpeedLock;

    public Button autoButton, pauseButton, feverButton;

    public GameObject realPVPDefenceButton;

    /// <summary>
    /// Value applied as Time.timeScale; Start replaces it with a saved or fixed speed.
    /// </summary>
    private float battleSpeed = 1f;

    public static IngameUIController Instance
    {
        get { return m_instance; }
    }

    public bool IsBeginGameFinish
    {
        get { return m_isBeginGameFinish; }
    }

    public bool IsTimesUpFinish
    {
        get { return m_isTimesUpFinish; }
    }

    public bool IsGameOverFinish
    {
        get { return m_isGameOverFinish; }
    }

    public bool IsWarningFinish
    {
        get { return m_isWarningFinish; }
    }

    public bool IsWaveInfoFinish
    {
        get { return m_isWaveInfoFinish; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    private void Start()
    {
        
        starTitleText.text = PanelContentExcelManager.GetContentText("Ingame_StarTitle");

        pauseResumeText.text = PanelContentExcelManager.GetContentText("Ingame_Resume");
        pauseRetireText.text = PanelContentExcelManager.GetContentText("Ingame_Retire");

        // Only locks the speed button; the speed itself is set by the branch below regardless of
        // the lock.
        CheckIsAbleToUseSpeedButton();

        initButton();

        feverEffect.SetActive(false);
        feverRainEffect.SetActive(false);
        
        // CoopFight and RealPVP always run at 1x, and SetBattleSpeed skips saving for them; PVP
        // and SummitPVP restore their own saved speed, while every other mode restores the general
        // one.
        if(BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight || 
           BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            //不存檔，禁用加速
            SetBattleSpeed(1f);

        }
        else
        {
            if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP ||
                BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP)
            {
                SetBattleSpeed(DataManager.Instance.clientPlayerData.PVPBattleSpeed);
            }
            else
            {
                SetBattleSpeed(DataManager.Instance.clientPlayerData.BattleSpeed);
            }
        }
    }

    private void initButton()
    {
        // NormalFight is in this set, but the branch below decides its auto button separately.
        HashSet<BattleContorller.GameMode> autoButtonShowMode = new HashSet<BattleContorller.GameMode>();
        {
            autoButtonShowMode.Add(BattleContorller.GameMode.NormalFight);
            autoButtonShowMode.Add(BattleContorller.GameMode.FarQuest);
            autoButtonShowMode.Add(BattleContorller.GameMode.GuildDungeon);
            autoButtonShowMode.Add(BattleContorller.GameMode.InfinityTest);
        };

        if(BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.NormalFight)
        {
            // In NormalFight the auto button is hidden whenever any battle tutorial entry triggers
            // on the current stage ID.
            autoButton.gameObject.SetActive(!BattleTutorialExcelManager.Instance.GetList.Exists(b => b.triggerStageId == BattleContorller.Instance.normalFightData.stageData.ID));
        }
        else
        {
            autoButton.gameObject.SetActive(autoButtonShowMode.Contains(BattleContorller.Instance.m_gameMode));
        }

        // Same modes as the auto set plus PVP and SummitPVP.
        HashSet<BattleContorller.GameMode> pauseButtonShowMode = new HashSet<BattleContorller.GameMode>();
        {
            pauseButtonShowMode.Add(BattleContorller.GameMode.NormalFight);
            pauseButtonShowMode.Add(BattleContorller.GameMode.FarQuest);
            pauseButtonShowMode.Add(BattleContorller.GameMode.GuildDungeon);
            pauseButtonShowMode.Add(BattleContorller.GameMode.InfinityTest);
            pauseButtonShowMode.Add(BattleContorller.GameMode.PVP);
            pauseButtonShowMode.Add(BattleContorller.GameMode.SummitPVP);
        };
        pauseButton.gameObject.SetActive(pauseButtonShowMode.Contains(BattleContorller.Instance.m_gameMode));

        HashSet<BattleContorller.GameMode> feverButtonShowMode = new HashSet<BattleContorller.GameMode>();
        {
            feverButtonShowMode.Add(BattleContorller.GameMode.NormalFight);
            feverButtonShowMode.Add(BattleContorller.GameMode.FarQuest);
            feverButtonShowMode.Add(BattleContorller.GameMode.GuildDungeon);
            feverButtonShowMode.Add(BattleContorller.GameMode.InfinityTest);
        };
        feverButton.gameObject.SetActive(feverButtonShowMode.Contains(BattleContorller.Instance.m_gameMode));

        //----------------
        var realPVPModeArr = new HashSet<BattleContorller.GameMode>();
        // The defence button is shown only in RealPVP.
        realPVPModeArr.Add(BattleContorller.GameMode.RealPVP);

        realPVPDefenceButton.SetActive(realPVPModeArr.Contains(BattleContorller.Instance.m_gameMode));
    }

    //用來檢察不可使用2倍速的兩種情況 - 非玩家 、 玩家關卡未完成
    private void CheckIsAbleToUseSpeedButton()
    {
        // Battles started from the fake-data scene skip every check, leaving the button as laid
        // out.
        if (BattleContorller.Instance.comeFromScene == SceneName.Temp_FakeData.ToString())
        {
            return;
        }

        bool isAbleToSwitchSpeed = true;

        if (BattleContorller.Instance != null)
        {
            // CoopFight and RealPVP always lock the speed button.
            if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight
                || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
            {
                isAbleToSwitchSpeed = false;
            }
        }


        //情況2：stage not cleared yet cannot switch speed
        if (isAbleToSwitchSpeed && GameDefinitions.Instance.SPEED_BUTTON_OPEN_STAGE != null)
        {
            // When a gate stage is configured, the button stays usable while playing that stage
            // itself, and otherwise only once the player has cleared it.
            string stageID = GameDefinitions.Instance.SPEED_BUTTON_OPEN_STAGE;

            //Return when Special Stage
            if (BattleContorller.Instance != null
                && BattleContorller.Instance.normalFightData != null
                && BattleContorller.Instance.normalFightData.id == stageID
                )
            {
                // Leaving here keeps the button usable for the gate stage.
                return;
            }
            
            //Only when DataManager and its PlayerData exist
            if(DataManager.Instance != null
                &&DataManager.Instance.GetPlayerData != null
                )
            {
                //Normal Case
                CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(stageID);
                // Any progress other than cleared locks the button; if DataManager or its player
                // data is missing, the earlier result stands.
                StageProgressState progressState = DataManager.Instance.GetPlayerData.checkStageProgress(stage);

                //玩家可能還沒打到該關 or 打到一半
                isAbleToSwitchSpeed = progressState == StageProgressState.cleared;
            }
        }

        // The method only locks; it never re-enables a button that was made non-interactable
        // earlier.
        if (!isAbleToSwitchSpeed)
        {
            battleSpeedButton.interactable = false;
            battleSpeedLock.SetActive(true);
        }
    }

    private void Update()
    {
        // Each of these per-frame updates reads the current BattleContorller state directly.
        gameClockUpdate();

        gameWaveUpdate();

        chaSkillUpdate();

        tipUpdate();
    }

    private void tipUpdate()
    {
        if (BattleContorller.Instance == null)
        {
            return;
        }

        // The tip shows the first enemy whose onHitPassive yields a non-empty string; the break
        // stops at that enemy even when a tip is already visible.
        if (BattleContorller.Instance.BattleEnemyList.Count > 0)
        {
            //需要show tip
            foreach (var p in BattleContorller.Instance.BattleEnemyList)
            {
                if (p.onHitPassive != null && p.onHitPassive.GetString() != string.Empty)
                {
                    // Both checks must pass, so a tip whose object is still active after TipOut is
                    // not replaced until the object turns inactive.
                    if (!isShowingTip && !tipAnimator.gameObject.activeSelf)
                    {
                        isShowingTip = true;

                        tipText.text = p.onHitPassive.GetString();

                        //防止animator沒有觸發進入原始層 手動active
                        tipAnimator.gameObject.SetActive(true);
                    }

                    break;
                }
            }
        }
        else
        {
            //隱藏 tip
            if (isShowingTip)
            {
                // The tip is cleared only when no enemies remain; while any enemy is alive the
                // shown text stays as it was.
                if(tipText != null)
                {
                    tipText.text = string.Empty;
                }

                tipAnimator.SetTrigger("TipOut");

                isShowingTip = false;
            }
        }
    }

    private void chaSkillUpdate()
    {
        // One popup is created per frame, so a burst of casts appears over consecutive frames.
        if (chaSkillPrefab != null && waitingShowString.Count > 0)
        {
            var tuple = waitingShowString.Dequeue();

            // After parenting, local position and scale are reset so each new popup starts at the
            // container origin at unit scale.
            var cha_go = GameObject.Instantiate(this.chaSkillPrefab.gameObject);
            var cha = cha_go.GetComponent<ChaSkillController>();

            cha.transform.SetParent(this.chaSkillContainer);
            cha.transform.localPosition = Vector3.zero;
            cha.transform.localScale = Vector3.one;

            // Player-camp casters go to group 0 and all others to group 1; each group stacks
            // independently.
            var groupID = (tuple.item1.BattleUnitCamp == TeamType.GetPlayer) ? 0 : 1;

            Sprite headIcon = null;
            // Units without heroData get a null head icon.
            if(tuple.item1.Unit.Data.heroData != null)
            {
                headIcon = ImageLoader.LoadPlayerIcon("shero" + tuple.item1.Unit.Data.heroData.heroId);
            }

            cha.Init(headIcon, tuple.item2, groupID);


            //位移處理
            if (!this.chaSkillQueueList.ContainsKey(groupID))
            {
                // The first popup of a group has nothing above it to push.
                this.chaSkillQueueList.Add(groupID, new LinkedList<ChaSkillController>());
            }
            else
            {
                //將已有的往上拉
                foreach (var item in this.chaSkillQueueList[groupID])
                {
                    // With chaSkillDeltaY 2, popups at y=0 and y=2 move to 2 and 4 before the new
                    // popup is added at 0.
                    item.transform.localPosition = item.transform.localPosition + new Vector3(0, this.chaSkillDeltaY, 0);
                }
            }

            // Appended last, keeping the list ordered oldest first.
            this.chaSkillQueueList[groupID].AddLast(cha);
        }
    }

    public void closeAllUI()
    {
        // Deactivates the raycaster's whole GameObject, whereas beginGameInitialize and
        // OnBeginGameEnd only toggle the component.
        m_rayCaster.gameObject.SetActive(false);
    }
    
    private void gameClockUpdate()
    {
        if(BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.RealPVP)
        {
            if (m_clock != null)
            {
                m_clockObj.gameObject.SetActive(true);

                // Format "00.0" pads to two integer digits, so 7.4 seconds shows as "07.4"; at 10
                // seconds or less the text turns red, above that white.
                m_clock.text = BattleContorller.Instance.GameTime.ToString("00.0");
                if (BattleContorller.Instance.GameTime <= 10f)
                {
                    m_clock.color = Color.red;
                }
                else
                {
                    m_clock.color = Color.white;
                }
            }
        }
        else
        {
            // RealPVP hides the regular clock and writes the same time to its own text.
            m_clockObj.gameObject.SetActive(false);
            if (m_realPvpClock != null)
            {
                m_realPvpClock.text = BattleContorller.Instance.GameTime.ToString("00.0");
                if (BattleContorller.Instance.GameTime <= 10f)
                {
                    m_realPvpClock.color = Color.red;
                }
                else
                {
                    m_realPvpClock.color = Color.white;
                }
            }
        }
    }

    private void gameWaveUpdate()
    {
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP
            || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP
            || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            // Wave display and element icon are hidden in all three PVP modes.
            m_wave.transform.parent.gameObject.SetActive(false);
            elementIcon.SetActive(false);
            return;
        }

        if (m_wave != null)
        {
            var battleContorller = BattleContorller.Instance;

            // A current wave past MaxWave shows "???"; otherwise wave 2 of 5 shows "2 / 5".
            if (battleContorller.CurrentWave > battleContorller.MaxWave)
            {
                m_wave.text = "???";
            }
            else
            {
                m_wave.text = battleContorller.CurrentWave + " / " + battleContorller.MaxWave;
            }
        }
    }

    //------------------
    private IEnumerator timesUp(float time)
    {
        // Two phases, each lasting time seconds: the panel slides down, then the background fades
        // in.
        bool end = false;
        while (end == false)
        {
            if (m_timeCounter >= time)
            {
                m_timesUpPanel.position = new Vector3(m_timesUpPanelOrigPos.x, m_timesUpPanelOrigPos.y, m_timesUpPanelOrigPos.z);
                m_timeCounter = 0;
                end = true;
            }
            else
            {
                // The Lerp factor falls from 1 to 0 as the counter grows, so the panel starts one
                // panel height above rest and settles on it; with time 1 and counter 0.25, the
                // factor is 0.75 and the panel sits 75% of its height above rest.
                float panelY = Mathf.Lerp(m_timesUpPanelOrigPos.y, m_timesUpPanelOrigPos.y + m_timesUpPanel.rect.height, (float)(time - m_timeCounter) / (float)time);

                m_timesUpPanel.position = new Vector3(m_timesUpPanelOrigPos.x, panelY, m_timesUpPanelOrigPos.z);
            }

            // The counter advances only after the yield, so the first frame of each phase uses the
            // value left by the reset.
            yield return null;

            m_timeCounter += Time.deltaTime;
        }

        // The counter was reset to 0 at the end of phase one, so phase two times itself from zero.
        end = false;

        while (end == false)
        {
            if (m_timeCounter >= time)
            {
                m_timesUpBg.color = new Color(0f, 0f, 0f, 0.5f);
                m_timeCounter = 0;
                end = true;
            }
            else
            {
                // The factor again falls from 1 to 0, so alpha rises from 0 toward 0.5; with time
                // 1 and counter 0.5 the alpha is 0.25.
                float alpha = Mathf.Lerp(0.5f, 0f, (time - m_timeCounter) / (float)time);

                m_timesUpBg.color = new Color(0f, 0f, 0f, alpha);
            }

            yield return null;

            m_timeCounter += Time.deltaTime;
        }

        // Times up ends the battle as a loss before the finish flag is raised.
        BattleContorller.Instance.onClicked_FinishGame(isWin: false);

        m_isTimesUpFinish = true;

        yield return null;
    }

    private IEnumerator gameOver(float time)
    {
        bool end = false;
        while (end == false)
        {
            if (m_timeCounter >= time)
            {
                m_gameOver.alpha = 1f;
                m_timeCounter = 0;
                end = true;
            }
            else
            {
                // Alpha rises from 0 to 1; with time 1 and counter 0.25 the factor is 0.75, giving
                // alpha 0.25.
                float alpha = Mathf.Lerp(1f, 0f, (time - m_timeCounter) / (float)time);

                m_gameOver.alpha = alpha;
            }

            yield return null;

            m_timeCounter += Time.deltaTime;
        }

        BattleContorller.Instance.onClicked_FinishGame(isWin: false);

        m_isGameOverFinish = true;

        yield return null;
    }

    private IEnumerator victory(float time)
    {
        bool end = false;
        while (end == false)
        {
            if (m_timeCounter >= time)
            {
                m_victory.alpha = 1f;
                m_timeCounter = 0;
                end = true;
            }
            else
            {
                float alpha = Mathf.Lerp(1f, 0, (time - m_timeCounter) / (float)time);

                m_victory.alpha = alpha;
            }

            yield return null;

            m_timeCounter += Time.deltaTime;
        }

        BattleContorller.Instance.onClicked_FinishGame(isWin: true);

        // Victory raises the same flag as game over, so callers wait on IsGameOverFinish for
        // either ending.
        m_isGameOverFinish = true;

        yield return null;
    }

    public void beginGameInitialize(BattleContorller.GameMode gameMode)
    {
        //因為animation會對m_rayCaster 做enable
        m_rayCaster.enabled = false;

        // The gem panel's resting position is captured here before moving, so this must run before
        // the Enter animation that brings the panels in.
        m_gemPanelOrigPos = m_gemPanel.position;
        m_gemPanel.position = new Vector3(m_gemPanelOrigPos.x, m_gemPanelOrigPos.y - m_gemPanel.rect.height, m_gemPanelOrigPos.z);
        m_backgroundPanel.position = new Vector3(m_gemPanelOrigPos.x, m_gemPanelOrigPos.y - m_gemPanel.rect.height, m_gemPanelOrigPos.z);

        m_uiPanelUpOrigPos = m_uiPanelUp.position;
        m_uiPanelUp.position = new Vector3(m_uiPanelUpOrigPos.x, m_uiPanelUpOrigPos.y + m_uiPanelUp.rect.height, m_uiPanelUpOrigPos.z);

        // Cleared so a later timed sequence starts from zero.
        m_timeCounter = 0f;

        m_isBeginGameFinish = false;

        tutorialButton.SetActive(false);

        // Only these four modes show the gem panel and stage banner; PVP and SummitPVP hide the
        // gem panel, and any other mode leaves it as laid out.
        if (gameMode == BattleContorller.GameMode.NormalFight ||
            gameMode == BattleContorller.GameMode.InfinityTest ||
            gameMode == BattleContorller.GameMode.FarQuest ||
            gameMode == BattleContorller.GameMode.GuildDungeon)
        {

            m_gemPanel.gameObject.SetActive(true);

            if (m_stageName != null)
            {
                switch (gameMode)
                {
                    case BattleContorller.GameMode.InfinityTest:
                    case BattleContorller.GameMode.NormalFight:
                    case BattleContorller.GameMode.GuildDungeon:
                        {
                            if (BattleContorller.Instance.normalFightData != null)
                            {
                                m_stageName.text = BattleContorller.Instance.normalFightData.stageData.getName;
                                m_chapterSprite.gameObject.SetActive(true);
                                m_chapterSprite.sprite = ImageLoader.LoadOtherPic(BattleContorller.Instance.normalFightData.chapterData.picture);

                                m_stageStart.gameObject.SetActive(true);

                                if (BattleContorller.Instance.normalFightData.episodeId ==
                                    GameDefinitions.Instance.INGAME_TUTORIAL_BUTTON_EPISODE)
                                {
                                    // Both chapterId and stageId must be at or below their limits;
                                    // with limits of chapter 1 and stage 3, chapter 1 stage 2
                                    // shows the button but chapter 1 stage 4 does not.
                                    if (BattleContorller.Instance.normalFightData.chapterData.chapterId <=
                                        GameDefinitions.Instance.INGAME_TUTORIAL_BUTTON_CHAPTER
                                        &&
                                        BattleContorller.Instance.normalFightData.stageData.stageId <=
                                        GameDefinitions.Instance.INGAME_TUTORIAL_BUTTON_STAGE
                                        )
                                    {
                                        tutorialButton.SetActive(true);
                                    }
                                    else
                                    {
                                        tutorialButton.SetActive(false);
                                    }
                                }
                                else
                                {
                                    tutorialButton.SetActive(false);
                                }
                            }
                            else
                            {
                                // Without normal-fight data, the stage name, chapter picture and
                                // start banner are all hidden.
                                m_stageName.gameObject.SetActive(false);
                                m_chapterSprite.gameObject.SetActive(false);
                                m_stageStart.gameObject.SetActive(false);
                            }

                            break;
                        }
                    case BattleContorller.GameMode.FarQuest:
                        {
                            // FarQuest shows a localized prefix followed directly by the progress
                            // value.
                            m_stageName.text = PanelContentExcelManager.GetContentText("FarQuest") + BattleContorller.Instance.farQuestFightData.farQuestProgress;
                            // The sprite is assigned but the image stays hidden in FarQuest.
                            m_chapterSprite.gameObject.SetActive(false);
                            m_chapterSprite.sprite = ImageLoader.LoadOtherPic("chapterPic3");
                            m_stageStart.gameObject.SetActive(true);

                            break;
                        }
                    default:
                        {

                            break;
                        }
                }

                // Any branch that left no sprite hides the chapter image.
                if (m_chapterSprite.sprite == null)
                {
                    m_chapterSprite.gameObject.SetActive(false);
                }
            }

        }
        else if (gameMode == BattleContorller.GameMode.PVP ||
                 gameMode == BattleContorller.GameMode.SummitPVP)
        {

            m_gemPanel.gameObject.SetActive(false);
        }
    }

    public void startBeginGame(float time)
    {
        // Timing comes from the Enter animation itself; m_onEnd is set before the trigger so
        // OnBeginGameEnd runs when that state ends.
        var behaviour = ingameUIAnimator.GetBehaviour<EndStateBehavior>();

        behaviour.m_onEnd = OnBeginGameEnd;

        ingameUIAnimator.SetTrigger("Enter");
    }

    public void StartFeverCountDown()
    {
        feverEffect.SetActive(true);

        //倒數動畫
        feverStartEffect.gameObject.SetActive(true);
        // When the countdown animation ends, OnFeverStartEffectEnd hides it and hands over to
        // EnergyBarController.
        feverStartEffect.GetBehaviour<EndStateBehavior>().m_onEnd = OnFeverStartEffectEnd;
    }

    public void EndFever()
    {
        ingameUIAnimator.SetTrigger("FeverEnd");
        feverEffect.SetActive(false);
        feverRainEffect.SetActive(false);
    }

    public void RealFeverStart()
    {
        ingameUIAnimator.SetTrigger("Fever");
        // Rain stays on until EndFever turns it and feverEffect off.
        feverRainEffect.SetActive(true);
    }

    private void OnFeverStartEffectEnd()
    {
        feverStartEffect.gameObject.SetActive(false);
        EnergyBarController.Instance.OnFeverStartAnimationEnd();
    }

    public void ReadyToFever()
    {
        ingameUIAnimator.SetTrigger("ReadyToFever");        
    }

    public void UIExit()
    {

        ingameUIAnimator.SetTrigger("Exit");
    }

    public void UIReEnter()
    {
        ingameUIAnimator.SetTrigger("ReEnter");
    }

    private void OnBeginGameEnd()
    {
        m_isBeginGameFinish = true;

        // Restores the input that beginGameInitialize blocked for the opening animation.
        m_rayCaster.enabled = true;

        m_timeCounter = 0f;
    }

    public void endGameTimesUpInitialize()
    {
        m_timesUpPanel.gameObject.SetActive(true);

        // Must run before startTimesUp, which slides the panel back to this recorded position.
        m_timesUpPanelOrigPos = m_timesUpPanel.position;

        m_timesUpPanel.position = new Vector3(m_timesUpPanelOrigPos.x, m_timesUpPanelOrigPos.y + m_timesUpPanel.rect.height, m_timesUpPanelOrigPos.z);

        // Starts fully transparent so the second phase of timesUp can fade it in.
        m_timesUpBg.color = new Color(0f, 0, 0, 0f);

        m_timeCounter = 0f;

        m_isTimesUpFinish = false;
    }

    public void endGameTimesUpReset()
    {
        m_timesUpPanel.gameObject.SetActive(false);
    }

    public void startTimesUp(float time)
    {
        StartCoroutine(timesUp(time));
    }

    public void endGameOverInitialize()
    {
        m_gameOver.gameObject.SetActive(true);

        // Starts hidden so the gameOver coroutine can fade it in.
        m_gameOver.alpha = 0f;

        m_timeCounter = 0f;

        m_isGameOverFinish = false;
    }

    public void endGameOverReset()
    {
        m_gameOver.gameObject.SetActive(false);
    }

    public void startGameOver(float time)
    {
        StartCoroutine(gameOver(time));
    }

    public void endVictoryInitialize()
    {
        m_victory.gameObject.SetActive(true);

        // Starts hidden so the victory coroutine can fade it in.
        m_victory.alpha = 0f;

        m_timeCounter = 0f;

        m_isGameOverFinish = false;
    }

    public void endVictoryReset()
    {
        m_victory.gameObject.SetActive(false);
    }

    public void startVictory(float time)
    {
        StartCoroutine(victory(time));
    }

    //王族來襲
    public void startWarning()
    {
        m_isWarningFinish = false;

        // Each warning start also clears the game-over flag.
        m_isGameOverFinish = false;

        m_warningPanel.gameObject.SetActive(true);

        EndStateBehavior behaviour = m_warningPanel.GetBehaviour<EndStateBehavior>();
        // GetBehaviour returns the first EndStateBehavior on the animator; its callback is
        // reassigned on every start.
        behaviour.m_onEnd = OnWarningFinish;
    }
    public void OnWarningFinish()
    {
        m_warningPanel.gameObject.SetActive(false);

        m_isWarningFinish = true;
    }

    //外敵入侵
    public void startRaidWarning()
    {
        m_isWarningFinish = false;

        m_isGameOverFinish = false;

        m_raidWarningPanel.gameObject.SetActive(true);

        EndStateBehavior behaviour = m_raidWarningPanel.GetBehaviour<EndStateBehavior>();
        behaviour.m_onEnd = OnRaidWarningFinish;
    }

    //BOSS來襲
    public void startBigWarning()
    {
        m_isWarningFinish = false;

        m_isGameOverFinish = false;

        m_bigWarningPanel.gameObject.SetActive(true);

        EndStateBehavior behaviour = m_bigWarningPanel.GetBehaviour<EndStateBehavior>();
        behaviour.m_onEnd = OnBigWarningFinish;
    }

    public void OnRaidWarningFinish()
    {
        m_raidWarningPanel.gameObject.SetActive(false);

        m_isWarningFinish = true;
    }

    public void OnBigWarningFinish()
    {
        m_bigWarningPanel.gameObject.SetActive(false);

        m_isWarningFinish = true;
    }

    public void StartWaveInfo()
    {
        if(BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP
            || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP
            || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            // PVP modes report the banner as finished at once, so a caller waiting on
            // IsWaveInfoFinish continues without a banner.
            m_isWaveInfoFinish = true;

            return;
        }

        m_isWaveInfoFinish = false;

        // Same "???" rule as the per-frame wave counter.
        if(BattleContorller.Instance.CurrentWave > BattleContorller.Instance.MaxWave)
        {
            m_waveInfoText.text = "???";
        }
        else
        {
            m_waveInfoText.text = BattleContorller.Instance.CurrentWave + " / " + BattleContorller.Instance.MaxWave;
        }

        m_waveInfo.gameObject.SetActive(true);

        EndStateBehavior behaviour = m_waveInfo.GetBehaviour<EndStateBehavior>();
        behaviour.m_onEnd = OnWaveInfoFinish;
    }

    public void OnWaveInfoFinish()
    {
        m_waveInfo.gameObject.SetActive(false);

        m_isWaveInfoFinish = true;
    }

    public void changePause(bool isPause)
    {
        m_uiPanelPause.gameObject.SetActive(isPause);
        if (isPause)
        {
            // Star rules are shown only when normal-fight data exists and the mode is not
            // GuildDungeon; otherwise the star section is hidden.
            if(BattleContorller.Instance.normalFightData != null && BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.GuildDungeon)
            {
                var stage = BattleContorller.Instance.normalFightData.stageData;
                if (stage != null)
                {
                    var starList = new List<DorvimexTuple<bool, string>>();
                    // Each entry pairs whether the rule is met right now with its display text, in
                    // rule order 1 to 3.
                    starList.Add(new DorvimexTuple<bool, string>(BattleStarManager.Instance.computeStar(stage.campaignStarRule1), stage.campaignStarRule1.getDisplayString));
                    starList.Add(new DorvimexTuple<bool, string>(BattleStarManager.Instance.computeStar(stage.campaignStarRule2), stage.campaignStarRule2.getDisplayString));
                    starList.Add(new DorvimexTuple<bool, string>(BattleStarManager.Instance.computeStar(stage.campaignStarRule3), stage.campaignStarRule3.getDisplayString));
                    for (int i = 0; i < starList.Count; i++)
                    {
                        starImageList[i].sprite = starList[i].item1 ? fullStarSprite : emptyStarSprite;
                        starTextList[i].text = starList[i].item2;
                    }
                    starContentObj.SetActive(true);
                }
                else
                {
                    starContentObj.SetActive(false);
                }
            }
            else
            {
                starContentObj.SetActive(false);
            }
        }
    }

    public void onClickTutorial()
    {
        // Ignored once the battle has any end state; otherwise it toggles the tutorial picture.
        if (BattleContorller.Instance.EndState == BattleContorller.EndGameState.NONE)
        {
            if (tutorialPicture.activeSelf)
            {
                tutorialPicture.SetActive(false);

                BattleContorller.Instance.pause(false);
            }
            else
            {
                tutorialPicture.SetActive(true);

                BattleContorller.Instance.pause(false);
            }
        }
    }

    public void unlimitSkillCast(BattleUnitController caster, string skillName)
    {
        // Only queues the request; the popup appears on a later frame through chaSkillUpdate.
        this.waitingShowString.Enqueue(new DorvimexTuple<BattleUnitController, string>(caster, skillName));
    }

    public void RemoveText(ChaSkillController csc)
    {
        // The group's list exists for any popup created by chaSkillUpdate, since that method adds
        // it before appending.
        this.chaSkillQueueList[csc.GetGroupID()].Remove(csc);
        Destroy(csc.gameObject);
    }

    public void ChangeBattleSpeed()
    {
        // Cycles the speed; with a delta of 0.5 and a max of 2, presses give 1.5, 2, then 2.5
        // exceeds the max and wraps to 1.
        battleSpeed += GameDefinitions.Instance.BATTLE_SPEED_DELTA;

        if (battleSpeed > GameDefinitions.Instance.BATTLE_SPEED_MAX)
        {
            battleSpeed = 1f;
        }
        
        //保存
        SetBattleSpeed(battleSpeed);
    }

    //Set用 Change會根據msas去做1 1.5 2計算
    public void SetBattleSpeed(float battleSpeed)
    {
        this.battleSpeed = battleSpeed;

        // Shown as "x" plus the float, for example "x1.5".
        battleSpeedText.text = "x" + battleSpeed.ToString();

        //關卡外不存速度選擇
        if(BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight
            || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            //不存檔 乖乖開1倍速
        }
        else
        {
            //存檔fine
            if (BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.PVP &&
                BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.SummitPVP)
            {
                DataManager.Instance.clientPlayerData.BattleSpeed = battleSpeed;
            }
            else
            {
                DataManager.Instance.clientPlayerData.PVPBattleSpeed = battleSpeed;
            }

            // Every call outside CoopFight and RealPVP writes the cache, including the call made
            // from Start.
            DataManager.Instance.saveClientCacheData();
        }

        // Time.timeScale also scales Time.deltaTime, so the timed ending coroutines run
        // proportionally faster at higher speeds.
        Time.timeScale = battleSpeed;
    }

    public void ResetBattleSpeed()
    {
        // A speed above the configured max falls back to 1; the result is then reapplied and saved
        // like any other change.
        if (battleSpeed > GameDefinitions.Instance.BATTLE_SPEED_MAX)
        {
            battleSpeed = 1f;
        }

        //保存
        SetBattleSpeed(battleSpeed);
    }

    public float GetBattleSpeed()
    {
        return this.battleSpeed;
    }

    public void OnSwitchCharButtonClick()
    {
        // Calls SwitchHeroFromBench with the index pairs (0, 0), (1, 1) and (2, 2), in that order.
        BattleContorller.Instance.SwitchHeroFromBench(0, 0);
        BattleContorller.Instance.SwitchHeroFromBench(1, 1);
        BattleContorller.Instance.SwitchHeroFromBench(2, 2);
    }

    // 控制大血條的顯示與否
    public GameObject GetBigHPBar()
    {
        // Only a caller that finds the bar inactive gets it; while it stays active, every later
        // caller receives null.
        if (!bigHpBarObj.gameObject.activeSelf)
        {
            bigHpBarObj.gameObject.SetActive(true);
            return bigHpBarObj.gameObject;
        }
        else
            return null;
    }

    public void HideBigHPBar()
    {
        // Only fires the Hide trigger; the object is not deactivated here, so GetBigHPBar keeps
        // returning null until it becomes inactive.
        bigHpBarObj.GetComponent<Animator>().SetTrigger("Hide");
    }
}
