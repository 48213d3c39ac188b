/*
 * Runs gem board auto-play. In SemiAuto or FullAuto, Update launches one Check coroutine at a
 * time. Check waits for the current path to clear, groups idle gems of the same value into
 * connected sets, and drags the first set large enough for a character's ultimate through
 * GemController one gem at a time. FullAuto can fall back to tapping a special gem, lowering the
 * group size needed on each retry. The chosen mode is saved to the client cache on every switch.
 * DragCombo is a small record of a drag result with a short text form.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;


public class DragCombo
{
    public enum DragComboType
    {
        ERROR = 0,
        SAME_KIND,
        STRAIGHT
    };
    int m_count;
    int m_endValue;
    DragComboType m_dragComboType;

    public DragCombo(int count, DragComboType type, int endValue)
    {
        m_count = count;
        m_dragComboType = type;
        m_endValue = endValue;
    }

    public int Count
    {
        get
        {
            return m_count;
        }
    }

    public int EndValue
    {
        get
        {
            return m_endValue;
        }
    }

    public DragComboType ComboType
    {
        get
        {
            return m_dragComboType;
        }
    }

    /// <summary>
    /// SAME_KIND of 4 gives L4, STRAIGHT of 3 gives S3, and ERROR of 3 gives x,x,x. ERROR with
    /// count 0 gives an empty string.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        switch (m_dragComboType)
        {
            case DragComboType.SAME_KIND:
                str = "L" + m_count;
                break;
            case DragComboType.STRAIGHT:
                str = "S" + m_count;
                break;
            case DragComboType.ERROR:
                for (int n = 0; n < m_count; n++)
                {
                    str += "x";
                    if (n != m_count - 1)
                    {
                        str += ",";
                    }
                }
                break;
        }
        return str;
    }
}
public class GemAIController : MonoBehaviour
{
    /// <summary>
    /// SwitchAutoMode cycles through these by integer value, so their order matters.
    /// </summary>
    public enum AIState
    {
        NoAI = 0,
        SemiAuto,
        FullAuto,
    }

    /// <summary>
    /// When true, the eight surrounding cells count as connected; when false, only the four that
    /// share an edge.
    /// </summary>
    public bool isObliqueCount = true;
    public int minimumAutoLinkCount = 4;
    public GameObject autoButtonMask;
    public Text autoButtonText;

    float checkingTime = 0;
    float checkingPeriod = 0.1f;
    bool isEnableAuto = false;

    AIState nowState = AIState.NoAI;
    bool isChecking = false;
    public AIState GetState
    {
        get
        {
            return nowState;
        }
    }
    // Use this for initialization
    void Start()
    {
        SwitchToMode(DataManager.Instance.clientPlayerData.AIState);
    }

    // Update is called once per frame
    void Update()
    {
        // isChecking keeps a single Check running. Check clears it when done, so the next one
        // starts on a later frame.
        if (nowState != AIState.NoAI)
        {
            if (!isChecking)
            {
                isChecking = true;
                StartCoroutine(Check());
            }
        }
    }

    /// <summary>
    /// Stores the mode in the client player data and saves the cache at once, so Start restores it
    /// next time. The button mask shows whenever any auto mode is on.
    /// </summary>
    void SwitchToMode(AIState state)
    {
        nowState = state;

        DataManager.Instance.clientPlayerData.AIState = nowState;
        DataManager.Instance.saveClientCacheData();

        autoButtonMask.SetActive(nowState != AIState.NoAI);
        if (nowState == AIState.NoAI)
        {
            autoButtonText.text = "Manual";
        }
        else if (nowState == AIState.SemiAuto)
        {
            autoButtonText.text = "Semi";
        }
        else
        {
            autoButtonText.text = "Auto";
        }

    }

    public void SwitchAutoMode()
    {
        // Cycles NoAI, SemiAuto, FullAuto, then back to NoAI.
        SwitchToMode((AIState)(((int)nowState + 1) % 3));
    }

    IEnumerator Check()
    {
        // Waits while any gems are still selected, whether by the player or by a previous auto
        // drag.
        while (GemController.Instance.SelectPath.Count > 0)
        {
            yield return null;
        }

        // Each idle grid maps to the list of its connected group; after a merge, every member maps
        // to the same list object.
        Dictionary<GemGrid, List<GemGrid>> connectGridDic = new Dictionary<GemGrid, List<GemGrid>>();
        // Scanning from the highest indexes down means a neighbour already in the dictionary has
        // been visited, so merging with it covers that link. Unvisited neighbours link back when
        // their turn comes.
        for (int i = GemController.Instance.m_gemMapScaleX - 1; i >= 0; i--)
        {
            for (int j = GemController.Instance.m_gemMapScaleY - 1; j >= 0; j--)
            {
                GemGrid grid = GemController.Instance.GridMap[i, j];
                if (!connectGridDic.ContainsKey(grid))
                {
                    if (grid.GetGem.State == Gem.GemState.NONE)
                    {
                        connectGridDic.Add(grid, new List<GemGrid>());
                        connectGridDic[grid].Add(grid);

                        // Collects up to 8 in-bounds neighbours, or 4 when isObliqueCount is
                        // false; a corner cell gets 3 or 2.
                        List<GemGrid> nearGridList = new List<GemGrid>();
                        for (int diffX = 1; diffX > -2; diffX--)
                        {
                            for (int diffY = -1; diffY < 2; diffY++)
                            {
                                if (diffX == 0 && diffY == 0)
                                {
                                    continue;
                                }
                                if (isObliqueCount || (diffX * diffY) == 0)
                                {
                                    if (i + diffX < GemController.Instance.m_gemMapScaleX &&
                                        i + diffX >= 0 &&
                                        j + diffY < GemController.Instance.m_gemMapScaleY &&
                                        j + diffY >= 0)
                                    {
                                        nearGridList.Add(GemController.Instance.GridMap[i + diffX, j + diffY]);
                                    }
                                }
                            }
                        }

                        foreach (GemGrid nearGrid in nearGridList)
                        {
                            // A neighbour that is idle, has the same value and is already grouped
                            // has its group joined with this one into a new list without
                            // duplicates, and every member is pointed at it. Example: groups {A,B}
                            // and {C} become {A,B,C} for all three.
                            if (nearGrid.GetGem.State == Gem.GemState.NONE &&
                                nearGrid.GetGem.Value == grid.GetGem.Value)
                            {
                                if (connectGridDic.ContainsKey(nearGrid))
                                {
                                    List<GemGrid> newGridList = new List<GemGrid>();
                                    foreach (GemGrid connectGrid in connectGridDic[nearGrid])
                                    {
                                        if (!newGridList.Contains(connectGrid))
                                        {
                                            newGridList.Add(connectGrid);
                                        }
                                    }
                                    foreach (GemGrid connectGrid in connectGridDic[grid])
                                    {
                                        if (!newGridList.Contains(connectGrid))
                                        {
                                            newGridList.Add(connectGrid);
                                        }
                                    }
                                    foreach (GemGrid conGrid in newGridList)
                                    {
                                        connectGridDic[conGrid] = newGridList;
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }


        bool hasCalculate = false;
        int requireMinus = 0;



        // Each pass looks for a group big enough for an ultimate, lowering the requirement by one
        // per pass, for up to 7 passes (0 to 6 fewer gems). Only FullAuto on a fully idle board
        // with no special gem repeats; every other case sets hasCalculate and stops after one
        // pass.
        while (!hasCalculate && requireMinus < 7)
        {
            foreach (KeyValuePair<GemGrid, List<GemGrid>> kvp in connectGridDic)
            {
                // Only gem values below 3 are matched, and the value picks the character in
                // CharaList. The group must reach that hero's ultimateRequireGems minus
                // requireMinus, so with 6 needed and requireMinus 2, a group of 4 is accepted.
                if ((int)kvp.Key.GetGem.Value < 3)
                {
                    BattleUnitController unit = BattleContorller.Instance.CharaList[(int)kvp.Key.GetGem.Value % 3];
                    if (kvp.Value.Count >= unit.Unit.Data.heroData.heroExcelEntity.ultimateRequireGems - requireMinus)
                    {
                        // Gems are added one by one, 0.08 s apart, waiting whenever dragging is
                        // disabled. Gems that stopped being idle in the meantime are skipped, and
                        // the first qualifying group ends the search.
                        foreach (GemGrid selectGrid in kvp.Value)
                        {
                            if (selectGrid.GetGem.State == Gem.GemState.NONE)
                            {
                                while (!GemController.Instance.IsEnableDragging)
                                {
                                    yield return null;
                                }
                                GemController.Instance.addSelectPath(selectGrid);
                                yield return new WaitForSeconds(0.08f);
                            }
                        }
                        GemController.Instance.pathCalculate();
                        hasCalculate = true;
                        break;
                    }
                }
            }

            if (nowState == AIState.FullAuto && !hasCalculate)
            {
                int idleCount = 0;
                for (int i = GemController.Instance.m_gemMapScaleX - 1; i >= 0; i--)
                {
                    for (int j = GemController.Instance.m_gemMapScaleY - 1; j >= 0; j--)
                    {
                        GemGrid grid = GemController.Instance.GridMap[i, j];
                        if (grid.GetGem.State == Gem.GemState.NONE)
                        {
                            idleCount++;
                        }
                    }
                }
                // Special gems are tapped only when every cell is idle; the first one in scan
                // order is selected alone and calculated.
                if (idleCount == GemController.Instance.GridMap.Length)
                {
                    for (int i = GemController.Instance.m_gemMapScaleX - 1; i >= 0; i--)
                    {
                        for (int j = GemController.Instance.m_gemMapScaleY - 1; j >= 0; j--)
                        {
                            if (!hasCalculate)
                            {
                                GemGrid grid = GemController.Instance.GridMap[i, j];
                                if (grid.GetGem.Value == Gem.GemValue.Special_Blue ||
                                grid.GetGem.Value == Gem.GemValue.Special_Green ||
                                grid.GetGem.Value == Gem.GemValue.Special_Red)
                                {
                                    GemController.Instance.addSelectPath(grid);
                                    GemController.Instance.pathCalculate();
                                    hasCalculate = true;
                                }
                            }
                        }
                    }
                }
                else
                    hasCalculate = true;
            }
            else
                hasCalculate = true;
            requireMinus++;
        }


        // A one-second pause follows every run except when all passes find nothing, in which case
        // the next Check can start on the following frame.
        if (hasCalculate)
        {
            yield return new WaitForSeconds(1);
        }
        isChecking = false;

        yield return null;
    }
}
