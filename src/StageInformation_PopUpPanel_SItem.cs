/*
 * A tooltip list entry showing an item picture, frame, element icon and boss tag. Picture and
 * frame are skipped when their Image is unassigned, while bossTag and elementType are always
 * written.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

public class StageInformation_PopUpPanel_SItem : ToolTipSItem
{
	public Image ItemPic;
	public Image ItemFrame;
	public Text bossTag;
    public Image elementType;
	
	public void SetInformation(Sprite _itemPic , Sprite _itemFrame , bool isBoss, Sprite element)
	{
		if (ItemPic != null)
        {
			ItemPic.sprite = _itemPic;
		}
		if (ItemFrame != null)
        {
			ItemFrame.sprite = _itemFrame;
		}

		if ( isBoss )
        {
			bossTag.gameObject.SetActive(true);
        }
		else
        {
			bossTag.gameObject.SetActive(false);
        }

        elementType.sprite = element;
	}
}
