/*
 * Keeps a list of buffs tagged by game mode and applies the ones for a given mode to a single
 * battle unit. It does this by wrapping them in one attack record cast by that unit.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

[System.Serializable]
public class EnvironmentBuffData
{
    [SerializeField]
    public BattleContorller.GameMode gameMode = BattleContorller.GameMode.PVP;
    [SerializeField]
    public OSkillApplyBuffData buffData = new OSkillApplyBuffData();
    public EnvironmentBuffData()
    {
    }


}
public class EnvironmentBuffController : MonoBehaviour
{
    static EnvironmentBuffController _instance;
    public List<EnvironmentBuffData> buffData = new List<EnvironmentBuffData>();
    public static EnvironmentBuffController Instance
    {
        get
        {
            return _instance;
        }
    }
    // Use this for initialization
    void Awake()
    {
        _instance = this;
    }


    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
    }

    void Update()
    {
    }


    public List<EnvironmentBuffData> getList(BattleContorller.GameMode gameMode)
    {
        // FindAll returns a new list, which is empty when no entry matches.
        return buffData.FindAll(a => a.gameMode == gameMode);
    }


    public void applyBuffs(BattleContorller.GameMode gameMode, BattleUnitController unit)
    {
        List<EnvironmentBuffData> list = getList(gameMode);

        OFullAttackData attackData = new OFullAttackData()
        {
            caster = unit
        };

        // Each matching entry's buffData first receives the record's skill input, then joins
        // applyBuffList. The unit applies them all in one applyBuffAndDebuff call.
        attackData.skillAttack.applyBuffList = new List<OSkillApplyBuffData>();
        foreach (EnvironmentBuffData data in list)
        {
            data.buffData.recieveRealSkillData(attackData.skillInput);
            attackData.skillAttack.applyBuffList.Add(data.buffData);
        }

        unit.applyBuffAndDebuff(attackData);

    }
}
