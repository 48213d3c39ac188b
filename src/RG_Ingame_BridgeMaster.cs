/*
 * A lazily created singleton holding per-battle gem state that the gem bridges share: the gem
 * sound clips, the fever-mode counter per character, and whether ultimate gems are unlocked. init
 * must run before sounds play, since handlePlaySound only reads gemAudioTable, and it also decides
 * isAbleToUltimate. checkingUltimateGem uses that flag to turn a line of normal gems from one
 * owner into an ultimate gem. Fever mode runs in three steps: enterFeverMode seeds the counters,
 * addFeverCounter adds to them, and exitFeverMode casts the Ultimate skills and empties them.
 * Clear empties both dictionaries but leaves isFever and isAbleToUltimate unchanged.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using UnityEngine;

/// <summary>
/// 各ステージで管理される専用ブリッジマスター
/// Responsible for:　Audio Management of Gem, Fever Counter
/// 音声管理
/// </summary>
public class RG_Ingame_BridgeMaster
{
    /// <summary>
    /// The instance.
    /// </summary>
    private static RG_Ingame_BridgeMaster _instance;

    /// <summary>
    /// Instance of this singleton class.
    /// </summary>
    public static RG_Ingame_BridgeMaster instance
    {
        // The instance is built on first access; the private constructor leaves this getter as the
        // only way to create one.
        get
        {
            if(_instance == null)
            {
                _instance = new RG_Ingame_BridgeMaster();
            }
            return _instance;
        }
    }

    public bool isFever = false;                                //フィーバーモードかどうか
    public bool isAbleToUltimate = true;                        //見切れていない時true 見切れているときfalse
    /// <summary>
    /// Keys are character indices seeded by enterFeverMode. A key is removed once its character is
    /// found dead, and the values are raw gem counts.
    /// </summary>
    public Dictionary<int, int> feverCounterDict = new Dictionary<int, int>();  //フィーバーモードで消した玉を_格納

    /// <summary>
    /// Array of audio for gems.
    /// </summary>
    public Dictionary<RG_AudioClipType, AudioClip> gemAudioTable = new Dictionary<RG_AudioClipType, AudioClip>();

    /// <summary>
    /// Constructor.
    /// </summary>
    private RG_Ingame_BridgeMaster()
    {
    }

    /// <summary>
    /// Clear this instance.
    /// </summary>
    public void Clear()
    {
        feverCounterDict.Clear();
        gemAudioTable.Clear();
    }

    //初期処理
    public void init()
    {
        // The table is emptied first because Dictionary.Add throws on a duplicate key, so calling
        // init a second time would fail without this.
        gemAudioTable.Clear();
        // Instantiate audio clip by using magic string.
        var audioClipPress = DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameCubePress", "Assets/Media/Ingame/Sound/{0}.wav",
                "Ingame_Sound.unity3d");
        gemAudioTable.Add(RG_AudioClipType.AudioClipPress, audioClipPress);

        var audioClipRelease = DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameReleaseV5", "Assets/Media/Ingame/Sound/{0}.wav",
                "Ingame_Sound.unity3d");
        gemAudioTable.Add(RG_AudioClipType.AudioClipRelease, audioClipRelease);

        var audioClipDestroy = DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameCubeDestroy", "Assets/Media/Ingame/Sound/{0}.wav",
                "Ingame_Sound.unity3d");
        gemAudioTable.Add(RG_AudioClipType.AudioClipDestroy, audioClipDestroy);

        // The drop clip is loaded from an .ogg path, while the other three use .wav.
        var audioClipDrop = DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameCubeDrop","Assets/Media/Ingame/Sound/{0}.ogg",
                "Ingame_Sound.unity3d");
        gemAudioTable.Add(RG_AudioClipType.AudioClipDrop, audioClipDrop);

        // The unlock check runs on every init and recomputes the flag from true.
        CheckIsAbleToUltimate();
    }

    /// <summary>
    /// アルティメット有効解放ステージの進捗状況チェック
    /// 解放クリアしている場合、アルティメットが解放
    /// </summary>
    private void CheckIsAbleToUltimate()
    {
        // Starts unlocked. Every early return below, a null ULTIMATE_GEM_OPEN_STAGE, or missing
        // player data all leave it unlocked. Only the progress check at the end can lock it.
        isAbleToUltimate = true;

        // When it is from pvp, ultimate gem should be able to.
        if(BattleContorller.Instance.comeFromScene == SceneName.Temp_FakePVP.ToString())
        {
            return;
        }

        // When it is from pve, ultimate gem should be able to.
        if (BattleContorller.Instance.comeFromScene == SceneName.Temp_FakeData.ToString())
        {
            return;
        }

        // When it is from PlayerTutorial, ultimate gem should be able to.
        if(BattleContorller.Instance.comeFromScene == SceneName.TutorialStartingScene.ToString())
        {
            return;
        }

        // The stage id is also compared against the current fight's id, so it must match
        // normalFightData.id exactly.
        if (GameDefinitions.Instance.ULTIMATE_GEM_OPEN_STAGE != null)
        {
            string ultimateOpenStage = GameDefinitions.Instance.ULTIMATE_GEM_OPEN_STAGE;
            if (BattleContorller.Instance != null && BattleContorller.Instance.normalFightData != null && BattleContorller.Instance.normalFightData.id == ultimateOpenStage)
            {
                return;//アルティメットを解放するところから始める時はロックを無視
            }


            if (DataManager.Instance != null && DataManager.Instance.GetPlayerData != null)
            {
                CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(ultimateOpenStage);
                StageProgressState stageProgressState = DataManager.Instance.GetPlayerData.checkStageProgress(stage);
                // Any state other than cleared, including in-progress, locks ultimates.
                isAbleToUltimate = (stageProgressState==StageProgressState.cleared);
            }
        }
    }

    /// <summary>
    /// アルティメット発動
    /// </summary>
    /// <param name="connectLine"></param>
    public void checkingUltimateGem(ReGemConnectLine connectLine)
    {
        // Reads the line in order. Every gem must be a normal gem and all must share one owner, or
        // success turns false. Example: four normal gems of owner 2 with ultimateRequireGems = 4
        // add one ultimate gem for owner 2. If one of them belongs to owner 1, or the line holds
        // an ultimate gem, nothing happens. In an empty line, owningChar stays -1 and nothing
        // happens either.
        bool success = true;

        //Ultimate開放され場合（左記のボスキャラが突破済みです）　
        if (isAbleToUltimate)
        {
            int owningChar = -1;
            int gemCounter = 0;

            //玉をチェックしながらキャラ所有状態の確認
            foreach (var tuple in connectLine.list)
            {
                if (tuple.item1.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc)
                {
                    if (owningChar == -1)
                    {
                        owningChar = tuple.item1.gemFunction.owningChar;
                        gemCounter++;
                    }
                    else if (owningChar != tuple.item1.gemFunction.owningChar)
                    {
                        success = false;
                    }
                    else
                    {
                        // Counting goes on after a mismatch, but success is already false, so the
                        // count is not used then.
                        gemCounter++;
                    }
                }
                else
                {
                    success = false;
                }
            }

            // The owner index must fall inside CharaList because it is used directly as an index
            // below.
            if (success && owningChar >= 0 && owningChar < BattleContorller.Instance.CharaList.Count)
            {
                // 必須love数 BattleUnitController（キャラクターコントローラー）初期化処理後に使用
                BattleUnitController actor = BattleContorller.Instance.CharaList[owningChar];   
                int requiredGem = actor.Unit.Data.heroData.heroExcelEntity.ultimateRequireGems;

                // A short line does not just fail: outside RealPVP it also resets the chain to 0
                // and halves the energy.
                if (gemCounter >= requiredGem)
                {
                    RG_Ingame_BattleToGemBridge.Instance.addOneSpecificGem(new Ultimate_ReGemFunc(null, owningChar));
                    // The chain ratio comes from the owner's ChainRatio attribute and is set
                    // before the chain is raised by one.
                    ChainTextController.Instance.SetAdjustRatio(actor.Unit.getCurrentAttrValue(AttributeType.ChainRatio));
                    ChainTextController.Instance.AddChain(1);
                }
                else if(BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.RealPVP)
                {
                    ChainTextController.Instance.SetChain(0);
                    EnergyBarController.Instance.MultiplyNowEnergy(0.5f);
                }
            }
        }
    }

    /// <summary>
    /// Seeds counters 0 to HEROES_PER_TEAM - 1 with zero. addFeverCounter only adds to keys that
    /// exist, so gems destroyed before this call are never counted. This method does not set
    /// isFever.
    /// </summary>
    public void enterFeverMode()
    {
        feverCounterDict.Clear();
        for (int i = 0; i < GameDefinitions.Instance.HEROES_PER_TEAM; i++)
        {
            feverCounterDict.Add(i, 0);
        }

        BattleStarManager.Instance.addRecordValue(StarRecordType.FeverCount, 1);
    }

    /// <summary>
    /// A valid index that was never seeded, or was already removed, is ignored. Example: a living
    /// character with counter 3 and combo 4 goes to 7, and the UI shows 7 after getGemRatio scales
    /// it by the character's GemCountRatio. A dead character's key is removed and its number set to
    /// 0.
    /// </summary>
    public void addFeverCounter(int charIndex, int combo)
    {
        if (0 <= charIndex && charIndex < BattleContorller.Instance.CharaList.Count)
        {
            if (feverCounterDict.ContainsKey(charIndex))
            {
                if (BattleContorller.Instance.CharaList[charIndex].IsDead)
                {
                    feverCounterDict.Remove(charIndex);
                    FeverUIController.Instance.SetNumber(charIndex, 0);
                }
                else
                {
                    feverCounterDict[charIndex] += combo;
                    FeverUIController.Instance.SetNumber(charIndex,
                        IngameRatio.getGemRatio(feverCounterDict[charIndex], true, 1, BattleContorller.Instance.CharaList[charIndex].Unit.getCurrentAttrValue(AttributeType.GemCountRatio)));
                }
            }
        }
    }

    /// <summary>
    /// Sums the raw counters of all valid indices, including characters dead at this point whose
    /// keys remain. Each living character casts its Ultimate with its own count. Example: {0:5,
    /// 1:3} casts with 5 and 3 and records 8.
    /// </summary>
    public void exitFeverMode()
    {
        int totalGemCount = 0;
        foreach(KeyValuePair<int, int> pair in feverCounterDict)
        {
            if(0 <= pair.Key && pair.Key < BattleContorller.Instance.CharaList.Count)
            {
                totalGemCount += pair.Value;
                if(!BattleContorller.Instance.CharaList[pair.Key].IsDead)
                {
                    BattleContorller.Instance.CharaList[pair.Key].PublicCastSkillByType(OSkillTriggerType.Ultimate, pair.Value, true, 
                        ChainTextController.Instance.Chain, GemComboController.Instance.GetNowCombo(pair.Key));
                }
            }
        }

        feverCounterDict.Clear();
        // The counters are cleared before the total is recorded, so a later exit without a new
        // enterFeverMode casts nothing.
        BattleStarManager.Instance.setRecordAsMax(StarRecordType.FeverGemClear, totalGemCount);
    }

    /// <summary>
    /// Reads through ReGemController.Instance, so it assumes a gem controller exists.
    /// </summary>
    public ReGemGrid getGrid()
    {
        return ReGemController.Instance.gemGrid;
    }

}
