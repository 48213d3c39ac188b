/*
 * Fills one shop cell for a payment entry: the first gain item, picture and cash price. It then
 * fills the base value, bonus and status label according to the payment type. Diamond and sigil
 * purchases show a first-purchase bonus until the player has paid for this entry once, and the
 * regular bonus after that. Diamond purchases can also show a month-card label when a gift is
 * passed. The monthly type shows a fixed diamond amount with the status label hidden. Localization
 * over the cell's hierarchy runs last.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class Payment_OnSale_SItem : ScrollViewSingleItem {

	public PaymentExcelEntity payment;
	
	public Image Picture;
	public Text CashValue;
	public ItemObject itemObject;
	public Text txtBaseValue;
	public Text txtAddValue;
	public Text txtStatusLabel;
	
	public GameObject MonthCardLabel;
	public Text MonthCardLabelText;
	public Image MonthCardImage;

	public GameObject statusLabelback;
	
	public void SetParameter (PaymentExcelEntity payment, GiftExcelEntity giftExcelEntity = null)
	{
		// Uses element 0 of basicItemGainList, so the list needs at least one entry.
		itemObject.setItem (payment.basicItemGainList[0]);
		this.payment = payment;

		Picture.sprite = ImageLoader.LoadOtherPic(payment.picture);
		CashValue.text = payment.cashPaid.ToString();
		// Values are cleared first, so a type that sets nothing leaves them empty and the
		// month-card label hidden.
		txtBaseValue.text = string.Empty;
		txtAddValue.text = string.Empty;
		txtStatusLabel.text = string.Empty;
		MonthCardLabel.SetActive(false);
		if (payment.paymentType == PaymentType.CashToDiamond)
		{
			statusLabelback.SetActive(true);
			// After the first purchase, a basic gain of 300 with a bonus of 30 shows "300" and
			// "+30" with the bonus label. With a bonus of 0, the add text stays empty and the
			// label backing is hidden.
			if (DataManager.Instance.GetPlayerData.alreadyFirstPaid(payment.id))
			{
				txtBaseValue.text = payment.basicDiamondGain.ToString();
				if (payment.basicBonusDiamond > 0)
				{
					txtAddValue.text = "+" + payment.basicBonusDiamond.ToString();
					txtStatusLabel.text = PanelContentExcelManager.GetContentText("Payment_BonusLabel");
				}
				else {
					statusLabelback.SetActive(false);
				}
			}
			else
			{
				// Before the first purchase, the first bonus is shown with the first-purchase
				// label. When that bonus is 0, the backing stays active with an empty label.
				txtBaseValue.text = payment.basicDiamondGain.ToString();
				if (payment.firstBonusDiamond > 0)
				{
					txtAddValue.text = "+" + payment.firstBonusDiamond.ToString();
					txtStatusLabel.text = PanelContentExcelManager.GetContentText("Payment_FirstLabel");
				}
			}
			// The label is activated for any gift passed in; its image and text are set only for
			// the two month-card ids.
			if (giftExcelEntity != null)
			{
				if(giftExcelEntity.id == GameDefinitions.Instance.MONTH_CARD_ID)
				{
					MonthCardImage.sprite = ImageLoader.LoadOtherPic("monthcard");
					MonthCardLabelText.text = string.Format(PanelContentExcelManager.GetContentText("Payment_OnSale_Sitem_MonthCardLabelText"), giftExcelEntity.getName);
				}
				else if(giftExcelEntity.id == GameDefinitions.Instance.HIGH_MONTH_CARD_ID)
				{
					MonthCardImage.sprite = ImageLoader.LoadOtherPic("monthcard_a");
					MonthCardLabelText.text = string.Format(PanelContentExcelManager.GetContentText("Payment_OnSale_Sitem_HighMonthCardLabelText"), giftExcelEntity.getName);
				}
				MonthCardLabel.SetActive(true);
			}
		}
		else if (payment.paymentType == PaymentType.CashToSigilGold)
		{
			statusLabelback.SetActive(true);
			if (DataManager.Instance.GetPlayerData.alreadyFirstPaid(payment.id))
			{
				txtBaseValue.text = payment.basicSigilGain.ToString();
				if (payment.basicBonusSigil > 0)
				{
					txtAddValue.text = "+" + payment.basicBonusSigil.ToString();
					txtStatusLabel.text = PanelContentExcelManager.GetContentText("Payment_BonusLabel");
				}
				else {
					statusLabelback.SetActive(false);
				}
			}
			else
			{
				txtBaseValue.text = payment.basicSigilGain.ToString();
				if (payment.firstBonusSigil > 0)
				{
					txtAddValue.text = "+" + payment.firstBonusSigil.ToString();
					txtStatusLabel.text = PanelContentExcelManager.GetContentText("Payment_FirstLabel");
				}
			}
		}else if(payment.paymentType == PaymentType.MonthlyPayment)
		{
			// The base value comes from a game constant, not from the payment entry.
			txtBaseValue.text = GameDefinitions.Instance.DIAMOND_BY_MONTHLY_PAID.ToString();
			txtAddValue.text = string.Empty;
			txtStatusLabel.text = PanelContentExcelManager.GetContentText("Payment_MonthLabel");
			this.txtStatusLabel.gameObject.SetActive(false);
			statusLabelback.SetActive(false);
		}
		replaceLocalizationText();
	}
	
	/// <summary>
	/// Virtual so a subclass can replace the localization step; it runs after every field has been
	/// filled.
	/// </summary>
	public virtual void replaceLocalizationText()
	{
		LocalizationText.replaceAllTextUnderGameObject(this.gameObject);
	}
}
