using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

/// <summary>
/// Shows one row as a price item and a gain item, each with its quantity, taken from a
/// UseMidasHandGOP. setOddSprite switches the background between two sprites to alternate row
/// looks.
/// </summary>
public class MidasHand_SItem : MonoBehaviour {

	public Sprite oddSprite;
	public Sprite eventSprite;

	public Image background;

	public ItemObject priceObject;
	public ItemObject gainObject;

	public Text priceAmount;
	public Text gainAmount;

	private bool isInit = false;

	private void init() {
		if (!isInit) {
			// Passing true includes inactive children, so hidden texts are localized too.
			LocalizationText[] array = this.gameObject.GetComponentsInChildren<LocalizationText>(true);
            foreach (var item in array)
            {
                if (item != null)
                {
                    item.replaceText();
                }
            }
		}

	}

    public void setData(UseMidasHandGOP gop) {

        // setItem draws each item; the amounts are also written to separate texts from the same
        // quantities.
        this.priceObject.setItem(gop.priceItem);
        this.gainObject.setItem(gop.gainitem);
        this.priceAmount.text = gop.priceItem.quantity.ToString();
        this.gainAmount.text = gop.gainitem.quantity.ToString();
    }

	public void setOddSprite(bool isOdd) {
		// true picks oddSprite and false picks eventSprite.
		background.sprite = isOdd ? oddSprite : eventSprite;
	}
}
