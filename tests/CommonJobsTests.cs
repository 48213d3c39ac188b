using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using Xunit;

/// <summary>
/// The shared mechanics the jobs rest on: the hall's screens as the start program builds them, and the game
/// server stand-in's answers.
/// </summary>
[Collection("Engine")]
public class CommonJobsTests
{
	[Fact]
	public void TheDailyPopupShowsTheMissionsTheServerOpenedAtLoginInItsOwnSlotsAndList()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.OnClickDailyBonus();
			UI_NewDailyPopup popup = UI_NewDailyPopup.Instance;
			hall.Until(() => popup.missionTable.Count > 0 && popup.missionTable.Count == popup.missionGrid.transform.childCount);

			// The two final missions, each in its own slot.
			Assert.Equal(GameDefinitions.Instance.FINAL_DAILY_BONUS_NORMAL_ID, popup.normalFinalMission.missionRecord.missionId);
			Assert.Equal(GameDefinitions.Instance.FINAL_DAILY_BONUS_VIP_ID, popup.vipFinalMission.missionRecord.missionId);

			// The day's other missions are list items, each showing its reward on its own item object; the server
			// opened each at login, and the client holds the same.
			foreach (NewDailySItem item in popup.missionTable.Values)
			{
				int id = item.missionRecord.missionId;
				Assert.Equal(item.missionRecord.excelData.displayItemId, item.itemIcon.item.itemId);
				Assert.Equal(item.missionRecord.excelData.getName, item.txtTitle.text);
				Assert.True(hall.ServerPlayer.missionController.recordTable[0].ContainsKey(id));
				Assert.True(hall.ClientPlayer.missionController.recordTable[0].ContainsKey(id));
			}
			Assert.Equal(popup.missionTable.Count, popup.missionTable.Values.Select(item => item.itemIcon).Distinct().Count());
		}
	}

	[Fact]
	public void APurchaseTheServersRuleRefusesEndsInTheCodesAlertAndNothingIsBought()
	{
		using (var hall = new Hall())
		{
			// The shop's goods are stocked by the server at login.
			UI_MainPagePanel.Instance.Shop_OnClick();
			hall.Until(() => UI_ShopPanel.Instance.Grid.GetComponentsInChildren<ShopPanel_SItem>().Any(s => s.resourceObject.item != null));
			ShopPanel_SItem slot = UI_ShopPanel.Instance.Grid.GetComponentsInChildren<ShopPanel_SItem>().First();
			MerchantItemDBEntity good = hall.ServerPlayer.merchantDictionary["basic"].itemTable[slot.m_Index];
			Assert.Equal(good.priceItemId, hall.ClientPlayer.merchantDictionary["basic"].itemTable[slot.m_Index].priceItemId);

			// The server's record has spent what the good costs (on another device); the client still shows it.
			hall.ServerPlayer.itemDictionary[good.priceItemId].quantity = 0;
			int clientHeld = hall.ClientPlayer.getItemQuantity(good.priceItemId);
			slot.onClick();
			hall.Frames(2);
			UI_ShopBuyItemPopPanel.Instance.ConfirmBuyItem_OnClick();
			GameOPResultCode refused = good.priceItemId == GameDefinitions.Instance.ITEM_DIAMOND_ID ? GameOPResultCode.NotEnoughDiamond : GameOPResultCode.NotEnoughGold;
			hall.Until(() => TextAlertSystem.Instance.txtMessage.text == refused.getDisplayString());

			Assert.Equal(clientHeld, hall.ClientPlayer.getItemQuantity(good.priceItemId));
			Assert.Equal(0, hall.ClientPlayer.merchantDictionary["basic"].itemTable[slot.m_Index].buyCount);
			Assert.Equal(0, hall.ServerPlayer.merchantDictionary["basic"].itemTable[slot.m_Index].buyCount);
		}
	}
}
