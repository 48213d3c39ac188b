/*
 * A scene MonoBehaviour that the gem controller calls through IRG_GemToBattleBridge as the player
 * selects, cancels and deletes gem lines. Each handler turns those events into battle actions:
 * target previews and energy counts while selecting, skill casts and combo, chain and star records
 * when a deletion starts, a pooled flying effect for each destroyed gem, and one-shot sounds. Most
 * handlers choose their path from the function type of the first gem in the line. The static
 * instance is set in Awake and set to null in OnDestroy, so it is null outside that span. The
 * bridge also reads and updates the RG_Ingame_BridgeMaster singleton for audio clips, fever
 * counters and the ultimate check.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Config place for binding Gem Mechanism into Battle Logic.
/// </summary>
public class RG_Ingame_GemToBattleBridge : MonoBehaviour, IRG_GemToBattleBridge
{
    /// <summary>
    /// Gem to CharacterのPrefab（全色統一） 
    /// </summary>
    public RE_GemToCharPool gemToCharacterUltimate_Prefab;
    /// <summary>
    /// Gem to CharacterのPrefab（属性別）
    /// </summary>
    public List<RE_GemToCharPool> gemToCharacter_PrefabList = new List<RE_GemToCharPool>();

    /// <summary>
    /// Gem to Battle Bridge instance.
    /// 属性エフェクト（攻撃エフェクト）からGemからの一つ一つレンダリング
    /// </summary>
    private static RG_Ingame_GemToBattleBridge _instance;
    public static RG_Ingame_GemToBattleBridge instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Handels the one gem destory.
    /// </summary>
    /// <param name="gem">Gem.</param>
    /// <param name="connectLine">Connect line.</param>
    public void handelOneGemDestory(ReGemContainer gem, ReGemConnectLine connectLine)
    {
        // -1 means no character; createGemToCharGameObject then returns without spawning anything.
        int charIndex = -1;
        // カウント
        if (connectLine.list.Count > 0)
        {
            // A normal-headed line only gives an owner for normal gems. An ultimate-headed line
            // also accepts the ultimate gem itself. Any other gem keeps -1.
            if (connectLine.list[0].item1.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc)
            {
                if (gem.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc)
                {
                    Normal_ReGemFunc actGem = (Normal_ReGemFunc)gem.gemFunction;
                    charIndex = actGem.owningChar;
                }
            }
            else if (connectLine.list[0].item1.gemFunction.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc)
            {
                if (gem.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc)
                {
                    Normal_ReGemFunc actGem = (Normal_ReGemFunc)gem.gemFunction;
                    charIndex = actGem.owningChar;
                }
                else if (gem.gemFunction.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc)
                {
                    Ultimate_ReGemFunc actGem = (Ultimate_ReGemFunc)gem.gemFunction;
                    charIndex = actGem.owningChar;
                }
            }
            else if (connectLine.list[0].item1.gemFunction.gemFuncType == RG_GemFuncType.Fever_ReGemFunc)
            {
                //　キャラゲージアップ
                Fever_ReGemFunc actGem = (Fever_ReGemFunc)gem.gemFunction;
                // The gem is cast directly to Fever_ReGemFunc, so in a fever-headed line each
                // destroyed gem must be of that type.
                charIndex = actGem.owningChar;
            }
        }
        createGemToCharGameObject(gem, charIndex);//オブジェクトプールから生成
    }

    /// <summary>
    /// Createの属性エフェクト
    /// カウントTEXT
    /// </summary>
    /// <param name="gem"></param>
    /// <param name="charIndex"></param>
    private void createGemToCharGameObject(ReGemContainer gem, int charIndex)
    {
        RE_GemToCharPool instantiatedPool = null;
        BattleUnitController targetCharacter = null;

        // Out-of-range indices, including -1, end here with no effect object.
        if (charIndex >= 0 && charIndex < BattleContorller.Instance.CharaList.Count)
        {
            targetCharacter = BattleContorller.Instance.CharaList[charIndex];
        }
        else
        {
            return;
        }

        if (targetCharacter != null)
        {
            // During Fever every gem flies with the single shared prefab. Otherwise the
            // character's elementType indexes the list, so the list needs an entry for each
            // element value used.
            if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Fever)
            {
                instantiatedPool = gemToCharacterUltimate_Prefab;
            }
            else
            {
                //アクティブタイム時に消える玉
                instantiatedPool = gemToCharacter_PrefabList[(int)targetCharacter.Unit.Data.elementType];
            }
            
            if (instantiatedPool != null)
            {
                // The object comes from the pool and is positioned, given its target character and
                // origin before init, which runs last.
                var instantiatedGameObject = instantiatedPool.getOneComponent();
                instantiatedGameObject.transform.position = gem.transform.position;
                instantiatedGameObject.character = targetCharacter;
                instantiatedGameObject.originPosition = gem.transform.position;
                instantiatedGameObject.init();
            }
        }
    }

    /// <summary>
    /// Handles the gem line delete start.
    /// </summary>
    /// <param name="connectLine">Connect line.</param>
    public void handleGemLineDeleteStart(ReGemConnectLine connectLine)
    {
        // Clears the energy counts and target markers left over from selection before any skill is
        // cast.
        BattleContorller.Instance.allyIconInfoArea.SetAllEnergyCount(0); //非同期でゲージUI表示OFF
        TargetObjectPoolController.Instance.ClearTargets();
        //通常玉
        if (connectLine.list.Count > 0)
        {
            if (connectLine.list[0].item1.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc)
            {
                // The distinct owners of normal gems in the line. Each casts once, and the whole
                // line length is the combo. Example: five gems, three from character 0 and two
                // from character 1, give two casts with combo 5. Energy is also added once per
                // cast.
                HashSet<int> attackerIndexArray = new HashSet<int>();
                foreach (var gemTuple in connectLine.list)
                {
                    if (gemTuple.item1.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc 
                        && !attackerIndexArray.Contains(gemTuple.item1.gemFunction.owningChar))
                    {
                        attackerIndexArray.Add(gemTuple.item1.gemFunction.owningChar);
                    }
                }

                foreach (int atkIndex in attackerIndexArray)
                {
                    castSkill(atkIndex, OSkillTriggerType.GemConnection, connectLine.list.Count);
                }

                BattleStarManager.Instance.setRecordAsMax(StarRecordType.SingleChainClearGems, connectLine.list.Count);
                // Gem combo is credited only to the owner of the first gem, whatever other owners
                // the line holds.
                GemComboController.Instance.AddGemCombo(connectLine.list[0].item1.gemFunction.owningChar);
            }
            else if (connectLine.list[0].item1.gemFunction.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc)
            {
                castSkill(connectLine.list[0].item1.gemFunction.owningChar, OSkillTriggerType.Ultimate, connectLine.list.Count);
                // The chain is passed 0 here, unlike the AddChain(1) used when an ultimate gem is
                // created.
                ChainTextController.Instance.AddChain(0);
                BattleStarManager.Instance.setRecordAsMax(StarRecordType.SingleChainClearGems, connectLine.list.Count);
                GemComboController.Instance.AddGemCombo(connectLine.list[0].item1.gemFunction.owningChar);
            }
            else if (connectLine.list[0].item1.gemFunction.gemFuncType == RG_GemFuncType.Fever_ReGemFunc)
            {
                // Fever lines cast nothing now; they only add to the counters that exitFeverMode
                // spends later.
                RG_Ingame_BridgeMaster.instance.addFeverCounter(connectLine.list[0].item1.gemFunction.owningChar, connectLine.list.Count);
            }
        }

        // Runs for every line, including empty and fever lines; checkingUltimateGem itself rejects
        // lines holding any non-normal gem.
        RG_Ingame_BridgeMaster.instance.checkingUltimateGem(connectLine);
    }

    /// <summary>
    /// Handles the gem line delete end.
    /// </summary>
    /// <param name="connectLine">Connect line.</param>
    public void handleGemLineDeleteEnd(ReGemConnectLine connectLine)
    {
        //do nothing
    }

    /// <summary>
    /// Acts only in CoopFight: re-enables input and hides the grid mask if one is assigned.
    /// </summary>
    public void SetPlayerInteractble()
    {
        if(BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
        {
            ReGemController.Instance.isPlayerInteractble = true;
            if(ReGemController.Instance.gridMask != null)
            {
                ReGemController.Instance.gridMask.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handles the select new gems.
    /// </summary>
    /// <param name="connectLine">Connect line.</param>
    public void handleSelectNewGems(ReGemConnectLine connectLine)
    {
        // The first gem's owner must index CharaList before any preview is shown.
        if (connectLine.list.Count > 0 && connectLine.list[0].item1.gemFunction.owningChar >= 0 && connectLine.list[0].item1.gemFunction.owningChar < BattleContorller.Instance.CharaList.Count)
        {
            BattleUnitController actor = BattleContorller.Instance.CharaList[connectLine.list[0].item1.gemFunction.owningChar];

            if (connectLine.list[0].item1.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc)
            {
                // Normal lines preview skill slot 0 with the GemConnection input for the current
                // length, and also show that length as the owner's energy count.
                FullOSkill normalOSkill = OSkillController.Instance.GetSkillBase(actor.Unit.Data.m_skillList[0].excelData.skillFunctionName);
                TargetObjectPoolController.Instance.ShowTargets(normalOSkill, actor, false, actor.GetSkillInput(OSkillTriggerType.GemConnection, connectLine.list.Count));

                BattleContorller.Instance.allyIconInfoArea.SetEnergyCountByIndex(connectLine.list[0].item1.gemFunction.owningChar, connectLine.list.Count);
            }
            else if (connectLine.list[0].item1.gemFunction.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc)
            {
                // Ultimate lines preview skill slot 1, so the owner's skill list needs at least
                // two entries. No energy count is shown for them.
                FullOSkill ultimateOSkill = OSkillController.Instance.GetSkillBase(actor.Unit.Data.m_skillList[1].excelData.skillFunctionName);
                TargetObjectPoolController.Instance.ShowTargets(ultimateOSkill, actor, true, actor.GetSkillInput(OSkillTriggerType.Ultimate, connectLine.list.Count));
            }
        }
    }

    /// <summary>
    /// Handles the select gems.
    /// </summary>
    /// <param name="connectLine">Connect line.</param>
    public void handleSelectGems(ReGemConnectLine connectLine)
    {
        // Only updates the energy count, and only for normal-headed lines with a valid owner;
        // target previews are left as set by handleSelectNewGems.
        if (connectLine.list.Count > 0 
            && connectLine.list[0].item1.gemFunction.owningChar >= 0 
            && connectLine.list[0].item1.gemFunction.owningChar < BattleContorller.Instance.CharaList.Count && connectLine.list[0].item1.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc 
            )
        {
            BattleContorller.Instance.allyIconInfoArea.SetEnergyCountByIndex(connectLine.list[0].item1.gemFunction.owningChar, connectLine.list.Count);
        }
    }

    /// <summary>
    /// Handles the cancel gem line.
    /// </summary>
    /// <param name="connectLine">Connect line.</param>
    public void handleCancelGemLine(ReGemConnectLine connectLine)
    {
        // Undoes the selection display in the same way handleGemLineDeleteStart does, but casts
        // nothing.
        BattleContorller.Instance.allyIconInfoArea.SetAllEnergyCount(0);
        TargetObjectPoolController.Instance.ClearTargets();
    }

    /// <summary>
    /// Handles the play sound.
    /// </summary>
    /// <param name="clipType">Clip type.</param>
    /// <param name="pitch">Pitch.</param>
    /// <param name="volume">Volume.</param>
    public void handlePlaySound(RG_AudioClipType clipType, float pitch = 1.0f, float volume = 1.0f)
    {
        // Silent unless sound is enabled. A clip type missing from the table, or a null clip, also
        // plays nothing.
        if (DataManager.Instance != null
            && DataManager.Instance.clientCacheData != null
            && DataManager.Instance.clientCacheData.isSoundOn)
        {
            if (RG_Ingame_BridgeMaster.instance.gemAudioTable.ContainsKey(clipType))
            {
                AudioClip clip = RG_Ingame_BridgeMaster.instance.gemAudioTable[clipType];

                if (clip != null)
                {
                    // Each sound gets its own temporary GameObject so overlapping sounds do not
                    // share an AudioSource.
                    GameObject _go = new GameObject("One shot audio");
                    AudioSource source = _go.AddComponent(typeof(AudioSource)) as AudioSource;
                    source.clip = clip;
                    source.volume = volume;
                    source.pitch = pitch;
                    source.Play();

                    // The lifetime is the clip length times timeScale. Example: a 0.5 s clip at
                    // timeScale 2 is destroyed after 1 s.
                    UnityEngine.Object.Destroy(_go, clip.length * Time.timeScale);
                }
            }

        }
    }

    /// <summary>
    /// Castの技
    /// </summary>
    /// <param name="charId"></param>
    /// <param name="triggerType"></param>
    /// <param name="combo"></param>
    private void castSkill(int charId, OSkillTriggerType triggerType, int combo)
    {
        // The cast happens only when the index is valid and the slot is non-null.
        if (charId >= 0 
            && charId < BattleContorller.Instance.CharaList.Count 
            && BattleContorller.Instance.CharaList[charId] != null)
        {
            BattleContorller.Instance.CharaList[charId].PublicCastSkillByType(triggerType, combo, false, 
                ChainTextController.Instance.Chain, GemComboController.Instance.GetNowCombo(charId));
        }

        // Energy is added and the tutorial is notified even when the cast above was skipped.
        EnergyBarController.Instance.AddEnergyByCombo(ChainTextController.Instance.Chain);

        //call new battle tutorial
        if (NewBattleTutorialController.Instance != null)
        {
            NewBattleTutorialController.Instance.OnSkillCast();
        }
    }
}
