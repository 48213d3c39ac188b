using System;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's energy against its maximum and the time left until the next point.
/// </summary>
public class NewToolTipContent_EnergyInfo : NewToolTipContent
{
	public Text txtEnergy;
	public Text txtNextEnergyTime;

	public void setData(PlayerData playerData, CheckEnergyGOP checkGOP)
	{
		txtEnergy.text = Mathf.FloorToInt(checkGOP.currentTimeEnergy).ToString() + "/" + playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy.ToString();
		TimeSpan left = checkGOP.nextEnergyTime.Subtract(playerData.synchronizedNowTime);
		if (left < TimeSpan.Zero)
		{
			left = TimeSpan.Zero;
		}
		txtNextEnergyTime.text = string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
	}
}
