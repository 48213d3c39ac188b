// The start program's part for the campaign: the fight scene (Real_NormalFight) with the managers its fight reads,
// the unit and skill prefabs the tables name (their bundles ship as blank placeholders), and the gem board; the
// team slots of the team screen, the stage blocks' stars, the result's star animation.
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>
	/// The objects of the fight scene beside its BattleContorller: the handlers, the screen, the stars, the
	/// background, the bridges between the fight and the gem board, the board, the tutorial.
	/// </summary>
	static readonly string[] s_fightObjects =
	{
		"UIHandler", "PSkillController", "EnvironmentBuffController", "GameplayPrefabHandler", "OSkillController",
		"IngameUIController", "BattleStarManager", "BackgroundManager", "RG_Ingame_BattleToGemBridge",
		"RG_Ingame_GemToBattleBridge", "GemComboController", "ReGemController", "TargetObjectPoolController",
		"NewBattleTutorialController", "ChainTextController", "EnergyBarController", "FeverUIController",
		"FriendUltimateController", "ReGem_AIController", "LittleCubeManager", "FXHandler",
	};

	static partial void registerCampaign()
	{
		Engine.RegisterScene(SceneName.Real_NormalFight.ToString(), buildFight);
		Engine.RegisterPrefab("Fight/HpBar", () => new GameObject("HpBar").AddComponent<HPBarControl>().gameObject);
		Engine.RegisterPrefab("Fight/BuffText", () => fightText<BuffTextControl>("BuffText"));
		Engine.RegisterPrefab("Fight/DamageText", () => fightText<DamageTextController>("DamageText"));
		Engine.RegisterPrefab("Fight/Shadow", () => new GameObject("Shadow").AddComponent<ShadowController>().gameObject);
		Engine.RegisterPrefab("Assets/Media/Ingame/Shadow/_Shadow.prefab", () => new GameObject("_Shadow").AddComponent<ShadowController>().gameObject);
	}

	static void buildFight()
	{
		var made = new Dictionary<Type, Component>();
		GameObject root = new GameObject(SceneName.Real_NormalFight.ToString());
		root.SetActive(false);
		foreach (string name in s_fightObjects)
		{
			build(root.transform, gameType(name), made);
		}
		BattleContorller fight = (BattleContorller)addComponent(root, typeof(BattleContorller), made);
		// The realtime PvP opponent's board, under the fight's enemy gem object, its view an id of its own.
		ReGemController board = (ReGemController)made[typeof(ReGemController)];
		board.enemyGemController = (ReGemController)build(fight.enemyGemObj.transform, typeof(ReGemController), new Dictionary<Type, Component>());
		board.enemyGemController.GetComponent<PhotonView>().viewID = 1;

		// A field naming a prefab holds one outside the scene, as an asset is, which the fight copies.
		foreach (Component component in root.GetComponentsInChildren<Component>(true).Where(c => c.GetType().Assembly == s_game).ToList())
		{
			foreach (System.Reflection.FieldInfo field in component.GetType().GetFields().Where(f => f.Name.ToLower().Contains("prefab") && f.FieldType.Assembly == s_game && typeof(Component).IsAssignableFrom(f.FieldType)))
			{
				Type type = field.FieldType;
				Component inScene = (Component)field.GetValue(component);
				if (inScene != null && inScene.gameObject != root)
				{
					UnityEngine.Object.DestroyImmediate(inScene.gameObject);
				}
				Engine.RegisterPrefab("Fight/" + type.Name, () => build(null, type, new Dictionary<Type, Component>()).gameObject);
				field.SetValue(component, Resources.Load<GameObject>("Fight/" + type.Name).GetComponent(type));
			}
		}
		board.gemPool.prefab = board.prefab_gem;
		board.enemyGemController.gemPool.prefab = board.enemyGemController.prefab_gem;

		// The screen's animations play their state and end; its banners, effects and the boss's big life bar
		// are hidden until the fight shows them.
		IngameUIController ui = (IngameUIController)made[typeof(IngameUIController)];
		ui.bigHpBarObj = (HPBarControl)build(ui.transform, typeof(BigHPBarController), made);
		ui.bigHpBarObj.gameObject.AddComponent<Animator>();
		Animator[] screen = ui.GetComponentsInChildren<Animator>(true);
		foreach (Animator animator in root.GetComponentsInChildren<Animator>(true))
		{
			if (animator.runtimeAnimatorController == null)
			{
				animator.runtimeAnimatorController = screenAnimation();
			}
			if (screen.Contains(animator) && animator != ui.ingameUIAnimator)
			{
				animator.gameObject.SetActive(false);
			}
		}

		// The prefabs the fight makes its bars, texts and attacks from; the skills the tables name come from
		// their bundles (blank placeholders), whose prefab entries are built here (the characters' in
		// registerUnits).
		GameplayPrefabHandler prefabs = (GameplayPrefabHandler)made[typeof(GameplayPrefabHandler)];
		prefabs.m_hpBarPreFab = Resources.Load<GameObject>("Fight/HpBar");
		prefabs.m_buffTextPrefab = Resources.Load<GameObject>("Fight/BuffText");
		prefabs.m_DamageNumberPrefab = Resources.Load<GameObject>("Fight/DamageText");
		prefabs.m_shadowPrefab = Resources.Load<GameObject>("Fight/Shadow");
		foreach (string skill in HeroSkillExcelManager.Instance.GetList.Where(k => k.isPassive == false).Select(k => k.skillFunctionName).Distinct())
		{
			Engine.RegisterPrefab("Assets/Media/Ingame/OSkill/" + skill + "/00_" + skill + ".prefab", () => new GameObject("Skill").AddComponent<FullOSkill>().gameObject);
		}
		foreach (string attack in DataWithIDManager<MonsterExcelEntity, int>.Instance.GetList.SelectMany(m => m.monsterAttackList).Select(a => a.prefabName).Distinct())
		{
			string name = attack;
			Engine.RegisterPrefab("Fight/Attack/" + name, () => new GameObject(name).AddComponent<FullOSkill>().gameObject);
			prefabs.m_preloadPrefabs.Add(Resources.Load<GameObject>("Fight/Attack/" + name));
		}
		root.SetActive(true);
	}

	/// <summary>
	/// The characters the tables name come from their bundles (blank placeholders), whose prefab entries are
	/// built here, each with the skins its heroes' awaken tiers and its monsters name. Every scene that shows a
	/// hero's model registers them once the tables are loaded: the loading scene, the hall and the fight.
	/// </summary>
	static void registerUnits()
	{
		IEnumerable<KeyValuePair<string, IEnumerable<string>>> units = HeroExcelManager.Instance.GetList
			.Select(h => new KeyValuePair<string, IEnumerable<string>>(h.heroPrefab, HeroAwakenExcelManager.Instance.GetList.Where(a => a.heroId == h.id).SelectMany(a => a.skin)))
			.Concat(DataWithIDManager<MonsterExcelEntity, int>.Instance.GetList.Select(m => new KeyValuePair<string, IEnumerable<string>>(m.prefab, m.skin ?? new List<string>())));
		foreach (IGrouping<string, KeyValuePair<string, IEnumerable<string>>> unit in units.Where(u => string.IsNullOrEmpty(u.Key) == false).GroupBy(u => u.Key))
		{
			string name = unit.Key;
			List<string> skins = unit.SelectMany(u => u.Value).Distinct().ToList();
			Engine.RegisterPrefab("Assets/Media/Ingame/Character/" + name + "/_Character_.prefab", () => unitPrefab(name, skins));
		}
	}

	static GameObject fightText<T>(string name) where T : Component
	{
		GameObject text = new GameObject(name);
		text.AddComponent<TargetFollow>();
		text.AddComponent<T>();
		return text;
	}

	/// <summary>
	/// A screen animation: it plays on showing and on its trigger, then ends.
	/// </summary>
	static RuntimeAnimatorController screenAnimation()
	{
		var controller = new RuntimeAnimatorController();
		controller.states.AddRange(new[]
		{
			new AnimatorState { name = "Show", next = "End" },
			new AnimatorState { name = "Enter", trigger = "Enter", next = "End" },
			new AnimatorState { name = "End", behaviours = new[] { typeof(EndStateBehavior) } },
		});
		return controller;
	}

	/// <summary>
	/// A character of the fight: body and movement colliders, its head and middle points, its attack range
	/// and hit box, a Spine character whose attack animation turns the hit box on and off and whose skill
	/// animation casts, its skeleton holding the skins, each with an attachment on a slot of its name.
	/// </summary>
	static GameObject unitPrefab(string name, List<string> skins)
	{
		GameObject unit = new GameObject(name);
		unit.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
		unit.AddComponent<Rigidbody2D>();
		Animator animator = unit.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController();
		animator.runtimeAnimatorController.states.AddRange(new[]
		{
			new AnimatorState { name = "Idle", behaviours = new[] { typeof(IdleWalkStateBehavior) } },
			new AnimatorState { name = "Attack", trigger = "Attack", next = "Idle", behaviours = new[] { typeof(AttackRightStateBehavior) }, events = new[] { "AttackOn", "AttackOff" } },
			new AnimatorState { name = "Skill", trigger = "Skill", next = "Idle", behaviours = new[] { typeof(SkillStateBehavior) }, events = new[] { "SkillCast" } },
			new AnimatorState { name = "Dead", trigger = "Dead", behaviours = new[] { typeof(DeadRightStateBehavior) } },
			new AnimatorState { name = "Victory", trigger = "Victory" },
		});
		BattleUnitAI ai = unit.AddComponent<BattleUnitAI>();
		ai.m_animator = animator;
		ai.m_topPoint = child(unit, "top");
		ai.m_middlePoint = child(unit, "middle");
		Transform move = child(unit, "move");
		Transform atkCheck = child(unit, "atkCheck");
		atkCheck.localPosition = new Vector3(3, 0, 0);
		setUnitField(ai, "m_movementCollider", move.gameObject.AddComponent<BoxCollider2D>());
		setUnitField(ai, "m_atkCheck", atkCheck);
		setUnitField(ai, "m_isSpine", true);
		var skeleton = new Spine.SkeletonData();
		foreach (string skin in skins)
		{
			skeleton.slots.Add(new Spine.SlotData(skin));
			skeleton.skins.Add(new Spine.Skin(skin) { attachmentsName = { skin } });
		}
		SkeletonAnimator spine = unit.AddComponent<SkeletonAnimator>();
		spine.skeleton = new Spine.Skeleton(skeleton);
		setUnitField(ai, "m_skeletonRender", spine);
		unit.AddComponent<SpineAnimationEvent>();
		unit.AddComponent<PhotonView>();
		BoxCollider2D hitBox = child(unit, "hitBox").gameObject.AddComponent<BoxCollider2D>();
		hitBox.size = new Vector2(4, 4);
		hitBox.offset = new Vector2(2, 2);
		ai.normalAttackList.Add(hitBox.gameObject.AddComponent<NormalAttack>());
		return unit;
	}

	static Transform child(GameObject parent, string name)
	{
		GameObject obj = new GameObject(name);
		obj.AddComponent<RectTransform>();
		obj.transform.SetParent(parent.transform);
		return obj.transform;
	}

	static void setUnitField(BattleUnitAI unit, string field, object value)
	{
		typeof(BattleUnitController).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(unit, value);
	}

	static partial void layoutCampaign(Component component)
	{
		// The characters' prefabs, in each scene that shows a hero's model.
		if (component is SceneLoadingSystem || component is UI_MainUIManager || component is BattleContorller)
		{
			registerUnits();
		}

		// The team screen's slots, one per hero a team holds (with a friend's hero).
		UI_TeamArrangePanel team = component as UI_TeamArrangePanel;
		if (team != null && team.currentTeamItemParentList.Count == 0)
		{
			int slots = Math.Max(GameDefinitions.Instance.HEROES_PER_TEAM, GameDefinitions.Instance.HEROES_WITHFRIEND_PER_TEAM);
			for (int i = 0; i < slots; i++)
			{
				team.currentTeamItemParentList.Add(child(team.gameObject, "TeamSlot" + i));
			}
		}

		// The energy bar: its fill's drain per second by the number of full bars (in fever too), its rise by
		// the chain of a link.
		EnergyBarController energy = component as EnergyBarController;
		if (energy != null && energy.increaseListByCombo.Length == 0)
		{
			energy.decreasePerSecByCount = Enumerable.Repeat(0.05f, energy.maxCount).ToArray();
			energy.feverDecreasePerSecByCount = Enumerable.Repeat(0.2f, energy.maxCount).ToArray();
			energy.increaseListByCombo = new[] { 0.1f, 0.15f, 0.2f, 0.25f, 0.3f };
		}

		// The gem board: a sprite per gem colour, its slot and gem prefabs with their images, the effect,
		// cancel area and combo texts; a slot holds no gem until the board gives it one.
		// The pause panel's star rules of the stage, an image and a text for each.
		IngameUIController fightScreen = component as IngameUIController;
		if (fightScreen != null && fightScreen.starImageList.Count == 0)
		{
			for (int i = 0; i < GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE; i++)
			{
				fightScreen.starImageList.Add(child(fightScreen.starContentObj, "Star" + i).gameObject.AddComponent<Image>());
				fightScreen.starTextList.Add(child(fightScreen.starContentObj, "StarRule" + i).gameObject.AddComponent<Text>());
			}
		}

		// The won fight's pop-up: its stars' animation, at whose end (BattleResultAfterStar) the drops show.
		UI_NewBattleResultWin win = component as UI_NewBattleResultWin;
		if (win != null && win.container.GetComponentsInChildren<Animator>(true).All(a => a.runtimeAnimatorController == null))
		{
			Animator stars = child(win.container, "Stars").gameObject.AddComponent<Animator>();
			stars.runtimeAnimatorController = new RuntimeAnimatorController();
			stars.runtimeAnimatorController.states.AddRange(new[]
			{
				new AnimatorState { name = "Stars", next = "AfterStar" },
				new AnimatorState { name = "AfterStar", behaviours = new[] { typeof(BattleResultAfterStar) } },
			});
		}

		// A stage's block: a slot per star a stage gives.
		NewCampaignStageBlock block = component as NewCampaignStageBlock;
		if (block != null && block.imgSlot.Length == 0)
		{
			block.imgSlot = Enumerable.Range(0, GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE)
				.Select(i => child(block.starArea, "Star" + i).gameObject.AddComponent<Image>()).ToArray();
		}

		// The gems flying from the board to their hero: a pool of them per element, one for the fever.
		RG_Ingame_GemToBattleBridge bridge = component as RG_Ingame_GemToBattleBridge;
		if (bridge != null && bridge.gemToCharacter_PrefabList.Count == 0)
		{
			Engine.RegisterPrefab("Fight/RE_GemToChar", () => new GameObject("RE_GemToChar").AddComponent<RE_GemToChar>().gameObject);
			foreach (ElementType element in Enum.GetValues(typeof(ElementType)))
			{
				bridge.gemToCharacter_PrefabList.Add(new RE_GemToCharPool { prefab = Resources.Load<GameObject>("Fight/RE_GemToChar").GetComponent<RE_GemToChar>(), parentTransform = bridge.transform });
			}
			bridge.gemToCharacterUltimate_Prefab = new RE_GemToCharPool { prefab = bridge.gemToCharacter_PrefabList[0].prefab, parentTransform = bridge.transform };
		}

		// The lines drawn between the linked gems.
		ReGemLineController lines = component as ReGemLineController;
		if (lines != null && lines.gemLinePool.prefab == null)
		{
			Engine.RegisterPrefab("Fight/ReGemLine", () => build(null, typeof(ReGemLine), new Dictionary<Type, Component>()).gameObject);
			lines.gemLinePool.prefab = Resources.Load<GameObject>("Fight/ReGemLine").GetComponent<ReGemLine>();
			lines.gemLinePool.parentTransform = lines.transform;
		}

		// The fight's icons of the team's heroes, one per hero a team holds.
		SecondInfoController infos = component as SecondInfoController;
		if (infos != null && infos.m_infoAreas.Count == 0)
		{
			int heroes = Math.Max(GameDefinitions.Instance.HEROES_PER_TEAM, GameDefinitions.Instance.HEROES_WITHFRIEND_PER_TEAM);
			for (int i = 0; i < heroes; i++)
			{
				infos.m_infoAreas.Add((SecondInfoArea)build(infos.transform, typeof(SecondInfoArea), new Dictionary<Type, Component>()));
			}
		}

		// A hero's energy grid holds its first slot (with its fill), which the others are copied from.
		SecondInfoArea info = component as SecondInfoArea;
		if (info != null)
		{
			GridLayoutGroup grid = (GridLayoutGroup)typeof(SecondInfoArea).GetField("energyGrid", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(info);
			child(child(grid.gameObject, "EnergySlot").gameObject, "Fill");
		}

		ReGemGridSlot slot = component as ReGemGridSlot;
		if (slot != null)
		{
			slot.finalGem = null;
		}
		ReGemController board = component as ReGemController;
		if (board != null)
		{
			for (int i = board.SPRITE_NORMAL_GEMS.Count; i < 5; i++)
			{
				board.SPRITE_NORMAL_GEMS.Add(new Sprite());
			}
			board.gemGrid.rectTransform = (RectTransform)board.gemGrid.transform;
			board.gemPool.parentTransform = board.gemPool.parentTransform ?? child(board.gameObject, "gems");
			board.reGemEffectController.normalGemExplositon.prefab = board.reGemEffectController.normalGemExplositon.prefab
				?? (RE_GenericEffect)build(board.transform, typeof(RE_GenericEffect), new Dictionary<Type, Component>());
			if (board.reGemCancelArea.areaImage == null)
			{
				board.reGemCancelArea.areaImage = board.reGemCancelArea.gameObject.AddComponent<Image>();
			}
		}
	}
}
