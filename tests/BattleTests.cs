using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BattleTests
{
    public BattleTests()
    {
        Engine.Reset();
        Random.InitState(7);
        foreach (var type in new[] { typeof(MonsterExcelEntity), typeof(MonsterTypeExcelEntity), typeof(MonsterLevelExcelEntity), typeof(StageWaveExcelEntity), typeof(HeroSkillExcelEntity), typeof(ParamExcelEntity) })
            GameExcelManagerLoader.initialExcelManager(type, "Assets/GameData/CSVData/");
        var texts = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization_en", "Assets/GameData/CSVData/{0}.bytes", "CSVData.unity3d");
        LocalizationConverter.abosrbOneLang("en", new MemoryStream(texts.bytes));
        Localizer.LanguageName = "en";
        Localizer.Clear();
        Localizer.Initialize();
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().BaseType.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static T Part<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A battle scene's fixed objects as the scene holds them: the battle in a normal fight and
    /// its handlers.
    /// </summary>
    static BattleContorller Scene()
    {
        var battleObject = new GameObject("battle");
        battleObject.SetActive(false);
        var battle = battleObject.AddComponent<BattleContorller>();
        battle.m_mainCamera = Part<CameraFollow>("camera");
        battle.m_characterContainer = new GameObject("heroes");
        battle.m_enemyContainer = new GameObject("enemies");
        battleObject.SetActive(true);
        battle.m_gameMode = BattleContorller.GameMode.NormalFight;
        Handlers();
        return battle;
    }

    /// <summary>
    /// The prefab and effect handlers with the bar, text and shadow prefabs, the skill table
    /// holding each hero's gem skill (a hit on the nearest opponent), and the environment buffs.
    /// </summary>
    static void Handlers()
    {
        Part<UIHandler>("ui");
        Part<PSkillController>("passives");
        Part<EnvironmentBuffController>("environment");
        var handler = Part<GameplayPrefabHandler>("prefabs");
        Engine.RegisterPrefab("HpBar", () => { var b = new GameObject("hp").AddComponent<HPBarControl>(); return b.gameObject; });
        Engine.RegisterPrefab("BuffText", () => { var t = new GameObject("buff"); t.AddComponent<TargetFollow>(); t.AddComponent<BuffTextControl>(); return t; });
        Engine.RegisterPrefab("DamageText", () => { var t = new GameObject("damage"); t.AddComponent<TargetFollow>(); t.AddComponent<DamageTextController>(); return t; });
        Engine.RegisterPrefab("Shadow", () => new GameObject("shadow").AddComponent<ShadowController>().gameObject);
        handler.m_hpBarPreFab = Resources.Load<GameObject>("HpBar");
        handler.m_buffTextPrefab = Resources.Load<GameObject>("BuffText");
        handler.m_DamageNumberPrefab = Resources.Load<GameObject>("DamageText");
        handler.m_shadowPrefab = Resources.Load<GameObject>("Shadow");

        var skills = Part<OSkillController>("skills");
        Engine.RegisterPrefab("Skill", () =>
        {
            var skill = new GameObject("skill").AddComponent<FullOSkill>();
            skill.skillAttack.damage.hitType = HitType.MustHit;
            skill.skillAttack.damage.isAbleToCritical = false;
            return skill.gameObject;
        });
        foreach (var skill in HeroSkillExcelManager.Instance.GetList)
            skills.skillTable[skill.skillFunctionName] = Resources.Load<GameObject>("Skill").GetComponent<FullOSkill>();
    }

    static GameObject UnitPrefab()
    {
        Engine.RegisterPrefab("Unit", () => NewUnit("unit"));
        return Resources.Load<GameObject>("Unit");
    }

    /// <summary>
    /// A character prefab: body and movement colliders, an animator, its head and middle points,
    /// its attack range; a Spine character, whose attack animation turns its hit box on and off and
    /// whose skill animation casts.
    /// </summary>
    static GameObject NewUnit(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
        go.AddComponent<Rigidbody2D>();
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController();
        animator.runtimeAnimatorController.states.AddRange(new[]
        {
            new AnimatorState { name = "Idle", behaviours = new[] { typeof(IdleWalkStateBehavior) } },
            new AnimatorState { name = "Attack", trigger = "Attack", next = "Idle", behaviours = new[] { typeof(AttackRightStateBehavior) }, events = new[] { "AttackOn", "AttackOff" } },
            new AnimatorState { name = "Skill", trigger = "Skill", next = "Idle", behaviours = new[] { typeof(SkillStateBehavior) }, events = new[] { "SkillCast" } },
            new AnimatorState { name = "Dead", trigger = "Dead", behaviours = new[] { typeof(DeadRightStateBehavior) } },
            new AnimatorState { name = "Victory", trigger = "Victory" },
        });
        var unit = go.AddComponent<BattleUnitAI>();
        unit.m_animator = animator;
        unit.m_topPoint = new GameObject("top").transform;
        unit.m_topPoint.SetParent(go.transform);
        unit.m_middlePoint = new GameObject("middle").transform;
        unit.m_middlePoint.SetParent(go.transform);
        Set(unit, "m_movementCollider", Part<BoxCollider2D>("move", go.transform));
        var atkCheck = new GameObject("atkCheck").transform;
        atkCheck.SetParent(go.transform);
        atkCheck.localPosition = new Vector3(3, 0, 0);
        Set(unit, "m_atkCheck", atkCheck);
        Set(unit, "m_isSpine", true);
        go.AddComponent<SpineAnimationEvent>();
        var hitBox = Part<BoxCollider2D>("hitBox", go.transform);
        hitBox.size = new Vector2(4, 4);
        hitBox.offset = new Vector2(2, 2);
        unit.normalAttackList.Add(hitBox.gameObject.AddComponent<NormalAttack>());
        return go;
    }

    static BattleUnitData Hero(long life, float atk)
    {
        return new BattleUnitData(1, "Hero1", life, atk, 10, 1f, new[] { 101, 102 }, new string[0]);
    }

    /// <summary>
    /// The first monster of the stage's first wave, at the wave's level from the stage's base level.
    /// </summary>
    static BattleUnitData Monster(int level = 1)
    {
        var waveExcel = new StageWaveExcelEntity();
        waveExcel.Copy(DataWithIDManager<StageWaveExcelEntity, int>.Instance.GetDataByID(1));
        waveExcel.SetBaseLevel(level);
        List<StageWaveEntry> wave = waveExcel.stageWaveData;
        EnemyDataList.initializeWithWave(wave);
        BattleUnitData data = EnemyDataList.DataTable[wave[0].id];
        data.ApplyWaveEntryData(wave[0]);
        return data;
    }

    static OFullAttackData Hit(BattleUnitController caster, bool isFever = false)
    {
        var attack = new OFullAttackData { caster = caster };
        attack.skillInput.triggerType = OSkillTriggerType.NormalAttack;
        attack.skillInput.isFeverCast = isFever;
        attack.skillAttack.damage.hitType = HitType.MustHit;
        attack.skillAttack.damage.isAbleToCritical = false;
        attack.skillAttack.damage.isAbleToPenetrate = false;
        attack.skillAttack.damage.skillAttackRatio = 100;
        attack.skillAttack.damage.skillFinalRatio = 100;
        return attack;
    }

    /// <summary>
    /// A scene object as the engine loads it: the component on an object that wakes once its
    /// serialized fields hold their objects (engine types filled by the prefab loader, the game's
    /// components by child objects built the same way, two levels down, or by prefabs for the
    /// fields naming one).
    /// </summary>
    static Component Load(System.Type type, Transform parent = null, int depth = 2)
    {
        var go = new GameObject(type.Name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent);
        var component = go.AddComponent(type);
        UI_PrefabLoader.FillFields(component);
        // A screen animation plays on showing and on its trigger, then ends.
        foreach (var animator in go.GetComponentsInChildren<Animator>(true))
            if (animator.runtimeAnimatorController == null)
            {
                animator.runtimeAnimatorController = new RuntimeAnimatorController();
                animator.runtimeAnimatorController.states.AddRange(new[]
                {
                    new AnimatorState { name = "Show", next = "End" },
                    new AnimatorState { name = "Enter", trigger = "Enter", next = "End" },
                    new AnimatorState { name = "End", behaviours = new[] { typeof(EndStateBehavior) } },
                });
            }
        for (var t = type; depth > 0 && t.Assembly == type.Assembly; t = t.BaseType)
            foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !field.IsNotSerialized && typeof(Component).IsAssignableFrom(field.FieldType)
                    && !field.FieldType.IsAbstract && field.FieldType.Assembly == type.Assembly && !(Object)field.GetValue(component))
                {
                    var fieldType = field.FieldType;
                    if (!field.Name.ToLower().Contains("prefab"))
                        field.SetValue(component, Load(fieldType, go.transform, depth - 1));
                    else
                    {
                        // A prefab the field refers to stays outside the scene, as an asset does.
                        Engine.RegisterPrefab(field.Name, () => Load(fieldType, null, depth - 1).gameObject);
                        field.SetValue(component, Resources.Load<GameObject>(field.Name).GetComponent(fieldType));
                    }
                }
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// The chapter's last stage (a wave, then a boss) as the team screen hands it to the battle
    /// scene, the battle scene's root objects, then frames until the battle's end state is over.
    /// </summary>
    static BattleContorller PlayStage(float heroLife, bool linkGems)
    {
        Engine.Reset();
        foreach (var type in typeof(MonsterExcelEntity).Assembly.GetTypes())
            if (!type.IsAbstract && type.Namespace == typeof(MonsterExcelEntity).Namespace && type.Name.EndsWith("ExcelEntity"))
                GameExcelManagerLoader.initialExcelManager(type, "Assets/GameData/CSVData/");
        DataFactoryBase.setInstance(new ClientDataFactory());
        var data = new GameObject("data").AddComponent<DataManager>();
        data.setPlayerData(new PlayerData());
        data.loadClientCacheData();
        var fight = new NormalFightData(CampaignStageExcelManager.Instance.GetList[2].ID) { playerHeroTeam = new HeroTeamDBEntity() };
        foreach (int id in new[] { 1, 2 })
        {
            DataManager.Instance.GetPlayerData.heroDictionary[id] = new HeroDBEntity { heroId = id, rank = 1, star = 1 };
            fight.playerHeroTeam.heroList.Add(id, new SingleHeroFightData(id, heroLife, 0));
        }
        DataPass.SetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, fight);
        DataPass.SetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, SceneName.Temp_FakeData.ToString());
        DataPass.SetParameter(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.NormalFight);

        Handlers();
        foreach (var name in new[] { "Hero1", "Hero2", "Slime", "Imp", "Golem" })
        {
            Engine.RegisterPrefab(name, () => NewUnit(name));
            GameplayPrefabHandler.Instance.m_preloadPrefabs.Add(Resources.Load<GameObject>(name));
        }
        var bite = Resources.Load<GameObject>("Skill");
        bite.name = "Bite";
        GameplayPrefabHandler.Instance.m_preloadPrefabs.Add(bite);
        // The screen's banners, effects and boss bar are hidden until shown.
        var ui = (IngameUIController)Load(typeof(IngameUIController));
        foreach (var animator in ui.GetComponentsInChildren<Animator>())
            if (animator != ui.ingameUIAnimator) animator.gameObject.SetActive(false);
        ui.bigHpBarObj = (HPBarControl)Load(typeof(BigHPBarController), ui.transform);
        ui.bigHpBarObj.gameObject.AddComponent<Animator>();
        ui.bigHpBarObj.gameObject.SetActive(false);
        foreach (var type in new[] { typeof(BattleStarManager), typeof(BackgroundManager), typeof(RG_Ingame_BattleToGemBridge), typeof(TargetObjectPoolController) })
            Load(type);
        var battle = (BattleContorller)Load(typeof(BattleContorller));
        for (int frame = 0; frame < 20 * 200 && battle.EndState != BattleContorller.EndGameState.END; frame++)
        {
            // Each second the board hands each hero a link of two gems (when the player plays it).
            if (linkGems && frame % 20 == 0 && battle.StartState == BattleContorller.StartGameState.START)
                foreach (var hero in battle.BattleHeroList) hero.PublicCastSkillByType(OSkillTriggerType.GemConnection, 2);
            Engine.RunFrame(1f / 20f);
        }
        return battle;
    }

    [Fact]
    public void TheStagesFightIsWonByLinkingGemsAndLostByHeroesLeftWithLittleLife()
    {
        // The result screens of the next scene read the fight handed back with its result.
        NormalFightData handedBack;
        var won = PlayStage(100, true);
        Assert.Equal(BattleContorller.EndGameState.END, won.EndState);
        Assert.Equal(won.MaxWaveIncludeBigBoss, won.CurrentWave);
        Assert.NotEmpty(won.BattleHeroList);
        Assert.True(DataPass.GetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, out handedBack));
        Assert.Equal(BattleResultState.Win, handedBack.resultState);

        var lost = PlayStage(1, false);
        Assert.Equal(BattleContorller.EndGameState.END, lost.EndState);
        Assert.Empty(lost.BattleHeroList);
        Assert.True(DataPass.GetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, out handedBack));
        Assert.Equal(BattleResultState.Lose, handedBack.resultState);
    }

    [Fact]
    public void ADefenceDebuffRaisesTheDamageAndAFeverOnlyPassiveLetsOnlyFeverHitsThrough()
    {
        var battle = Scene();
        var prefab = UnitPrefab();
        var hero = battle.createMinion(BattleUnitController.UnitCamp.PLAYER, prefab, Hero(5000, 500), Vector3.zero);
        var monsterData = Monster();
        monsterData.totalAttr.getSingleAttr(AttributeType.Def).valueFromHero = 400;
        monsterData.totalAttr.getSingleAttr(AttributeType.Life).valueFromHero = 100000;
        var monster = battle.createMinion(BattleUnitController.UnitCamp.ENEMY, prefab, monsterData, new Vector3(6, 0, 0));
        Engine.RunFrame(1f / 60f);

        long life = monster.Unit.HP;
        monster.recieveHit(Hit(hero));
        long plainDamage = life - monster.Unit.HP;

        var debuff = new BuffBase { buffName = "Armor Break", buffCategory = BuffCategory.Debuff };
        debuff.duration.inspectorValue = 5;
        debuff.attributeList.Add(new BuffBase.BuffAttribute { attributeType = AttributeType.Def });
        debuff.attributeList[0].value.inspectorValue = -400;
        var curse = Hit(hero);
        curse.skillAttack.applyBuffList.Add(new OSkillApplyBuffData { buff = debuff });
        curse.skillAttack.applyBuffList[0].recieveRealSkillData(new OSkillInput { skillEntity = new HeroSkillDBEntity() });
        monster.applyBuffAndDebuff(curse);

        life = monster.Unit.HP;
        monster.recieveHit(Hit(hero));
        long brokenDamage = life - monster.Unit.HP;
        Assert.True(plainDamage > 0);
        Assert.True(brokenDamage > plainDamage * 1.5, plainDamage + " then " + brokenDamage);

        // The debuff wears off after its 5 seconds.
        for (int frame = 0; frame < 6 * 60; frame++) Engine.RunFrame(1f / 60f);
        Assert.Equal(400f, monster.Unit.getCurrentAttrValue(AttributeType.Def));

        monster.onHitPassive = new FeverOnly_OnHitPassive();
        life = monster.Unit.HP;
        monster.recieveHit(Hit(hero));
        Assert.Equal(life, monster.Unit.HP);
        monster.recieveHit(Hit(hero, true));
        Assert.True(monster.Unit.HP < life);
    }
}
