/*
 * Holds one announcement page's data and, when the whole image is clicked, passes this item to the
 * callback given in setData.
 */
using Dorvimex.Game.XOperation;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Annoucement_SItem : MonoBehaviour
{
	public Image imgBackground;

	public XAnnouncement data;

	public Action<Annoucement_SItem> onClickCallback;

	public void setData(XAnnouncement data, Action<Annoucement_SItem> onClickCallback)
	{
		this.data = data;
		this.onClickCallback = onClickCallback;
	}

	public void onClick_WholeImage()
	{
		// A click before setData, or with a null callback, does nothing.
		if (onClickCallback != null)
		{
			onClickCallback(this);
		}
	}
}
