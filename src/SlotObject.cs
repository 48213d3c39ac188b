/*
 * A vertical slot-machine reel built from SlotItem prefabs under SlotContainer. init makes one row
 * per input pair, maps each pair's item2 to its row index and appends a copy of the first row. set
 * starts goSlot, which accelerates the container toward lower y, wrapping position modulo slotNum
 * * slotHeight, until enough time has passed and it is near the slowdown point. stopToResult then
 * back-eases onto the result row, optionally shows endEffect, waits one second and calls
 * workDoneCallBack. slotHeight comes from the grid's cell height in Start, and a row's position is
 * its index times slotHeight.
 */
using UnityEngine;
using System.Collections;
using System;
using Dorvimex.Core.DataStructures;
using System.Collections.Generic;
using UnityEngine.UI;

public class SlotObject : MonoBehaviour {



    /// <summary>
    /// Keys are item2 values; Dictionary.Add throws on a duplicate key, so each input list needs
    /// distinct item2 values.
    /// </summary>
    Dictionary<string, int> resultMapping = new Dictionary<string, int>();

    public GameObject SlotContainer;
    public GameObject spinEffect;
    public GameObject endEffect;
    public Action workDoneCallBack;
    public bool onWork = false;

    /// <summary>
    /// Counts input rows only, not the extra copy, so the wrap period is slotNum * slotHeight and
    /// the copy at index slotNum stands in for row 0 as the reel wraps.
    /// </summary>
    int slotNum = 0;

    void Start () {
        GridLayoutGroup gridLayoutGroup = SlotContainer.GetComponent<GridLayoutGroup>();
        slotHeight = gridLayoutGroup.cellSize.y;
    }

    float resultStartPos;
    float resultEndPos;

    public void init(List< DorvimexTuple<string, string>> inputList, string defaultValue = "", FilterButton.LoadImageDelegate loadImageMethod = null, float imageSize = 25)
    {
        slotNum = 0;
        MultiUIPanelBase.DestroyAllChildGameObject(SlotContainer);

        resultMapping.Clear();
        DorvimexTuple<string, string> firstItem = null;
        foreach ( DorvimexTuple<string,string> data in inputList)
        {
            if (firstItem == null)
            {
                firstItem = data;
            }
            GameObject item = UI_PrefabLoader.Load ("SlotItem", SlotContainer, GetType ());

            FilterButton filter = item.GetComponent<FilterButton>();
            filter.Init(data.item1, loadImageMethod, data.item2, fakeF);
            filter.SetImageSize(imageSize);
            
            resultMapping.Add(data.item2, slotNum);
            slotNum += 1;
        }

        // The extra row repeats the first entry, so row 0's content is also visible just past the
        // last row.
        GameObject curItem = UI_PrefabLoader.Load("SlotItem", SlotContainer, GetType());
        SlotItem curSlotItem = curItem.GetComponent<SlotItem>();
        this.curSlotItem = curSlotItem;

        FilterButton curFilter = curItem.GetComponent<FilterButton>();
        curFilter.Init(firstItem.item1, loadImageMethod, firstItem.item2, fakeF);
        curFilter.SetImageSize(imageSize);
        setDefaultValue(defaultValue);
    } 

    public void setDefaultValue(string defaultValue = "" )
    {
        // Cancels any spin or stop coroutine before placing the reel directly.
        StopAllCoroutines();
        endEffect.SetActive(false);
        spinEffect.SetActive(false);
        int pos;
        // An unmapped value leaves the reel where it is.
        if (resultMapping.TryGetValue(defaultValue, out pos))
        {
            SlotContainer.transform.localPosition = new Vector3(0, pos * slotHeight, 0);
        }
    }

    public void set(float second, string resultValue, float slowDownTime = 2f, bool showEndEffect = false)
    {
        onWork = true;
        int pos;
        // An unmapped resultValue starts no spin.
        if (resultMapping.TryGetValue(resultValue, out pos))
        {
            resultEndPos = pos * slotHeight;
            // The slowdown starts slowDownTime rows above the result; for row 3 with slotHeight
            // 100 and slowDownTime 2, the end is 300 and the start is 500.
            resultStartPos = resultEndPos + slotHeight*slowDownTime;
            StartCoroutine(goSlot(second, slowDownTime, showEndEffect));
        }
    }

