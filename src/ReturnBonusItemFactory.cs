/*
 * Loads the ReturnBonusItem prefab under this object on first use, keeps that one instance, and
 * forwards each later call to it.
 */
using UnityEngine;

public class ReturnBonusItemFactory : MonoBehaviour
{

    private ReturnBonusItem returnBonusItem;

	public void setReturnBonusData(int useItemId, int useQuantity)
    {
        if(returnBonusItem == null)
        {
            returnBonusItem =  UI_PrefabLoader.Load( "ReturnBonusItem", this.gameObject, this.GetType() ).GetComponent<ReturnBonusItem>();
        }
        returnBonusItem.setReturnBonusData( useItemId, useQuantity );
    }

}
