using System;

/// <summary>
/// Writes time spans for countdowns. The leading field holds the whole rest (hours may pass 24,
/// minutes may pass 60); a negative span is written as zero.
/// </summary>
public static class TimeStringConvertor
{
	public static string TimeSpanToFormat_HH_mm_ss(TimeSpan span)
	{
		if (span < TimeSpan.Zero)
		{
			span = TimeSpan.Zero;
		}
		return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
	}

	public static string TimeSpanToFormat_mm_ss(TimeSpan span)
	{
		if (span < TimeSpan.Zero)
		{
			span = TimeSpan.Zero;
		}
		return string.Format("{0:00}:{1:00}", (int)span.TotalMinutes, span.Seconds);
	}
}
