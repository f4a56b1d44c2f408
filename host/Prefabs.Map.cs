// The prefabs that the map loads with Resources.Load.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Prefabs
	{
		static void RegisterMap()
		{
		}
	}
}
