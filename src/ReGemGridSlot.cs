using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One cell of the board. It passes the pointer to its controller, holds the gem that belongs in
/// it (finalGem), and shows fog over itself. Its lower-left corner sits at its local position.
/// A co-op board's link goes to the other players as its slots' indices.
/// </summary>
[ProtoBuf.ProtoContract]
public class ReGemGridSlot : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler
{
    public Image fogMask;

    [ProtoBuf.ProtoMember(1)] public int realIndex_x;
    [ProtoBuf.ProtoMember(2)] public int realIndex_y;
    public RG_GridSlotType slotType = RG_GridSlotType.Gem;
    public RG_GridSlotFuncType slotFuncType = RG_GridSlotFuncType.Normal_ReSlotFunc;
    public bool ableToSelect = true;
    public ReGemContainer finalGem;

    ReGemController controller;
    float slotWidth;

    public void init(int x, int y, float slotWidth, ReGemController controller)
    {
        realIndex_x = x;
        realIndex_y = y;
        this.slotWidth = slotWidth;
        this.controller = controller;
        transform.localPosition = new Vector3(x * slotWidth, y * slotWidth, 0);
        recheckFunction();
        setFog(false);
    }

    public Vector3 middlePosition
    {
        get { return transform.TransformPoint(new Vector3(slotWidth / 2, slotWidth / 2, 0)); }
    }

    /// <summary>
    /// The slots on the edge the gems fall away from are the spawners.
    /// </summary>
    public void recheckFunction()
    {
        if (slotType == RG_GridSlotType.Blocking) return;

        bool isSpawner = false;
        switch (controller.gravityDirection)
        {
            case RG_GravityDirection.Down: isSpawner = realIndex_y == controller.GEM_GRID_HEIGHT - 1; break;
            case RG_GravityDirection.Up: isSpawner = realIndex_y == 0; break;
            case RG_GravityDirection.Left: isSpawner = realIndex_x == controller.GEM_GRID_WIDTH - 1; break;
            case RG_GravityDirection.Right: isSpawner = realIndex_x == 0; break;
        }
        slotType = isSpawner ? RG_GridSlotType.Spawner : RG_GridSlotType.Gem;
    }

    /// <summary>
    /// Puts a gem of the given function in this slot at once, or empties it for null.
    /// </summary>
    public void forceSetSlotGem(ReGemFuncBase gemFunc)
    {
        if (gemFunc == null)
        {
            if (finalGem != null)
            {
                ReGemContainer gem = finalGem;
                gem.stateMachine.setIsWorking(true, RG_GemState.Disappear);
                controller.callback_ReGem_DestroyToDisappear(gem);
            }
        }
        else if (finalGem != null)
        {
            finalGem.gemFunction = gemFunc.clone(finalGem);
            finalGem.setPic();
        }
        else
        {
            ReGemContainer gem = controller.getOneGem(new Dorvimex.Core.DataStructures.DorvimexTuple<Vector3, ReGemGridSlot>(transform.localPosition, this), gemFunc);
            gem.stateMachine.invokeTransition(RG_GemTransition.Disappear_To_Creating);
        }
    }

    /// <summary>
    /// This slot's gem may join the line: it idles, is not in the line yet, touches the line's
    /// last slot (side or corner), and its function accepts the line.
    /// </summary>
    public bool isConnectAble(ReGemConnectLine gridLine)
    {
        if (!ableToSelect || finalGem == null || finalGem.gemFunction == null || finalGem.currentState != RG_GemState.Idle)
            return false;
        if (gridLine.list.Any(pair => pair.item2 == this || pair.item1 == finalGem))
            return false;
        if (gridLine.list.Count > 0)
        {
            RG_GemDirection direction = ReGemEnumFunction.getGemSlotDirection(gridLine.list.Last().item2, this);
            if (direction == RG_GemDirection.NotNeighbor || direction == RG_GemDirection.Middle)
                return false;
        }
        return finalGem.gemFunction.isConnectAble(gridLine);
    }

    public void setFog(bool isFog)
    {
        if (fogMask != null) fogMask.gameObject.SetActive(isFog);
    }

    public void setMaskImage(Sprite sprite)
    {
        if (fogMask != null) fogMask.sprite = sprite;
    }

    /// <summary>
    /// A converting slot turns a normal gem passing into it into a rainbow gem.
    /// </summary>
    public void onGemEnter(ReGemContainer gem)
    {
        if (slotFuncType == RG_GridSlotFuncType.ConvertGem_ReSlotFunc && gem.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc)
        {
            gem.gemFunction = new Rainbow_ReGemFunc(gem);
            gem.setPic();
        }
    }

    public void onGemLeave(ReGemContainer gem)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        controller.ReGemGridSlot_OnPointerDown(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        controller.ReGemGridSlot_OnPointerEnter(this);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        controller.ReGemGridSlot_OnPointerUp(this);
    }
}
