/*
 * Runs one follow-up action chosen by a tutorial's special-function value. The actions open the
 * daily bonus, monthly gift or invite popup, or show the items granted by the tutorial's flags. It
 * returns true when it showed something and false otherwise, which includes any value it does not
 * handle.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class TutorialSpcialFunction {

	public static bool invoke (TutorialUIController ctrller, TutorialSpecialFunctionEnum enumType) {
		if (enumType == TutorialSpecialFunctionEnum.OpenDailyBonusPopup) {
			// dailybonus
			UI_SignInSheetPopUpPanel.Instance.Show (true);
			return true;
		}
		else if (enumType == TutorialSpecialFunctionEnum.OpenMonthXOPPopup) {

			// Records today's date, from the synchronized player clock and in year-month-day form,
			// in PlayerPrefs under this popup's key.
			System.DateTime synchronizedNow = DataManager.Instance.GetPlayerData.synchronizedNowTime; 
			string currentDate = synchronizedNow.ToString ("yyyy-MM-dd");
			PlayerPrefs.SetString ("IS_XOP_POPUP_SHOW", currentDate);

			UIWidgetConfig config = UI_XOP_Popup.Instance.CreateConfig(XOP_PopupType.Gift, GameDefinitions.Instance.MONTH_GIFT_XOP_ID);
			UI_MainUIManager.Instance.showOneConfig(config);
			return true;
		}
		else if (enumType == TutorialSpecialFunctionEnum.OpenGainItemByFlagPopup) {
			List<ItemDBEntity> gainedItems = new List<ItemDBEntity>();
			// For each flag the controller sets when it ends, computes the items that flag grants
			// against the current player data and gathers them into one list.
			foreach (string playerFlagID in ctrller.setPlayerPrefOnceDisable) {
				CheckTutorialWhenSetPlayerFlag_GOP gop = new CheckTutorialWhenSetPlayerFlag_GOP (playerFlagID);
				gop.computeItems (DataManager.Instance.GetPlayerData);
				gainedItems.AddRange (gop.itemList);
			}
			gainedItems = UtilitiesFunctions.rearrangeItemDBEntityList (gainedItems);
			// Shows the confirm popup only when at least one item was gained. An empty list shows
			// nothing and returns false.
			if (gainedItems.Count > 0) {
				UI_ConfirmOnlyPopUp.Instance.Show (string.Empty, gainedItems, null, null, null, null);
				return true;
			}
			return false;
		}
		else if (enumType == TutorialSpecialFunctionEnum.OpenInviteXOPPopup ) {

			// Records the date in the same way as the monthly popup, but under its own key.
			string currentDate = DataManager.Instance.GetPlayerData.synchronizedNowTime.ToString ("yyyy-MM-dd");
			PlayerPrefs.SetString ("IS_INVITE_POPUP_SHOW", currentDate);

			UIWidgetConfig config = UI_XOP_Popup.Instance.CreateConfig(XOP_PopupType.Others, GameDefinitions.Instance.INVITE_GIFT_XOP_ID);
			UI_MainUIManager.Instance.showOneConfig(config);
			return true;
		}
		return false;
	}
}
