using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;

/// <summary>
/// Plays the gem board for the player. SemiAuto only fires ultimate gems; FullAuto also links the
/// longest line of one hero's gems once it reaches minimumAutoLinkCount. The mode is kept in the
/// client cache.
/// </summary>
public class ReGem_AIController : MonoBehaviour
{
    public enum AIState
    {
        NoAI = 0,
        SemiAuto,
        FullAuto,
    }

    static ReGem_AIController _instance;
    public static ReGem_AIController Instance { get { return _instance; } }

    public int minimumAutoLinkCount = 3;
    public float selectInterval = 0.08f;
    public float checkingPeriod = 0.5f;
    public GameObject autoButtonMask;
    public Text autoButtonText;

    AIState nowState = AIState.NoAI;
    bool isChecking;
    float checkingTime;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    public void init()
    {
        isChecking = false;
        SwitchToMode(DataManager.Instance.clientPlayerData.reAIState);
    }

    public void SwitchToMode(AIState state)
    {
        nowState = state;
        DataManager.Instance.clientPlayerData.reAIState = nowState;
        DataManager.Instance.saveClientCacheData();

        if (autoButtonMask != null) autoButtonMask.SetActive(nowState != AIState.NoAI);
        if (autoButtonText != null) autoButtonText.text = nowState == AIState.NoAI ? "Manual" : (nowState == AIState.SemiAuto ? "Semi" : "Auto");
        if (RG_Ingame_BattleToGemBridge.Instance != null)
        {
            RG_Ingame_BattleToGemBridge.Instance.changeAIMode(nowState == AIState.FullAuto);
        }
    }

    void Update()
    {
        if (nowState == AIState.NoAI || isChecking) return;
        ReGemController controller = ReGemController.Instance;
        if (controller == null || !controller.isInit || controller.stateMachine.currentState != RG_ControllerState.Working) return;

        checkingTime += Time.deltaTime;
        if (checkingTime < checkingPeriod) return;
        checkingTime = 0;

        List<ReGemGridSlot> path = findPath(controller.gemGrid);
        if (path.Count > 0)
        {
            isChecking = true;
            StartCoroutine(linkPath(path));
        }
    }

    /// <summary>
    /// An idle ultimate gem if there is one; in FullAuto otherwise the longest line found by
    /// walking from each gem to any neighbour that may join.
    /// </summary>
    List<ReGemGridSlot> findPath(ReGemGrid gemGrid)
    {
        List<ReGemGridSlot> best = new List<ReGemGridSlot>();
        foreach (ReGemGridSlot slot in gemGrid.realGridSlots)
        {
            if (slot.finalGem != null && slot.finalGem.gemFunction != null
                && slot.finalGem.gemFunction.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc
                && slot.isConnectAble(new ReGemConnectLine()))
            {
                best.Add(slot);
                return best;
            }
        }
        if (nowState != AIState.FullAuto) return best;

        foreach (ReGemGridSlot start in gemGrid.realGridSlots)
        {
            if (start.finalGem == null || start.finalGem.gemFunction == null
                || start.finalGem.gemFunction.gemFuncType != RG_GemFuncType.Normal_ReGemFunc) continue;

            ReGemConnectLine line = new ReGemConnectLine();
            ReGemGridSlot current = start;
            while (current != null)
            {
                line.list.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(current.finalGem, current));
                ReGemGridSlot next = null;
                foreach (ReGemGridSlot candidate in gemGrid.realGridSlots)
                {
                    if (candidate.isConnectAble(line))
                    {
                        next = candidate;
                        break;
                    }
                }
                current = next;
            }
            if (line.list.Count >= minimumAutoLinkCount && line.list.Count > best.Count)
            {
                best = line.list.ConvertAll(pair => pair.item2);
            }
        }
        return best;
    }

    IEnumerator linkPath(List<ReGemGridSlot> path)
    {
        // The board keeps moving while this runs, so each slot is checked again before it is
        // selected, and the line ends at the first that no longer fits.
        ReGemConnectLine line = new ReGemConnectLine();
        foreach (ReGemGridSlot slot in path)
        {
            if (!slot.isConnectAble(line)) break;
            line.list.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(slot.finalGem, slot));
            RG_Ingame_BattleToGemBridge.Instance.selectOneSlotAndRelated(slot);
            yield return new WaitForSeconds(selectInterval);
        }
        if (line.list.Count > 0)
        {
            RG_Ingame_BattleToGemBridge.Instance.destroyGemsInConnectLine();
        }
        isChecking = false;
    }
}
