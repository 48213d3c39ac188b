/*
 * Page-indicator dot for the announcement carousel: the widget gives it a position index and tints
 * its image with the on or off colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnoucementToggle_SItem : MonoBehaviour
{
	public Image imgToggle;

	public int index;

	public bool isTurnOn;

	public Color colorOn;

	public Color colorOff;

	public void setIndex(int index)
	{
		this.index = index;
	}

	public void turnOnOff(bool isTurnOn)
	{
		this.isTurnOn = isTurnOn;
		imgToggle.color = (isTurnOn ? colorOn : colorOff);
	}
}
