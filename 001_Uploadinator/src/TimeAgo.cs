/*
 * Turns a past DateTime into an English phrase relative to the local clock, such as "5 minutes
 * ago". It returns null when the gap rounds to 31 or more days, or to fewer than zero.
 */
namespace Uploadinator {
	using System;

	static class TimeAgo {
		public static string Describe (DateTime d)
		{
			// seconds
			var span = DateTime.Now.Subtract (d);
			// The cast truncates, so 59.9 seconds counts as 59.
			var sec = (int)span.TotalSeconds;

			// days
			var day = (int)Math.Round (((double)sec / 3600) / 24);

			// < 31 days
			if (day < 0 || day >= 31)
				return null;

			// Days are seconds over 86400, rounded with banker's rounding, so 129600 seconds (1.5
			// days) gives 2.
			if (day == 0) {
				// Half a day already rounds to 1, so this branch sees under about 43200 seconds;
				// 9000 seconds is 2.5 hours, which rounds to "about 2 hours ago".
				if (sec < 60)
					return "less than a minute ago";
				else if (sec < 120)
					return "1 minute ago";
				else if (sec < 3600)
					return string.Format ("{0} minutes ago", Math.Round ((double)sec / 60));
				else if (sec < 7200)
					return "1 hour ago";
				else if (sec < 86400)
					return string.Format ("about {0} hours ago", Math.Round ((double)sec / 3600));
			}

			// Roughly 12 to 36 hours lands here.
			if (day == 1)
				return "1 day ago";
			else if (day < 31)
				return string.Format ("{0} days ago", day);

			// months
			var month = (int)Math.Round (((double)day / 7) / 30);
			if (month == 1)
				return "about 1 month ago";
			else if (month < 12)
				return string.Format ("{0} months ago", month);

			// years
			var year = (int)Math.Round ((double)month / 12);
			if (year == 1)
				return "about 1 year ago";

			return string.Format ("{0} years ago", year);
		}
	}
}
