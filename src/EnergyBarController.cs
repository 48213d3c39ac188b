/*
 * Runs the fever energy bar. Combo hits add to a fractional value that rolls over into a stacked
 * count up to maxCount. Update drains the bar over time and borrows back a full segment when the
 * fraction drops below zero. Each count change rescales the allies' energy recovery through
 * BattleContorller. Outside RealPVP, a full bar locks gains and enables the fever button.
 * FeverStart then prepares fever and OnFeverStartAnimationEnd starts it. The bar drains until
 * OnChargeClear hides FeverUIController, whose hide animation calls back into ResetToNormal. In
 * RealPVP, fever instead runs while the bar is held, from OnPointerDown until OnPointerUp or the
 * bar empties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using UnityEngine.UI;

public class EnergyBarController : MonoBehaviour
{
    static EnergyBarController _instance;
    // UI反應數值用參數區
    public List<BarControl> barControlList;
    public Text countText;
    /// <summary>
    /// Drain per second while not in fever, indexed by nowCount. nowCount stays within 0 to
    /// maxCount - 1, so this array needs at least maxCount entries.
    /// </summary>
    public float[] decreasePerSecByCount;
    /// <summary>
    /// Drain per second during fever, indexed by nowCount in the same 0 to maxCount - 1 range.
    /// </summary>
    public float[] feverDecreasePerSecByCount;
    public float increasePara = 1;
    /// <summary>
    /// Energy added per hit, indexed by combo; a combo at or past the end uses the last entry.
    /// </summary>
    public float[] increaseListByCombo;
    public List<GameObject> feverButtonLockList = new List<GameObject>();
    public int maxCount = 5;
    public Button feverButton;
    public Image barImage;
    public Material barEffectMaterial;

    public Animator RealPVPEffectObjectAnimator;
	// UI反應數值用參數區結束

	//  內部數值用參數區
	private bool isInit = false;
    /// <summary>
    /// Fraction of the current segment, kept from 0 to 1; the whole charge is nowCount + nowValue.
    /// </summary>
    private float nowValue = 0;
    /// <summary>
    /// Number of completed segments. It is shown in countText and drives the ally recovery ratio.
    /// </summary>
    private int nowCount = 0;
    public bool isFever = false;
    private bool isReadyToFever = false;
    /// <summary>
    /// Multiplier on the drain: 0 freezes the bar, while it waits at full or while fever winds
    /// down, and 1 lets it drain.
    /// </summary>
    private float decreasePara = 1;
    /// <summary>
    /// Cleared once the bar is full or a RealPVP fever starts. Until ResetToNormal or a RealPVP
    /// fever ends, combo gains, multiplying and direct charges are ignored.
    /// </summary>
    private bool isIncreasable = true;
    private bool isDecreasable = true;
    /// <summary>
    /// Decided once by CheckIsAbleToCharge during Init; when false, every charge method returns
    /// early.
    /// </summary>
    private bool isAbleToCharge = true;
    //  內部數值用參數區結束
    /// <summary>
    /// 要call時請小心時機，不然很容易變成null
    /// </summary>
    public static EnergyBarController Instance
    {
        get
        {
            return _instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // The last instance to wake is the one returned. OnDestroy clears the reference even if
        // another instance had replaced it.
        _instance = this;
    }


    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        StartCoroutine(Init());
    }

    /// <summary>
    /// Resets the bar and UI before isInit lets Update drain. The coroutine runs up to its yield
    /// inside Start, so this finishes in the same frame.
    /// </summary>
    IEnumerator Init()
    {
        nowValue = 0;
        nowCount = 0;
        isReadyToFever = false;
        feverButton.interactable = false;
        isFever = false;
        barImage.material = barEffectMaterial;
        foreach (BarControl barControl in barControlList)
        {
            barControl.SetBarValue(nowValue);
        }
        // Pushes the zero count to the text and sets the ally recovery ratio to its base of 1.
        OnCountChange();
        CheckIsAbleToCharge();
        // Lock overlays on the fever button are shown only when charging is disabled.
        foreach (GameObject go in feverButtonLockList)
        {
            go.SetActive(!isAbleToCharge);
        }
        isInit = true;
        yield return null;
    }

    /// <summary>
    /// 檢查是否能夠充能量條，要是能夠按下不會有反應的情形
    /// </summary>
    void CheckIsAbleToCharge()
    {
        // The two test-data scenes keep the default of true.
        if (BattleContorller.Instance.comeFromScene == SceneName.Temp_FakeData.ToString() ||
            BattleContorller.Instance.comeFromScene == SceneName.Temp_FakePVP.ToString())
        {
            return;
        }

        // Co-op fights never charge.
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
        {
            isAbleToCharge = false;
            return;
        }

        // With an unlock stage configured, charging is allowed while fighting that very stage, and
        // otherwise only once the player has cleared it. With no such stage, or no player data
        // loaded, the default true stays.
        if (GameDefinitions.Instance.FEVER_TIME_OPEN_STAGE != null)
        {
            string stageId = GameDefinitions.Instance.FEVER_TIME_OPEN_STAGE;
            if (BattleContorller.Instance != null && BattleContorller.Instance.normalFightData != null && BattleContorller.Instance.normalFightData.id == stageId)
            {
                return;
            }
            if (DataManager.Instance != null && DataManager.Instance.GetPlayerData != null)
            {
                CampaignStageExcelEntity entity = CampaignStageExcelManager.Instance.GetDataByID(stageId);
                StageProgressState state = DataManager.Instance.GetPlayerData.checkStageProgress(entity);
                isAbleToCharge = state == StageProgressState.cleared;
            }
        }

    }

    void Update()
    {
        // Nothing drains before Init has run.
        if (!isInit)
        {
            return;
        }

        // An empty bar is left alone and only moves again when energy is added.
        if (nowValue > 0)
        {
            if (!isFever)
            {
                // Example: with a rate of 0.2 at count 2 and decreasePara 1, a 0.5 s frame removes
                // 0.1 of the current segment.
                nowValue -= Time.deltaTime * decreasePerSecByCount[nowCount] * decreasePara;
            }
            else
            {
                nowValue -= Time.deltaTime * feverDecreasePerSecByCount[nowCount] * decreasePara;
            }

            // Below zero with segments left, one segment is borrowed, so count 2 with value -0.03
            // becomes count 1 with 0.97. At count 0 the bar clamps to empty and OnChargeClear ends
            // any fever in progress.
            if (nowValue < 0)
            {
                if (nowCount > 0)
                {
                    nowCount--;
                    nowValue++;
                    OnCountChange();
                }
                else
                {
                    nowValue = 0;
                    OnChargeClear();
                }
            }
            foreach (BarControl control in barControlList)
            {
                control.SetBarValue(nowValue);
            }
        }
    }


    /// <summary>
    /// Scales only the fraction of the current segment and leaves nowCount unchanged; 0.8 with the
    /// default 0.5 becomes 0.4.
    /// </summary>
    public void MultiplyNowEnergy(float multiRate = 0.5f)
    {
        if (!isAbleToCharge) return;
        if (!isIncreasable) return;
        nowValue *= multiRate;
    }

    public void AddEnergyByCombo(int combo)
    {
        if (!isAbleToCharge) return;
        if (!isIncreasable) return;
        // Example: with four entries and combo 9, entry 3 is used.
        if (combo < increaseListByCombo.Length)
        {
            nowValue += increaseListByCombo[combo] * increasePara;
        }
        else
        {
            nowValue += increaseListByCombo[increaseListByCombo.Length - 1] * increasePara;
        }
        // A total of 1.2 at count 1 of 5 becomes count 2 with 0.2. Only one segment rolls over per
        // call. On the last segment the value is capped at 1 and the bar is locked as full.
        if (nowValue >= 1)
        {
            if (nowCount + 1 < maxCount)
            {
                nowValue--;
                nowCount++;
                OnCountChange();
            }
            else
            {
                nowValue = 1;
                OnChargeMax();
            }
        }

    }

    /// <summary>
    /// Fills to the top segment and locks it as full, ready for fever.
    /// </summary>
    public void DirectChargeMax()
    {
        if (!isAbleToCharge) return;
        if (!isIncreasable) return;
        nowCount = maxCount - 1;
        nowValue = 1;
        OnChargeMax();
    }

    /// <summary>
    /// Puts the bar half way through the top segment without locking it, so it keeps draining and
    /// further hits can fill it.
    /// </summary>
    public void DirectChargeHalf()
    {
        if (!isAbleToCharge) return;
        if (!isIncreasable) return;
        nowCount = maxCount - 1;
        nowValue = 0.5f;
    }

    void OnCountChange()
    {
        // The ratio is 1 plus 0.5 per segment, so count 3 gives 2.5. Outside RealPVP it is left
        // alone during fever, where the fever code sets it to 0 or 100.
        if (!isFever || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            BattleContorller.Instance.SetAllyEnergyRecoveryRatio(0.5f * nowCount + 1);
        }
        if (countText != null)
        {
            countText.text = nowCount.ToString();
        }
    }

    void OnChargeMax()
    {
        // After the game has ended a full bar does nothing. Otherwise draining and gains stop and
        // the fever button stays on until FeverStart.
        if (BattleContorller.Instance.IsEndGame)
        {
            return;
        }

        isReadyToFever = true;
        feverButton.interactable = true;
        decreasePara = 0;
        isIncreasable = false;
        if (IngameUIController.Instance != null)
        {
            IngameUIController.Instance.ReadyToFever();
        }

    }

    /// <summary>
    /// Fever button handler outside RealPVP. It only prepares fever: it zeroes recovery, keeps the
    /// bar frozen and disables friend ultimates. The bar drains only after RealFeverStart.
    /// </summary>
    public void FeverStart()
    {
        if (!isReadyToFever) return;
        if (BattleContorller.Instance.EndState != BattleContorller.EndGameState.NONE) return;
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP) return;
		
		NewBattleTutorialController.Instance.OnFeverStart ();
        isReadyToFever = false;
        feverButton.interactable = false;
        FriendUltimateController.Instance.isAbleToCast = false;
        BattleContorller.Instance.SetAllyEnergyRecoveryRatio(0);
        decreasePara = 0;
        BattleContorller.Instance.StartFever();
        if (IngameUIController.Instance != null)
        {
            IngameUIController.Instance.StartFeverCountDown();
        }
        RG_Ingame_BattleToGemBridge.Instance.prepareFeverMode();
        if (ChainTextController.Instance != null)
        {
            ChainTextController.Instance.SetChain(0);
        }

    }

    /// <summary>
    /// RealPVP only: holding the bar starts fever at once with whatever charge remains, draining at
    /// the fever rate while gains are blocked. isFever keeps a second press from restarting it.
    /// </summary>
    public void OnPointerDown()
    {
        if (isFever)
            return;
        if (BattleContorller.Instance.EndState != BattleContorller.EndGameState.NONE)
            return; ;
        if (BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.RealPVP)
            return;

        if (nowValue <= 0)
            return;

        isIncreasable = false;

        decreasePara = 1;

        barImage.material = null;
        BattleContorller.Instance.RealStartFever();
        isFever = true;
        if (RealPVPEffectObjectAnimator != null)
        {
            RealPVPEffectObjectAnimator.gameObject.SetActive(true);
            RealPVPEffectObjectAnimator.ResetTrigger("Exit");
            RealPVPEffectObjectAnimator.SetTrigger("Start");
        }
    }

    /// <summary>
    /// Releasing during a fever ends it through OnChargeClear, the same path taken when the bar
    /// runs empty.
    /// </summary>
    public void OnPointerUp()
    {
        if (isFever)
            OnChargeClear();
    }

    public void OnFeverStartAnimationEnd()
    {
        RealFeverStart();
    }

    void RealFeverStart()
    {
        // If the game ended while the start animation played, the fever UI is hidden and nothing
        // starts.
        if (BattleContorller.Instance.EndState != BattleContorller.EndGameState.NONE)
        {
            FeverUIController.Instance.gameObject.SetActive(false);
            return;
        }

        // Allies recover at 100 times, the drain resumes at the fever rate, AI is forced off and
        // music speeds to 1.5; isFever is set last.
        BattleContorller.Instance.SetAllyEnergyRecoveryRatio(100);
        BattleContorller.Instance.RealStartFever();
        FeverUIController.Instance.Show();
        decreasePara = 1;
        barImage.material = null;
        if (IngameUIController.Instance != null)
        {
            IngameUIController.Instance.RealFeverStart();
        }

        ReGem_AIController.Instance.SwitchToMode(ReGem_AIController.AIState.NoAI);
        RG_Ingame_BattleToGemBridge.Instance.enterFeverMode();
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.SetBGMPlaybackSpeed(1.5f);
        }
        isFever = true;
    }

    void OnChargeClear()
    {
        // Outside RealPVP, ending is split in two. Here the bar freezes and FeverUIController.Hide
        // runs, and the end of its hide animation calls ResetToNormal for the rest.
        if (isFever)
        {
            decreasePara = 0;

            if (BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.RealPVP)
            {

                BattleContorller.Instance.SetAllyEnergyRecoveryRatio(0);
                RG_Ingame_BattleToGemBridge.Instance.prepareCloseFeverMode();
                FeverUIController.Instance.Hide();
            }
            else
            {
                // In RealPVP the fever ends here at once, and charging resumes from the current
                // value.
                BattleContorller.Instance.EndFever();
                FriendUltimateController.Instance.isAbleToCast = true;

                decreasePara = 1;
                isIncreasable = true;

                isFever = false;



                if (RealPVPEffectObjectAnimator != null)
                {
                    RealPVPEffectObjectAnimator.gameObject.SetActive(true);
                    RealPVPEffectObjectAnimator.ResetTrigger("Start");
                    RealPVPEffectObjectAnimator.SetTrigger("Exit");
                }
            }


        }
    }

    public void ResetToNormal()
    {
        // Restores the bar material in every mode. Outside RealPVP it also restores recovery ratio
        // 1, music speed, the in-game UI and the gem board.
        barImage.material = barEffectMaterial;
        if (BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.RealPVP)
        {
            BattleContorller.Instance.SetAllyEnergyRecoveryRatio(1.0f);
            BattleContorller.Instance.EndFever();
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.SetBGMPlaybackSpeed(1.0f);
            }
            if (IngameUIController.Instance != null)
            {
                IngameUIController.Instance.EndFever();
            }
            RG_Ingame_BattleToGemBridge.Instance.exitFeverMode();
        }

        // In every mode, friend ultimates, draining and gains come back on.
        FriendUltimateController.Instance.isAbleToCast = true;
        decreasePara = 1;
        isIncreasable = true;
        isFever = false;
    }
}
