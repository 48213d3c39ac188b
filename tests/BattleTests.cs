using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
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
    /// A battle scene's fixed objects as the scene holds them: the battle in a normal fight, the
    /// prefab and effect handlers with the bar, text and shadow prefabs, the skill table holding
    /// each hero's gem skill (a hit on the nearest opponent), and the environment buffs.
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
        return battle;
    }

    /// <summary>
    /// A character prefab: body and movement colliders, an animator, its head and middle points and
    /// its attack range.
    /// </summary>
    static GameObject UnitPrefab()
    {
        Engine.RegisterPrefab("Unit", () =>
        {
            var go = new GameObject("unit");
            go.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
            go.AddComponent<Rigidbody2D>();
            var animator = go.AddComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController();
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
            return go;
        });
        return Resources.Load<GameObject>("Unit");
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
        // The shipped wave rows name no monster type ('t'); the monster type table holds one.
        wave[0].type = 1;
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
    /// Gem links played as the board hands them on, and the skill animation as the animator plays
    /// it, each second, until one side is down or a minute is over.
    /// </summary>
    static void Fight(List<BattleUnitController> heroes, BattleUnitController monster)
    {
        for (int second = 0; second < 60 && !monster.IsDead && heroes.Exists(h => !h.IsDead); second++)
        {
            foreach (var unit in new List<BattleUnitController>(heroes) { monster })
            {
                if (unit.IsDead) continue;
                unit.PublicCastSkillByType(OSkillTriggerType.GemConnection, 2);
                var state = unit.m_animator.GetBehaviour<SkillStateBehavior>();
                state.OnStateEnter(unit.m_animator, new AnimatorStateInfo(), 0);
                state.OnStateExit(unit.m_animator, new AnimatorStateInfo(), 0);
            }
            for (int frame = 0; frame < 60; frame++) Engine.RunFrame(1f / 60f);
        }
    }

    [Fact]
    public void AFightOfTheStagesFirstWaveIsWonByStrongHeroesAndLostByWeakOnes()
    {
        foreach (bool strong in new[] { true, false })
        {
            Engine.Reset();
            var battle = Scene();
            var prefab = UnitPrefab();
            BattleUnitData monsterData = Monster();
            monsterData.m_skillList.Add(new HeroSkillDBEntity { skillId = 301, level = 1 });
            var heroes = new List<BattleUnitController>();
            for (int i = 0; i < 2; i++)
                heroes.Add(battle.createMinion(BattleUnitController.UnitCamp.PLAYER, prefab, strong ? Hero(5000, 2000) : Hero(30, 1), new Vector3(-3 * i, 0, 0)));
            var monster = battle.createMinion(BattleUnitController.UnitCamp.ENEMY, prefab, monsterData, new Vector3(6, 0, 0));
            Engine.RunFrame(1f / 60f);

            Fight(heroes, monster);

            Assert.Equal(strong, monster.IsDead);
            Assert.Equal(!strong, heroes.TrueForAll(h => h.IsDead));
            Assert.Equal(strong, battle.BattleHeroList.Count > 0);
        }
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
