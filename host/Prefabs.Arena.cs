// The prefabs that the arena loads with Resources.Load.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Prefabs
	{
		static void RegisterArena()
		{
		}
	}
}
