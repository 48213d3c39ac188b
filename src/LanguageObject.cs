using UnityEngine;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using System;

/// <summary>
/// Labels a language button with its table entry's displayName, or "-" when there is no entry, and
/// passes itself to the stored callback when clicked.
/// </summary>
public class LanguageObject : MonoBehaviour {
	public Text txtButtonText;
	
	public Action<LanguageObject> callback;
	
	public LanguageExcelEntity excel;

	public void init(LanguageExcelEntity excel, Action<LanguageObject> callback) {
		this.excel = excel;
		this.callback = callback;
		
		this.renew();
	}

	public void renew() {
		if (excel == null) {
			txtButtonText.text = "-";
			return;
		}
		
		txtButtonText.text = excel.displayName;
	}

	public void OnClick() {
		if (this.callback != null) {
			this.callback(this);
		}
	}
}
