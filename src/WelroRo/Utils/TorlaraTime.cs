/*
 * Converts between DateTime and Unix time. ToUnixTime rounds to whole seconds since 1970 UTC,
 * ToHumanTime reads a millisecond string, and IsDateInRange checks strictly between two bounds,
 * excluding both ends.
 */
using System;

namespace WelroRo.Utils
{
	public static class TorlaraTime
	{
		public static long ToUnixTime(DateTime date)
		{
			DateTime epoch = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
			// DateTime subtraction ignores Kind, so a local time is counted as if it were UTC.
			return Convert.ToInt64((date - epoch).TotalSeconds);
		}

		public static DateTime ToHumanTime(this string unixTimeStamp)
		{
			DateTime epoch = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);

			return epoch.AddMilliseconds ( Convert.ToDouble(unixTimeStamp));
		}

		public static bool IsDateInRange(DateTime now, DateTime lowerBound, DateTime upperBound)
		{
			if (lowerBound < now && now < upperBound)
			{
				return true;
			}

			return false;
		}
	}
}
