// Stand-in for the Unity engine's RemoteSettings: no remote values ever arrive, so every getter returns the
// default it is given and Updated is never raised.
using System;

namespace UnityEngine
{
	public static class RemoteSettings
	{
		public static event Action Updated;

		public static int GetInt(string key, int defaultValue) { return defaultValue; }
		public static bool GetBool(string key, bool defaultValue) { return defaultValue; }
		public static string GetString(string key, string defaultValue) { return defaultValue; }
	}
}
