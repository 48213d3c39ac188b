using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class PuzzleTests
{
    public PuzzleTests() { Engine.Reset(); }

    class TestBridge : IRG_GemToBattleBridge
    {
        public List<string> log = new List<string>();
        public void handelOneGemDestory(ReGemContainer gem, ReGemConnectLine line) { log.Add("gem of " + gem.gemFunction.owningChar); }
        public void handleGemLineDeleteStart(ReGemConnectLine line) { log.Add("line of " + line.list.Count); }
        public void handleGemLineDeleteEnd(ReGemConnectLine line) { log.Add("end"); }
        public void handleSelectNewGems(ReGemConnectLine line) { }
        public void handleSelectGems(ReGemConnectLine line) { }
        public void handleCancelGemLine(ReGemConnectLine line) { }
        public void handlePlaySound(RG_AudioClipType clip, float pitch = 1, float volume = 1) { }
    }

    static T Child<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.RunFrame(1f / 60f);
    }

    /// <summary>
    /// A 3x3 board put together as the scene holds it, started, and seeded with a normal gem of
    /// owners[x, y] in each slot.
    /// </summary>
    static ReGemController Board(RG_GravityDirection gravity, IRG_GemToBattleBridge bridge, int[,] owners)
    {
        new GameObject("battle").AddComponent<BattleContorller>().gameObject.SetActive(false);
        new GameObject("combo").AddComponent<GemComboController>();
        var root = new GameObject("board");
        root.AddComponent<RectTransform>();
        root.SetActive(false);
        var controller = root.AddComponent<ReGemController>();
        controller.GEM_GRID_WIDTH = 3;
        controller.GEM_GRID_HEIGHT = 3;
        controller.GEM_MOVE_SPEED = 10;
        controller.gravityDirection = gravity;
        controller.SPRITE_NORMAL_GEMS.AddRange(new[] { new Sprite(), new Sprite(), new Sprite() });
        controller.gemGrid = Child<ReGemGrid>(root.transform, "grid");
        controller.gemGrid.rectTransform = (RectTransform)controller.gemGrid.transform;
        controller.gemPool.parentTransform = Child<RectTransform>(root.transform, "gems");
        var slot = Child<ReGemGridSlot>(root.transform, "slot");
        slot.fogMask = Child<Image>(slot.transform, "fog");
        controller.prefab_GridSlot = slot;
        var gem = Child<ReGemContainer>(root.transform, "gem");
        gem.animator = gem.gameObject.AddComponent<Animator>();
        gem.imgGem = Child<Image>(gem.transform, "image");
        gem.imgMask = Child<Image>(gem.transform, "mask");
        gem.imgSkill = Child<Image>(gem.transform, "skill");
        controller.gemPool.prefab = gem;
        controller.reGemEffectController = Child<ReGemEffectController>(root.transform, "effects");
        controller.reGemEffectController.normalGemExplositon.prefab = Child<RE_GenericEffect>(root.transform, "explosion");
        controller.reGemCancelArea = Child<ReGemCancelArea>(root.transform, "cancel");
        controller.reGemCancelArea.areaImage = controller.reGemCancelArea.gameObject.AddComponent<Image>();
        controller.comboTextController = Child<ComboTextController>(root.transform, "comboText");
        controller.comboTextController.valueText = Child<Text>(root.transform, "value");
        controller.comboTextController.comboText = Child<Text>(root.transform, "count");
        root.SetActive(true);

        controller.init(bridge);
        for (int x = 0; x < 3; x++)
            for (int y = 0; y < 3; y++)
                controller.gemGrid.realGridSlots[x, y].forceSetSlotGem(new Normal_ReGemFunc(null, owners[x, y]));
        Frames(60);
        return controller;
    }

    static void Link(ReGemController controller, params ReGemGridSlot[] slots)
    {
        controller.ReGemGridSlot_OnPointerDown(slots[0]);
        Frames(1);
        for (int i = 1; i < slots.Length; i++)
        {
            controller.ReGemGridSlot_OnPointerEnter(slots[i]);
            Frames(1);
        }
        controller.ReGemGridSlot_OnPointerUp(slots[slots.Length - 1]);
        Frames(120);
    }

    static bool FullAndIdle(ReGemController controller)
    {
        foreach (ReGemGridSlot slot in controller.gemGrid.realGridSlots)
            if (slot.finalGem == null || slot.finalGem.currentState != RG_GemState.Idle) return false;
        return true;
    }

    [Fact]
    public void LinkOfThreeIsDestroyedTheColumnRefillsAndTheBridgeGetsTheLineAndEachGem()
    {
        var bridge = new TestBridge();
        ReGemController board = Board(RG_GravityDirection.Down, bridge, new int[,] { { 0, 0, 0 }, { 1, 2, 1 }, { 2, 1, 2 } });
        ReGemGridSlot[,] slots = board.gemGrid.realGridSlots;
        ReGemContainer besideGem = slots[1, 0].finalGem;
        Assert.True(FullAndIdle(board));

        // slots[1, 1] holds another hero's gem, which does not join the line.
        Link(board, slots[0, 0], slots[1, 1], slots[0, 1], slots[0, 2]);

        Assert.Equal(new[] { "line of 3", "gem of 0", "gem of 0", "gem of 0", "end" }, bridge.log);
        Assert.True(FullAndIdle(board));
        Assert.Same(besideGem, slots[1, 0].finalGem);
    }

    [Fact]
    public void GravityTurnedDownByABuffMakesTheRowAboveFallIntoTheLinkedRow()
    {
        var owners = new int[,] { { 0, 1, 2 }, { 0, 2, 1 }, { 0, 1, 2 } };
        foreach (bool withBuff in new[] { false, true })
        {
            Engine.Reset();
            ReGemController board = Board(RG_GravityDirection.Right, new TestBridge(), owners);
            ReGemGridSlot[,] slots = board.gemGrid.realGridSlots;
            var rowAbove = new[] { slots[0, 1].finalGem, slots[1, 1].finalGem, slots[2, 1].finalGem };
            if (withBuff)
            {
                board.ApplyBuff(new GemBuff_ChangeDirection_Bottom());
                board.refreshGravityDirection();
                Frames(10);
            }

            Link(board, slots[0, 0], slots[1, 0], slots[2, 0]);

            Assert.True(FullAndIdle(board));
            bool fellDown = slots[0, 0].finalGem == rowAbove[0] && slots[1, 0].finalGem == rowAbove[1] && slots[2, 0].finalGem == rowAbove[2];
            Assert.Equal(withBuff, fellDown);
        }
    }
}
