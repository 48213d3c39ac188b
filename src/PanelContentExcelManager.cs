using System;
using Dorvimex.SevenSouls.Utilities.Localization;

/// <summary>
/// The texts of panels and pop-ups, kept by id in the localization's PanelContentCategory.
/// </summary>
public static class PanelContentExcelManager
{
	public const string PANEL_CONTENT_CATEGORY = "PanelContentCategory";

	/// <summary>
	/// Empty when the id has no text.
	/// </summary>
	public static string GetContentText(string id)
	{
		return Localizer.GetLocalization(PANEL_CONTENT_CATEGORY, id);
	}

	/// <summary>
	/// How long ago time was, seen at now, in the largest whole unit: the texts
	/// LatestTime_Days, LatestTime_Hours and LatestTime_Minutes take the count as {0}; under a
	/// minute (or a time after now) gives LatestTime_JustNow.
	/// </summary>
	public static string getLatestTimeString(DateTime time, DateTime now)
	{
		TimeSpan passed = now - time;
		if (passed.TotalDays >= 1)
		{
			return string.Format(GetContentText("LatestTime_Days"), (int)passed.TotalDays);
		}
		if (passed.TotalHours >= 1)
		{
			return string.Format(GetContentText("LatestTime_Hours"), (int)passed.TotalHours);
		}
		if (passed.TotalMinutes >= 1)
		{
			return string.Format(GetContentText("LatestTime_Minutes"), (int)passed.TotalMinutes);
		}
		return GetContentText("LatestTime_JustNow");
	}
}
