/*
 * Shows an item entry with its quantity and, on a second line in parentheses, how many of that
 * item the player holds, passing the item and pointer callbacks on to the wrapped ItemObject.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class ExpItemObject : MonoBehaviour
{
	public ItemObject itemObject;
	private ItemDBEntity _item;
	public Text txtQuantity;

	public ItemDBEntity item
	{
		get {return _item;}
		set {_item = value; renew();}
	}
	
	public void setItem(ItemDBEntity item)
	{
		this.item = item;
		itemObject.setItem(item);
	}

	//使用委任給ItemObject 這個script所代表Item Object所使用delegate Method
	public void setCallback(System.Action<ItemObject> onClick = null, System.Action<ItemObject> onPointerDown = null , System.Action<ItemObject> onPointerUp = null)
	{
		itemObject.setCallback(onClick,onPointerDown,onPointerUp);
	}

	public void renew()
	{
		if (item == null)
		{
			txtQuantity.text = string.Empty;
		}
		else
		{
			int itemQuantity;
			// Above 999 the count is shown in thousands by integer division, so 1500 becomes "1k"
			// and 999 stays "999".
			if(item.quantity <= 999)
			{
				txtQuantity.text = item.quantity.ToString();
			}else
			{
				itemQuantity = item.quantity / 1000;
				txtQuantity.text = itemQuantity.ToString() + "k";
			}
			// The held amount comes from the player's data by item id and follows the same
			// thousand rule.
			int holdItemQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(item.itemId);
			if(holdItemQuantity <= 999)
			{
				txtQuantity.text += "\n(" + holdItemQuantity.ToString() + ")";
			}else
			{
				txtQuantity.text += "\n(" + (holdItemQuantity / 1000).ToString() + "k)";
			}
		}
	}
}
