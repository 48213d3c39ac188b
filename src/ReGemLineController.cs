/*
 * Keeps at most one visible line for each unordered pair of grid slots, drawing lines from
 * gemLinePool. Both slot arguments are put into a fixed order before any lookup, so creating or
 * deleting A to B is the same as B to A. Lines are stored in a two-level dictionary keyed by the
 * first slot, then the second. init must be called first; until then every method returns false or
 * does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class ReGemLineController : MonoBehaviour
{
    private bool isInit;
    public GemLinePool gemLinePool = new GemLinePool();
 
    // 目前產生中的線妳
    // dictionary nesting: 格子A, {格子B, 線}
    Dictionary<ReGemGridSlot, Dictionary<ReGemGridSlot, ReGemLine>> currentAliveLines = new Dictionary<ReGemGridSlot, Dictionary<ReGemGridSlot, ReGemLine>>();
 
    public void init()
    {
        isInit = true;
    }
 
    // 回傳是否成功
    public bool createOneLine(ReGemGridSlot slotFrom, ReGemGridSlot slotTo)
    {
        if(!isInit)
        {
            return false;
        }
 
        if(slotFrom == null || slotTo == null)
        {
            return false;
        }
 
        ReGemGridSlot slotLeft = null;
        ReGemGridSlot slotRight = null;
        // The slot with the larger realIndex_x, or on a tie the larger or equal realIndex_y,
        // becomes slotLeft. Example: (2,5) to (4,1) and (4,1) to (2,5) both give slotLeft (4,1)
        // and slotRight (2,5). deleteOneLine repeats this rule, so the two must change together.
        if(slotFrom.realIndex_x > slotTo.realIndex_x)
        {
            slotLeft = slotFrom;
            slotRight = slotTo;
        }
        else if (slotFrom.realIndex_x == slotTo.realIndex_x && slotFrom.realIndex_y >= slotTo.realIndex_y)
        {
            slotLeft = slotFrom;
            slotRight = slotTo;
        }
        else
        {
            slotLeft = slotTo;
            slotRight = slotFrom;
        }
 
        // An existing line for the pair makes the call return false without taking anything from
        // the pool.
        if (currentAliveLines.ContainsKey(slotLeft))
        {
            if (currentAliveLines[slotLeft].ContainsKey(slotRight))
            {
                return false;
            }
        }
 
        ReGemLine line = fetchOneLine();
        line.setData(slotLeft, slotRight);
        line.setVisable(true);
        // As the last sibling, the new line is drawn above its earlier UI siblings.
        line.transform.SetAsLastSibling();
        if (!currentAliveLines.ContainsKey(slotLeft))
        {
            currentAliveLines.Add(slotLeft, new Dictionary<ReGemGridSlot, ReGemLine>());
        }
        currentAliveLines[slotLeft][slotRight] = line;
 
        return true;
    }
 
    // 回傳是否成功
    public bool deleteOneLine(ReGemGridSlot slotFrom, ReGemGridSlot slotTo)
    {
        if (!isInit)
        {
            return false;
        }
 
        if (slotFrom == null || slotTo == null)
        {
            return false;
        }
 
        ReGemGridSlot slotLeft = null;
        ReGemGridSlot slotRight = null;
        if (slotFrom.realIndex_x > slotTo.realIndex_x)
        {
            slotLeft = slotFrom;
            slotRight = slotTo;
        }
        else if (slotFrom.realIndex_x == slotTo.realIndex_x && slotFrom.realIndex_y >= slotTo.realIndex_y)
        {
            slotLeft = slotFrom;
            slotRight = slotTo;
        }
        else
        {
            slotLeft = slotTo;
            slotRight = slotFrom;
        }
 
        ReGemLine line = null;
        if (currentAliveLines.ContainsKey(slotLeft))
        {
            if (currentAliveLines[slotLeft].ContainsKey(slotRight))
            {
                line = currentAliveLines[slotLeft][slotRight];
                // The inner dictionary is kept even when it becomes empty, and createOneLine
                // reuses it for the same slotLeft.
                currentAliveLines[slotLeft].Remove(slotRight);
            }
        }
        
 
        if(line != null)
        {
            line.setVisable(false);
            gemLinePool.destroyOneComponent(line);
            return true;
        }
 
        // A pair with no tracked line returns false.
        return false;
    }
 
    private ReGemLine fetchOneLine()
    {
        if (!isInit)
        {
            return null;
        }
 
        // The null return above is not reached from createOneLine, which has already checked
        // isInit.
        ReGemLine line = gemLinePool.getOneComponent();
 
        return line;
    }
 
    public void clearAllLines()
    {
        if (!isInit)
        {
            return;
        }
 
        foreach (var groupLines in currentAliveLines)
        {
            foreach (var line in groupLines.Value)
            {
                line.Value.setVisable(false);
                gemLinePool.destroyOneComponent(line.Value);
            }
        }
        // The table is cleared only after both loops finish, since removing entries during
        // enumeration would throw.
        currentAliveLines.Clear();
    }
}
