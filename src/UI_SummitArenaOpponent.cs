/*
 * One opponent card in the summit arena list. Assigning data fills the name, icon and talent
 * reward at once and shows "Loading" for power until the setFightPower coroutine works out the
 * team total. Holding the icon opens a tooltip, releasing it closes all tooltips, and the
 * challenge button passes the card to whatever callback its owner assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_SummitArenaOpponent : MonoBehaviour {
	public Image imgPlayerIcon;
	public Text txtName;
	public Text txtExp;
	public Text txtPower;
	public Text txtTalent;
	public Image imgArenaRankBack;
	public Image imgArenaRankFront;

	private PlayerSummitArenaData _data;
	public Action<UI_SummitArenaOpponent> onChallengeCallback;

	public PlayerSummitArenaData data {
		get {
			return this._data;
		}
		// A null value only clears the stored data, so the labels keep whatever the previous
		// opponent showed.
		set {
			this._data = value;
			if (this._data != null) {
				this.txtName.text = this._data.nickName;
				this.imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon (this._data.picName);
				float reward = 0;
				// The reward is the opponent's talent times a game-wide factor, rounded to a whole
				// number by the "0" format, e.g. 250 talent with a factor of 0.1 shows 25.
				reward = this._data.talentQuantity * GameDefinitions.Instance.SUMMIT_PVP_GET;

				this.txtPower.text = "Loading";

				this.txtTalent.text = reward.ToString("0");
			}
		}
	}

	/// <summary>
	/// Needs data to be assigned first, since it walks _data.heroTeam, and it only writes the label
	/// once every hero has been summed.
	/// </summary>
	public IEnumerator setFightPower() {
		float power = 0f;
		foreach(HeroDBEntity hero in this._data.heroTeam) {
			// Waits one frame before each hero so the fight power calculations are spread over
			// several frames.
			yield return null;
			power += hero.getFightPower (DataManager.Instance.GetPlayerData, true);
		}

		this.txtPower.text = power.ToString("0");
	}

	#region UI事件

	public void pointerDown_PlayerIcon() {
		RectTransform rect = this.imgPlayerIcon.gameObject.GetComponent<RectTransform> ();
		PlayerData _playerData = DataManager.Instance.GetPlayerData;
		NewToolTipContent_SummitPVP content = NewToolTip.instance.getContent<NewToolTipContent_SummitPVP> ();
		content.setData (this.data);
		// The side list gives the order of placements the tooltip may use around the icon.
		NewToolTip.instance.Show (rect, content, new List<ToolTipSide> () { ToolTipSide.Top, ToolTipSide.Left, ToolTipSide.Right, ToolTipSide.CenterOfScreen });
	}

		public void pointerUp_PlayerIcon() {
			// 關閉tooltip
			NewToolTip.instance.closeAll();
		}

		/// <summary>
		/// With no callback assigned, the button does nothing.
		/// </summary>
		public void btnOnClick_Challenge() {
			if (this.onChallengeCallback != null) {
				this.onChallengeCallback (this);
			}
		}
	#endregion
}
