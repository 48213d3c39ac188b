/*
 * Fills one material cell of a combine list with its picture, frame and an owned-over-required
 * amount string. Null sprites leave the current ones in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class Equipment_PopUpPanel_CombineSubPanel_SItem : ScrollViewSingleItem
{
    public Image ItemPicture, ItemFrame;
    public Text Amount;

    public void SetInformation(Sprite _itemPicture, Sprite _itemFrame, string _nowAmount, string _requiredAmount) 
    {
        if (this.ItemPicture != null || this.ItemPicture != null) 
        {
            if (_itemPicture != null) 
            {
                this.ItemPicture.sprite = _itemPicture;
            }
        }
        if (this.ItemFrame != null) 
        {
            if (_itemFrame != null) 
            {
                ItemFrame.sprite = _itemFrame;
            }
        }
        if (this.Amount != null || this.Amount != null) 
        {
            // Joins the two strings as given, so "3" and "5" give "3/5". No number parsing or
            // comparison happens here.
            this.Amount.text = _nowAmount + "/" + _requiredAmount;
        }
    }
}
