/*
 * Fills a list cell with an item picture, a frame and a quantity, skipping any component that is
 * not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemListPanel_SItem : ScrollViewSingleItem 
{
	public Image ItemPic;
	public Text Quantity;
	public Image Frame;

	public void SetInformation (Sprite _itemPic, Sprite _frame, string _quantity)
	{
		if (ItemPic != null)
		{
			ItemPic.sprite = _itemPic;
		}
		if (Frame != null)
		{
			Frame.sprite = _frame;
		}
		if (Quantity != null)
		{
			// An empty quantity string leaves the previous text in place instead of blanking it.
			if (_quantity != string.Empty)
				Quantity.text = _quantity;
		}
	}
}
