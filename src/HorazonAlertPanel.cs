/*
 * Closes this alert by asking the owning UI manager to hide its HorazonAlertPanel child.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorazonAlertPanel : Sample_MultiUIPanelBase {

	public void onBtnCloseClick(){
		UIManagerInstance.hideOnePanel<HorazonAlertPanel> ();
	}
}
