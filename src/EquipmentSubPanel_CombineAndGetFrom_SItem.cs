/*
 * Sets the picture, frame and optional arrow of one small item cell. A null sprite or a missing
 * Image leaves the existing sprite as it is. The arrow is shown or hidden by the showArrow flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentSubPanel_CombineAndGetFrom_SItem : ScrollViewSingleItem
{
    public Image ItemPicture, ItemFrame, Arrow;

    public void SetInformation(Sprite _itemPicture, Sprite _itemFrame, bool showArrow)
    {
        if (this.ItemPicture != null && _itemPicture != null)
        {
            this.ItemPicture.sprite = _itemPicture;
        }

        if (this.ItemFrame != null && _itemFrame != null)
        {
            this.ItemFrame.sprite = _itemFrame;
        }

        if (this.Arrow != null)
        {
            if (showArrow == true)
            {
                // SetActive is called only when the arrow's active state actually has to change.
                if (Arrow.gameObject.activeSelf == false)
                {
                    Arrow.gameObject.SetActive(true);
                }
            }
            else
            {
                if (Arrow.gameObject.activeSelf == true)
                {
                    Arrow.gameObject.SetActive(false);
                }
            }
        }
    }
}
