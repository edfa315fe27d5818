using System;

namespace Com.Obdalio.Utils
{
	public static class DateTimeUtils
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Seconds from 1970-01-01 UTC to the given time.
		/// </summary>
		public static double ToSecond(DateTime time)
		{
			return (time.ToUniversalTime() - Epoch).TotalSeconds;
		}

		/// <summary>
		/// True once the given time, in seconds from 1970-01-01 UTC, is now or past.
		/// </summary>
		public static bool IsTimeOver(double time)
		{
			return time <= ToSecond(DateTime.UtcNow);
		}

		/// <summary>
		/// A count of seconds as a time span; a negative count gives zero.
		/// </summary>
		public static TimeSpan GetRemainTime(long seconds)
		{
			return TimeSpan.FromSeconds(Math.Max(0L, seconds));
		}

		/// <summary>
		/// A count of seconds as minutes and seconds, e.g. 75 gives "01:15".
		/// </summary>
		public static string GetMinute(int seconds)
		{
			if (seconds < 0)
			{
				seconds = 0;
			}
			return (seconds / 60).ToString("D2") + ":" + (seconds % 60).ToString("D2");
		}
	}
}
