using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

/// <summary>
/// Shows a weighted gift: its name, one display item from the player's record of that gift, a
/// diamond price item with its amount, and a first-buy marker when not yet bought. Buying opens the
/// gift pop-up set to show this gift's id.
/// </summary>
public class PersonalGiftSItem : ToolTipSItem {
	
	public Text giftName;
	public ItemObject giftItem;
	public ItemObject priceItem;
	public Text price;
	public GameObject isFirstBuy;

	private bool isInit = false;
	private int m_giftId;

	public void setData(int giftId, bool alreadyBuy) {
		m_giftId = giftId;
		// The gift id keys both the table lookup and the match against the player's weighted-gift
		// list.
		WeightedGiftExcelEntity giftExcel = WeightedGiftExcelManager.Instance.GetDataByID(giftId);
		this.giftName.text = giftExcel.getName;
		WeightedGiftDBEntity dbEntity = DataManager.Instance.GetPlayerData.weightedGiftList.Find(w => w.weightedGiftId == giftExcel.id);
		if (dbEntity != null) {
			// The break leaves only the inner loop, so each key sets its first item and the last
			// key in enumeration order wins. With keys holding [A, B] then [C], C is shown. With
			// no record, giftItem keeps its previous item.
			foreach (var kv in dbEntity.showItemList)
			{
				foreach (var item in kv.Value) {

					this.giftItem.setItem(new ItemDBEntity(item.itemId, item.quantity, 0f));
					break;
				}	
			}
		}
		// The price is drawn as a diamond item with the gift's price as its quantity.
		this.priceItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, giftExcel.price, 0f));
		this.price.text = giftExcel.price.ToString();
		this.isFirstBuy.SetActive(!alreadyBuy);
	}

	public void onClickToBuy() {
		
		// The default-show target is set before Show so the pop-up opens on this gift.
		UI_XOP_Popup.Instance.setDefaultShow(XOP_DefaultShowType.WeightedGift, m_giftId.ToString());
		UI_XOP_Popup.Instance.Show(XOP_PopupType.Gift);
	}

}
