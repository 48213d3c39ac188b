using UnityEngine;

/// <summary>
/// A row of the daily and achievement missions.
/// </summary>
public class DailyAndAchievement_SItem : MonoBehaviour
{
	/// <summary>
	/// How a mission's progress is shown: the count alone, or with a button that takes the player
	/// where the count grows.
	/// </summary>
	public enum ProgressPanelType
	{
		ProgressOnly,
		ProgressWithGoButton
	}
}
