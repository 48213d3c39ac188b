/*
 * Fills one first payment tier with its reward items, which show tooltips while pressed, along
 * with the price, a diamond item for the bonus amount and the bonus ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_FirstPayment_SItem : MonoBehaviour
{
    public Text txtPrice;
    public ItemObject itemMulti;
    public Text txtMultiRatio;
    public List<ItemObject> itemList = new List<ItemObject>();

    public void setData(AccumPaymentSubExcelEntity subExcel)
    {
        // All slots are hidden first, so slots past a shorter reward list stay hidden; rewards
        // past the slot count are skipped.
        foreach (ItemObject each in itemList)
        {
            each.gameObject.SetActive(false);
        }
        int incD = 0;
        foreach (ItemDBEntity each in subExcel.gainItemList)
        {
            if (incD < itemList.Count)
            {
                itemList[incD].gameObject.SetActive(true);
                itemList[incD].setItem(each);
                itemList[incD].setDisplayParameter(true, true, true, true);
                itemList[incD].setCallback(null,new System.Action<ItemObject>(onDown_Item),new System.Action<ItemObject>(onUp_Item));
            }
            incD++;
        }
        txtPrice.text = subExcel.totalPayment.ToString();
        // A diamond item whose quantity is the tier's bonus value.
        itemMulti.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, subExcel.multiValue, 0f));
        txtMultiRatio.text = subExcel.multiRatio.ToString();
    }

	public void onDown_Item(ItemObject itemObj)
	{
		ItemDBEntity item = itemObj.item;
		RectTransform rectTrans = itemObj.GetComponent<RectTransform>();
		var toolTip = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		toolTip.item = item;
		// Tooltip for the pressed reward, anchored at its rect, with left, rect center and screen
		// center passed as sides; releasing closes all tooltips.
		NewToolTip.instance.Show(rectTrans, toolTip, new List<ToolTipSide>
             {
                 ToolTipSide.Left,
                 ToolTipSide.CenterOfRect,
                 ToolTipSide.CenterOfScreen
            });
	}

	public void onUp_Item(ItemObject itemObj)
	{
		NewToolTip.instance.closeAll();
	}
}
