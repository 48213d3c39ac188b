/*
 * Shows a favourite hero's win rate and play rate as text and as two fill bars that grow toward
 * their targets after setData is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RealPVPFavoriteHeros : MonoBehaviour {

	public Image heroIcon;
	public Image img_winRate;
	public Image img_playRate;
	public Text text_play;
	public Text text_win;

	/// <summary>
	/// The raw counts passed to setData. Only the derived rates are used afterwards.
	/// </summary>
	int totalCount;
	int winCount;
	int playCount;
	float f_winRate;
	float f_playRate;
	bool initDone;
	bool initData;

	void Start () {
		ResetData ();
	}

	void Update () {
		// Runs only after setData and until initDone is set. Each frame moves each bar 30% of the
		// remaining way to its target.
		if (!initDone && initData) {
			float f1 = img_winRate.fillAmount;
			float f2 = img_playRate.fillAmount;
			if (f1-0.3f == f_winRate) {
				initDone = true;
				img_winRate.fillAmount = f_winRate;
				img_playRate.fillAmount = f_playRate ;
			} else {
				img_winRate.fillAmount = Mathf.Lerp (f1, f_winRate, 0.3f);
				img_playRate.fillAmount = Mathf.Lerp (f2, f_playRate, 0.3f);
			}

		}
	}
	public void setData(int total , int win , int play) {
		totalCount = total;
		winCount = win;
		playCount = play;
		// Win rate is wins per game played, and play rate is games played per total. This is float
		// division, so a zero divisor gives NaN or infinity instead of an exception.
		f_winRate = (float)winCount/(float)playCount;
		f_playRate = (float)playCount/(float)totalCount;
		// "00%" multiplies by 100 and pads to two digits: 0.456 shows "46%" and 0.05 shows "05%".
		text_win.text = f_winRate.ToString ("00%");
		text_play.text = f_playRate.ToString ("00%");
		initData = true;
	}
	/// <summary>
	/// Empties both bars and restarts the animation. initData is left as it is, so data set earlier
	/// animates again.
	/// </summary>
	public void ResetData() {
		initDone = false;
		img_winRate.fillAmount = 0;
		img_playRate.fillAmount = 0; 
	}
}
