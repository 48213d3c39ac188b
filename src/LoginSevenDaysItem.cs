using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// Shows one day's reward in a seven-day login panel: a day title, the item picture only, its name
/// and "X" quantity, and a marker for the claim state. Clicking the cell reports the day number to
/// the callback. Clicking the item opens the item description pop-up instead.
/// </summary>
public class LoginSevenDaysItem : MonoBehaviour 
{
	public enum LoginSevenDaysItemType
	{
		None,
		CanGet,
		AlreadyGot
	}

	public int day;
	public Text DayTitle;
	public ItemObject Item;

	public Text ItemName;
	public Text ItemQuantity;

	public GameObject AlreadyGot;
	public GameObject CanGet;

	ItemDBEntity m_item = null;
	LoginSevenDaysItemType m_loginSevenDaysItemType = LoginSevenDaysItemType.None;

	System.Action<int> m_clickCallback;

	public void SetParameter(int day, ItemDBEntity item, LoginSevenDaysItemType loginSevenDaysItemType, System.Action<int> callback = null)
	{
		this.day = day;

		m_item = item;
		m_loginSevenDaysItemType = loginSevenDaysItemType;
		m_clickCallback = callback;

		// The content text is a format string that receives the day number, so day 3 puts "3" into
		// it.
		DayTitle.text = string.Format(PanelContentExcelManager.GetContentText("LoginSevenDaysItem_DayTitle"), this.day);
		Item.setItem(item);
		// Hides back, frame and quantity so only the picture shows; the quantity is shown in
		// ItemQuantity instead.
		Item.setDisplayParameter(false, true, false, false);
		Item.setCallback(clickItemObject);

		ItemName.text = item.excelData.getName;
		ItemQuantity.text = "X " + item.quantity;

		switch(m_loginSevenDaysItemType)
		{
			// None hides both markers, CanGet shows only the claim marker, and AlreadyGot shows
			// only the claimed marker.
			case LoginSevenDaysItemType.None:
			{
				AlreadyGot.SetActive(false);
				CanGet.SetActive(false);
				break;
			}
			case LoginSevenDaysItemType.CanGet:
			{
				AlreadyGot.SetActive(false);
				CanGet.SetActive(true);
				break;
			}
			case LoginSevenDaysItemType.AlreadyGot:
			{
				AlreadyGot.SetActive(true);
				CanGet.SetActive(false);
				break;
			}
		}
	}

	public void OnClick()
	{
		if (m_clickCallback != null)
		{
			// Passes the day, not the item, so the receiver must map the day back to its reward.
			m_clickCallback(this.day);
		}
	}

	private void clickItemObject(ItemObject itemObj){
		UI_ItemDescriptionPopUp.Instance.Show(itemObj.item);
	}
}
