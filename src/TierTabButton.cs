/*
 * Tab button for one awaken tier. init stores the tier index and the click callback and starts
 * unhighlighted. setActive toggles the highlight, and onClick passes the index to the callback
 * when one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System;

public class TierTabButton : MonoBehaviour {
	public Text buttonNameText;
	public GameObject activeImage;
	
	private int m_tierIndex;
	private Action<int> m_onClickCallback;

	public void init(int tierIndex, string buttonName, Action<int> onClickCallback) {
		buttonNameText.text = buttonName;
		m_tierIndex = tierIndex;
		m_onClickCallback = onClickCallback;
		
		setActive(false);
	}
	
	public int tierIndex {
		get { return m_tierIndex; }
	}
	
	public void setActive(bool isActive) {
		activeImage.SetActive(isActive);
	}
	
	public void onClick() {
		if (m_onClickCallback != null) {
			m_onClickCallback(m_tierIndex);
		}
	}
}
