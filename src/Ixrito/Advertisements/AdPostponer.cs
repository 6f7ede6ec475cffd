using System;
using UnityEngine;

namespace Ixrito.Advertisements
{
	/// <summary>
	/// An ad-free period measured in wall-clock time; its end is kept in PlayerPrefs as UTC ticks.
	/// </summary>
	public static class AdPostponer
	{
		private const string END_KEY = "ADS_POSTPONED_UNTIL";

		public static void Postpone(int hours)
		{
			PlayerPrefs.SetString(END_KEY, DateTime.UtcNow.AddHours(hours).Ticks.ToString());
		}

		/// <summary>
		/// Time left in the period; zero or negative when none is running.
		/// </summary>
		public static TimeSpan Postponed()
		{
			long ticks;
			if (!long.TryParse(PlayerPrefs.GetString(END_KEY, string.Empty), out ticks))
			{
				return TimeSpan.Zero;
			}
			return new DateTime(ticks, DateTimeKind.Utc) - DateTime.UtcNow;
		}
	}
}