    IEnumerator goSlot(float stop, float slowDownTime = 2f, bool showEndEffect = false)
    {
        endEffect.SetActive(false);

        // count grows by 0.03 per step to match the 0.03 s wait, so it tracks elapsed seconds
        // roughly.
        float count = 0f;
        float speed = 0;
        // Wraps the slowdown point into the reel's period; with 5 rows of 100, a start of 500
        // becomes 0.
        float endPos = resultStartPos % (slotNum * slotHeight);
        if (endPos < 0f)
        {
            endPos += slotNum * slotHeight;
        }

        // The loop runs until stop - slowDownTime has passed and the reel is within half a row of
        // endPos. Because each step moves at most a quarter row, the reel cannot skip over that
        // window.
        while (count < stop - slowDownTime || Mathf.Abs(SlotContainer.transform.localPosition.y - endPos) > slotHeight / 2f )
        {
            count += 0.03f;
            // Speed drops by slotHeight/50 per step and is capped at -slotHeight/4; with height
            // 100 it goes -2, -4, … and clamps to -25 on the 13th step.
            speed -= (slotHeight / 50f);
            if (speed < -slotHeight/4f)
            {
                speed = -slotHeight / 4f;
            }
            addSlotSite(speed);
            yield return new WaitForSeconds(0.03f);
        }
        
        addSlotSite(speed);


        // The final stop takes between slowDownTime and slowDownTime + 1 seconds.
        float stopTime = UnityEngine.Random.Range(0f, 1f) + slowDownTime;
        StartCoroutine(stopToResult(stopTime, showEndEffect));
    }

    void addSlotSite(float speed)
    {
        float nextPosY = SlotContainer.transform.localPosition.y + speed;
        setSlotSite(nextPosY);
    }

    void setSlotSite(float position)
    {
        // C# % keeps the dividend's sign, so negatives are shifted up; with a period of 500, -30
        // becomes 470.
        position %= (slotNum * slotHeight);
        if (position < 0f)
        {
            position += slotNum * slotHeight;
        }
        SlotContainer.transform.localPosition = new Vector3(0, position, 0);
    }

    IEnumerator stopToResult(float times, bool showEndEffect = false)
    {

        float curTime = 0;
        // v is the back-ease overshoot, random in 0..4 and divided by the duration, so longer
        // stops overshoot less.
        float v = UnityEngine.Random.Range(0f, 4f) / times;
        float currentPos = SlotContainer.transform.localPosition.y;
        // Distance is made negative, so the reel keeps moving in the spin direction, and extra
        // turns of floor(times*4/slotNum) are added. With rows of 100, slotNum 5, current 10,
        // target 300 and times 2.5: 290, then -210, then -1210; 10 - 1210 wraps to 300.
        float distance = (resultEndPos - currentPos) % (slotNum*slotHeight);
        distance = (distance - slotNum * slotHeight) % (slotNum * slotHeight) - slotNum * slotHeight * Mathf.Floor(times*4 / slotNum);
        while (curTime<times)
        {
            // backease returns currentPos at t=0 and currentPos + distance at t=times; setSlotSite
            // wraps the intermediate values.
            float curValue = backease(curTime, currentPos, distance, times, v);
            setSlotSite(curValue);
            curTime += 0.03f;
            yield return new WaitForSeconds(0.03f);
        }
        // The loop never evaluates t = times, so the reel snaps exactly onto the result row here.
        SlotContainer.transform.localPosition = new Vector3(0, resultEndPos, 0);
        spinEffect.SetActive(false);

        if (showEndEffect)
            endEffect.SetActive(true);

        yield return new WaitForSeconds(1f);
        workDone();
    }

    void workDone()
    {
        endEffect.SetActive(false);
        // onWork is cleared before the callback, so the callback sees the reel as idle.
        onWork = false;
        workDoneCallBack.Invoke();
    }


    /// <summary>
    /// No-op handed to FilterButton.Init for the reel's items.
    /// </summary>
    void fakeF(string s)
    {
    }


    /// <summary>
    /// Back ease-out: t becomes t/d - 1 in [-1, 0), giving b at the start and b + c at t = d, and
    /// overshooting past b + c before settling when v &gt; 0.
    /// </summary>
    private float backease(float t, float b, float c, float d, float v = 3f)
    {
        float s = c;
        t = t / d - 1;
        return s * ((t) * t * ((v + 1) * t + v) + 1) + b;
    }

    SlotItem curSlotItem;
    /// <summary>
    /// Zero until Start reads the grid, so row positions depend on Start having run.
    /// </summary>
    float slotHeight;
}
