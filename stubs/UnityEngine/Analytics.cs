// Stand-in for the Unity engine's Unity Analytics (UnityEngine.Analytics): each custom event prints.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			List<string> parts = new List<string>();
			if (eventData != null) foreach (KeyValuePair<string, object> p in eventData) parts.Add(p.Key + "=" + p.Value);
			Console.WriteLine("[UnityAnalytics] " + customEventName + " {" + string.Join(", ", parts) + "}");
		}
	}
}
