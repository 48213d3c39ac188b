/*
 * Turns elapsed time into new gems: syncUpdate adds scaled time, and once at least one supply
 * period has passed it asks funcCheckCreateGem for up to that many drop positions, draws exactly
 * as many gem functions through getNextNGemFunc, and hands both lists to funcCreateGem. init must
 * run first, since it sets both delegates and the controller that getNextGemFunc reads buffs from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

/// <summary>
/// Fills the board: every TIME_PER_SUPPLY seconds (scaled by timeFactor and the supply speed) one
/// more gem is due. Queued gems come first, then gems a buff asks for, then random ones.
/// </summary>
[Serializable]
public class ReGemSupplier
{
    public float TIME_PER_SUPPLY = 0.2f;
    public float timeFactor = 1;
    public RG_Supplier_AfterSupplyType afterSupplyType = RG_Supplier_AfterSupplyType.AlwaysSetToZero;
    public Queue<ReGemFuncBase> presetGemGenerator = new Queue<ReGemFuncBase>();

    float supplySpeed = 1;
    float currentTime;
    bool isFever;
    List<float> randomAdditionalGemChanceList = new List<float>();
    Func<int, List<DorvimexTuple<Vector3, ReGemGridSlot>>> funcCheckCreateGem;
    Action<List<DorvimexTuple<Vector3, ReGemGridSlot>>, List<ReGemFuncBase>> funcCreateGem;
    ReGemController controller;

    public void init(
        Func<int, List<DorvimexTuple<Vector3, ReGemGridSlot>>> funcCheckCreateGem,
        Action<List<DorvimexTuple<Vector3, ReGemGridSlot>>, List<ReGemFuncBase>> funcCreateGem,
        ReGemController controller)
    {
        this.funcCheckCreateGem = funcCheckCreateGem;
        this.funcCreateGem = funcCreateGem;
        this.controller = controller;
        currentTime = 0;
        presetGemGenerator.Clear();
    }

    public void SetSupplySpeed(float speed)
    {
        supplySpeed = speed;
    }

    /// <summary>
    /// One chance per hero: a random gem of hero i brings one more of the same hero with chance
    /// chanceList[i].
    /// </summary>
    public void SetRandomAdditionalGemChanceList(List<float> chanceList)
    {
        randomAdditionalGemChanceList = chanceList;
    }

    public void setAsFeverRandomGemGenerator()
    {
        isFever = true;
    }

    public void setAsNormalRandomGemGenerator()
    {
        isFever = false;
    }

    public void syncUpdate(float deltaTime)
    {
        currentTime += deltaTime * timeFactor * supplySpeed;
        // Below one period nothing happens and the time keeps accumulating, so short frames add up
        // rather than being lost.
        if (currentTime < TIME_PER_SUPPLY) return;

        // A zero supply time asks for every free slot at once.
        int targetCount = TIME_PER_SUPPLY > 0 ? (int)(currentTime / TIME_PER_SUPPLY) : int.MaxValue;
        // With TIME_PER_SUPPLY 0.2 and 0.5 accumulated, targetCount is 2; the callback may return
        // fewer positions, and only that many functions are drawn, so queued gems not needed stay
        // queued.
        List<DorvimexTuple<Vector3, ReGemGridSlot>> positions = funcCheckCreateGem(targetCount);
        if (positions.Count > 0)
        {
            funcCreateGem(positions, getNextNGemFunc(positions.Count));
        }

        // SetToExactly carries the remainder (0.5 - 2 * 0.2 = 0.1) into the next frame, even if
        // fewer gems were placed; any other mode discards it.
        if (afterSupplyType == RG_Supplier_AfterSupplyType.SetToExactly && TIME_PER_SUPPLY > 0)
            currentTime -= targetCount * TIME_PER_SUPPLY;
        else
            currentTime = 0;
    }

    public List<ReGemFuncBase> getNextNGemFunc(int count)
    {
        var result = new List<ReGemFuncBase>();
        for (int i = 0; i < count; i++)
        {
            result.Add(getNextGemFunc());
        }
        return result;
    }

    ReGemFuncBase getNextGemFunc()
    {
        if (presetGemGenerator.Count > 0)
        {
            return presetGemGenerator.Dequeue();
        }
        // The first buff that returns a function wins, so the list order decides between buffs.
        foreach (GemBuffEffect buffEffect in controller.gemBuffEffectList)
        {
            ReGemFuncBase buffGemFunc = buffEffect.getNextGemFunc();
            if (buffGemFunc != null) return buffGemFunc;
        }

        // The integer overload excludes the maximum, giving heroes 0 to HEROES_PER_TEAM - 1.
        int owningChar = UnityEngine.Random.Range(0, GameDefinitions.Instance.HEROES_PER_TEAM);
        if (isFever)
        {
            return new Fever_ReGemFunc(null, owningChar);
        }
        // An extra gem is queued, so the next call returns it before buffs or randomness; fever
        // gems never add one, and a hero without an entry gets none.
        if (owningChar < randomAdditionalGemChanceList.Count && UnityEngine.Random.Range(0f, 1f) < randomAdditionalGemChanceList[owningChar])
        {
            presetGemGenerator.Enqueue(new Normal_ReGemFunc(null, owningChar));
        }
        return new Normal_ReGemFunc(null, owningChar);
    }
}
