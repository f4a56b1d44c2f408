// Stand-in for the Firebase Unity SDK's Analytics (Firebase.Analytics): each event prints.
// Firebase.Messaging is only named in using lines (stubs/Unused).
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string name, value;
		public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
	}

	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			List<string> parts = new List<string>();
			foreach (Parameter p in parameters) parts.Add(p.name + "=" + p.value);
			Console.WriteLine("[Firebase] " + name + " {" + string.Join(", ", parts) + "}");
		}
	}
}
