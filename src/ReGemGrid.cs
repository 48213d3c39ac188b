using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.DataStructures;

/// <summary>
/// The board's cells, realGridSlots[x, y] with (0, 0) at the lower left, each GEM_SLOT_WIDTH
/// wide. Positions are local to the board.
/// </summary>
public class ReGemGrid : MonoBehaviour
{
    public float GEM_SLOT_WIDTH = 100f;
    public RectTransform rectTransform;
    public ReGemGridSlot[,] realGridSlots = new ReGemGridSlot[0, 0];
    public int size_x;
    public int size_y;

    ReGemController controller;

    public void init(int width, int height, RG_GravityDirection gravityDirection, ReGemController controller)
    {
        this.controller = controller;
        size_x = width;
        size_y = height;
        realGridSlots = new ReGemGridSlot[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                ReGemGridSlot slot = Instantiate(controller.prefab_GridSlot, transform);
                slot.init(x, y, GEM_SLOT_WIDTH, controller);
                realGridSlots[x, y] = slot;
            }
        }
        rectTransform.sizeDelta = new Vector2(width * GEM_SLOT_WIDTH, height * GEM_SLOT_WIDTH);
    }

    public ReGemGridSlot getGridSlotFromIndex(int x, int y)
    {
        if (x < 0 || y < 0 || x >= size_x || y >= size_y) return null;
        return realGridSlots[x, y];
    }

    public ReGemGridSlot getGridSlotFromIndex(DorvimexTuple<int, int> index)
    {
        return getGridSlotFromIndex(index.item1, index.item2);
    }

    public DorvimexTuple<int, int> getIndexFromVector3(Vector3 position)
    {
        return new DorvimexTuple<int, int>(Mathf.FloorToInt(position.x / GEM_SLOT_WIDTH), Mathf.FloorToInt(position.y / GEM_SLOT_WIDTH));
    }

    /// <summary>
    /// Every empty slot a new gem can drop into, each with the place the gem starts from: the
    /// first empty slot of a line gets the place one slot past the spawner edge, the next one two
    /// slots past, and so on.
    /// </summary>
    public List<DorvimexTuple<Vector3, ReGemGridSlot>> getAvalibleSpawnAndDropSlot()
    {
        var result = new List<DorvimexTuple<Vector3, ReGemGridSlot>>();
        RG_GravityDirection direction = controller.gravityDirection;
        bool isVertical = direction == RG_GravityDirection.Down || direction == RG_GravityDirection.Up;
        int lineCount = isVertical ? size_x : size_y;
        int lineLength = isVertical ? size_y : size_x;
        Vector2 fallVector = ReGemEnumFunction.getDirectionParsing((int)direction);
        Vector3 upVector = new Vector3(-fallVector.x, -fallVector.y, 0) * GEM_SLOT_WIDTH;

        for (int line = 0; line < lineCount; line++)
        {
            ReGemGridSlot spawnerSlot = null;
            int emptyCount = 0;
            for (int i = 0; i < lineLength; i++)
            {
                // i runs from the bottom of the fall toward the spawner edge.
                int step = (direction == RG_GravityDirection.Down || direction == RG_GravityDirection.Left) ? i : lineLength - 1 - i;
                ReGemGridSlot slot = isVertical ? realGridSlots[line, step] : realGridSlots[step, line];
                if (slot.slotType == RG_GridSlotType.Blocking) continue;
                spawnerSlot = slot;
            }
            if (spawnerSlot == null) continue;
            for (int i = 0; i < lineLength; i++)
            {
                int step = (direction == RG_GravityDirection.Down || direction == RG_GravityDirection.Left) ? i : lineLength - 1 - i;
                ReGemGridSlot slot = isVertical ? realGridSlots[line, step] : realGridSlots[step, line];
                if (slot.slotType == RG_GridSlotType.Blocking || slot.finalGem != null) continue;
                emptyCount++;
                result.Add(new DorvimexTuple<Vector3, ReGemGridSlot>(spawnerSlot.transform.localPosition + upVector * emptyCount, slot));
            }
        }
        return result;
    }
}
