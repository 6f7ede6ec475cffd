// Stand-in for the Unity Analytics service: custom events are printed.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		/// <summary>
		/// Prints instead of sending; Unity's returns an AnalyticsResult.
		/// </summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			StringBuilder line = new StringBuilder("Analytics: " + customEventName);
			if (eventData != null)
			{
				foreach (KeyValuePair<string, object> pair in eventData)
					line.Append(" " + pair.Key + "=" + pair.Value);
			}
			Console.WriteLine(line);
		}
	}
}
