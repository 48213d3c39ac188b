/*
 * Counts down to a target time in txtTime and recomputes the text every frame once SetData has
 * received a non-null record; a null record stops the refresh but leaves the last text and colour
 * in place. The milk-gift overload truncates nextUpdateTime to midnight of its date, while the
 * weighted-gift overload uses NextRefreshTime unchanged. setText measures against the player
 * data's synchronized current time, and the text shown after the end comes from the key in
 * m_EndString.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class MilkGiftTimer : MonoBehaviour
{
	public Text txtTime;

	private bool isInit;

	private const float NEAR_END_HOURS = 2f;

	public Color colorWorking = default(Color);

	public Color colorWorkingNearEnd = default(Color);

	public Color colorAlreadyEnd = default(Color);

	private DateTime finalTime = default(DateTime);

	private string m_EndString = "MilkGift_ResetOnLogin";

	public void SetData(MilkGiftPersonalRecordDBEntity personalRecord)
	{
		if (personalRecord != null)
		{
			finalTime = personalRecord.nextUpdateTime.Date;
			setText();
			isInit = true;
		}
		else
		{
			isInit = false;
		}
	}

	public void SetData(WeightedGiftDBEntity weightedGiftDBEntity)
	{
		if (weightedGiftDBEntity != null)
		{
			finalTime = weightedGiftDBEntity.NextRefreshTime;
			setText();
			isInit = true;
		}
		else
		{
			isInit = false;
		}
	}

	public void setEndString(string s)
	{
		m_EndString = s;
	}

	private void Update()
	{
		if (isInit)
		{
			setText();
		}
	}

	private void setText()
	{
		DateTime synchronizedNowTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
		// Example: with 1 day 3 h left, the day/hour format gets 1 and 3; with 1 h 30 min left,
		// HH:mm:ss is shown in the near-end colour; at or past the target, the end text is shown.
		if (finalTime > synchronizedNowTime)
		{
			TimeSpan timeSpan = finalTime.Subtract(synchronizedNowTime);
			if (timeSpan.Days > 0)
			{
				txtTime.color = colorWorking;
				txtTime.text = string.Format(PanelContentExcelManager.GetContentText("MilkGift_Time_DH"), timeSpan.Days, timeSpan.Hours);
			}
			else
			{
				string text = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(timeSpan);
				txtTime.text = string.Format(PanelContentExcelManager.GetContentText("MilkGift_Time_HMS"), text);
				if (timeSpan.Hours < 2)
				{
					txtTime.color = colorWorkingNearEnd;
				}
				else
				{
					txtTime.color = colorWorking;
				}
			}
		}
		else
		{
			txtTime.color = colorAlreadyEnd;
			txtTime.text = PanelContentExcelManager.GetContentText(m_EndString);
		}
	}
}
