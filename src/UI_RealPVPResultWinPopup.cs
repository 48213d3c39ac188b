/*
 * Plays the win, draw or loss result screen after a real-time PVP match and animates the rank
 * change. Show resets the visuals and waits for the server's finish response. Once it arrives, ELO
 * and mission counters are updated, and InitData starts the result animator, fills both player
 * panels and plays one sword per kill. When the animator's end-state behaviours report completion,
 * the rank tip is chosen and addExp steps the displayed rank from its pre-match values toward the
 * new ones; only then does a background click close the popup.
 */
using Dorvimex.Game.Entity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class UI_RealPVPResultWinPopup : MultiUIPopUpPanel
{
    private static UI_RealPVPResultWinPopup m_instance;

    public Animator resultAnimator;

    public RealPVPPlayerData myPlayerData;
    public RealPVPPlayerData enemyPlayerData;

    public List<GameObject> swordGOList = new List<GameObject>();

    public GameObject rankArea;
    public Text rankName;
    public Image rankPic;
    public GameObject gridStar;
    public RealPVPRank realPVPRank;
    public GameObject updateLevelParticle;
    public GameObject rankTipObj;
    public Text rankTipText;

    private ArenaFightData arenaFightData;

    private int currentSwordCount;

    /// <summary>
    /// Guards OnBGClick so the popup cannot be closed before the animations finish.
    /// </summary>
    private bool isAnimationFinish = false;

    /// <summary>
    /// Displayed rank progress, seeded from the pre-match level and exp and moved one step at a
    /// time by addExp.
    /// </summary>
    private int m_curLevel;
    private int m_curExp;

    public static UI_RealPVPResultWinPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RealPVPResultWinPopup>();
            }

            return m_instance;
        }
    }

    public override void Show(bool playAnimation = true)
    {
        updateLevelParticle.SetActive(false);
        rankTipObj.SetActive(false);
        isAnimationFinish = false;
        rankArea.SetActive(false);
        base.Show(playAnimation);
        StartCoroutine(WaitForResponse());
    }

    public void initRankData()
    {
        m_curExp = DataManager.Instance.GetPlayerData.playerDBEntity.preRealPVPExp;
        m_curLevel = DataManager.Instance.GetPlayerData.playerDBEntity.preRealPVPLevel;
    }

    public void setData(ArenaFightData data)
    {
        arenaFightData = data;
    }

    private IEnumerator WaitForResponse()
    {
        float time = 0;
        bool hasTimeout = false;

        // Polls every 0.1 seconds; after 15 seconds (about 150 polls) without a response it stops
        // and hands over to the manager's loading timeout.
        while (DataManager.Instance.finishRealPVPResponse == null)
        {
            yield return new WaitForSeconds(0.1f);
            time += 0.1f;
            if (time > 15)
            {
                hasTimeout = true;
                break;
            }
        }

        if (!hasTimeout)
        {
            DataManager.Instance.GetPlayerData.playerDBEntity.realPVPELO = DataManager.Instance.finishRealPVPResponse.newELO;

            PlayerDBEntity playerDBEntity = DataManager.Instance.GetPlayerData.playerDBEntity;
            DataManager.Instance.GetPlayerData.missionController.addMissionCount(MissionRequireType.RealPVPFightCount, 1);

            // A fight always counts toward the fight mission; only more kills than the enemy also
            // counts as a win.
            int winState = arenaFightData.myKillCount.CompareTo(arenaFightData.enemyKillCount);
            if (winState > 0)
            {
                DataManager.Instance.GetPlayerData.missionController.addMissionCount(MissionRequireType.RealPVPWinCount, 1);
            }
            InitData();
        }
        else
        {
            UI_MainUIManager.Instance.LoadingTimeOutFunc();
        }
    }

    private void InitData()
    {
        initRankData();

        // isWin gets the kill comparison result: positive for a win, zero for a draw, negative for
        // a loss.
        resultAnimator.SetInteger("isWin", arenaFightData.myKillCount.CompareTo(arenaFightData.enemyKillCount));
        resultAnimator.SetTrigger("InitDone");

        EndStateBehavior[] animationEndCallbackArray = resultAnimator.GetBehaviours<EndStateBehavior>();
        foreach (var behavior in animationEndCallbackArray)
        {
            // Every end-state behaviour on the animator reports back to OnAllAnimationEnd.
            behavior.m_onEnd = OnAllAnimationEnd;
        }

        myPlayerData.Init(DataManager.Instance.GetPlayerData.playerDBEntity, DataManager.Instance.GetPlayerData.guildContainer.guildData, DataManager.Instance.finishRealPVPResponse.myELOGain, arenaFightData.myKillCount);

        enemyPlayerData.Init(arenaFightData.enemyData, DataManager.Instance.finishRealPVPResponse.enemyELOGain, arenaFightData.enemyKillCount);

        currentSwordCount = 0;
        StartCoroutine(ShowSwords());
        // ScoreEnd is set here right away and again by ShowSwords after its last sword.
        AllSwordAnimationEnd();
    }

    private IEnumerator ShowSwords()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (var sword in swordGOList)
        {
            sword.SetActive(true);
        }

        // Triggers one sword per kill, half a second apart, stopping at the number of sword
        // objects; e.g. 3 kills with 5 swords plays 3.
        for (; currentSwordCount < arenaFightData.myKillCount; currentSwordCount++)
        {
            if (currentSwordCount >= swordGOList.Count)
                break;

            swordGOList[currentSwordCount].GetComponent<Animator>().SetTrigger("Show");
            yield return new WaitForSeconds(0.5f);
        }

        AllSwordAnimationEnd();
    }

    private void AllSwordAnimationEnd()
    {
        resultAnimator.SetTrigger("ScoreEnd");
    }

    public void OnAllAnimationEnd()
    {
        // tipHandler must run before addExp changes m_curExp, since it compares the pre-match exp
        // with the new exp.
        tipHandler();
        StartCoroutine(addExp());
        isAnimationFinish = true;
    }

    public void OnBGClick()
    {
        if (isAnimationFinish)
        {
            Hide();
        }
    }

    private void tipHandler()
    {
        int result = arenaFightData.myKillCount.CompareTo(arenaFightData.enemyKillCount);
        // A draw never shows a tip.
        if (result == 0)
            return;

        rankTipText.text = string.Empty;

        // Unchanged exp after a decisive result picks a tip from the current rank's isLoseStar and
        // isLoseLevel flags; a gain of more than one point picks the streak bonus tip.
        if (m_curExp == DataManager.Instance.GetPlayerData.playerDBEntity.realPVPExp)
        {
            RealPVPRankExcelEntity excelEntity = RealPVPRankExcelManager.Instance.getRealPVPRankExcelEntity(m_curLevel);
            if (!excelEntity.isLoseStar)
            {
                rankTipText.text = PanelContentExcelManager.GetContentText("RealPvPTipLoseStar");
            }
            else if (!excelEntity.isLoseLevel)
            {
                rankTipText.text = PanelContentExcelManager.GetContentText("RealPvPTipLoseLevel");
            }
        }
        else if (DataManager.Instance.GetPlayerData.playerDBEntity.realPVPExp - m_curExp > 1)
        {
            rankTipText.text = PanelContentExcelManager.GetContentText("RealPvPTipSTRKBonus");
        }

        if (rankTipText.text != string.Empty)
        {
            rankTipObj.SetActive(true);
        }
    }

    private IEnumerator addExp()
    {
        setRankInfo();
        rankArea.SetActive(true);
        yield return new WaitForSeconds(0.3f);

        // Moves one exp point or one level per 0.3 seconds until the displayed exp matches the
        // player's current exp.
        while (m_curExp != DataManager.Instance.GetPlayerData.playerDBEntity.realPVPExp)
        {
            DestroyAllChildGameObject(gridStar);

            RealPVPRankExcelEntity realPVPPointExcelEntity = RealPVPRankExcelManager.Instance.getRealPVPRankExcelEntity(m_curLevel);

            //最高等級的晉升條件設-1
            if (realPVPPointExcelEntity.updateLevelNeed <= 0)
                break;

            int diff = DataManager.Instance.GetPlayerData.playerDBEntity.realPVPExp - m_curExp;
            // diff becomes +1 or -1; it cannot be zero here because the loop condition excludes
            // equal exp.
            diff = diff / Mathf.Abs(diff);
            // star is the position inside the current level after the step; e.g. with level exp 10
            // and updateLevelNeed 3, stepping up from 13 gives 4, which promotes the level without
            // moving exp, and the next pass retries the same step against the new level's row.
            int star = m_curExp + diff - realPVPPointExcelEntity.exp;
            if (diff > 0 && star > realPVPPointExcelEntity.updateLevelNeed)
            {
                m_curLevel++;
                updateLevelParticle.SetActive(true);
            }
            else if (diff < 0 && star < 0)
            {
                // Falling below the level's base exp demotes first; exp then steps down on later
                // passes.
                m_curLevel--;
            }
            else
            {
                m_curExp += diff;
            }

            realPVPRank.setRankData(m_curLevel, m_curExp);
            yield return new WaitForSeconds(0.3f);
        }
    }

    private void setRankInfo()
    {
        realPVPRank.setRankData(m_curLevel, m_curExp);
    }
}
