// Stand-in for the AppsFlyer Unity plugin (its global AppsFlyer class): each event prints.
using System;
using System.Collections.Generic;

public class AppsFlyer
{
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		List<string> parts = new List<string>();
		foreach (KeyValuePair<string, string> p in eventValues) parts.Add(p.Key + "=" + p.Value);
		Console.WriteLine("[AppsFlyer] " + eventName + " {" + string.Join(", ", parts) + "}");
	}
}
