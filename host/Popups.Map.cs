// The prefabs and layouts of the map and level popups (level play, chapters, settings, feedback, lives, welcome): what the popups instantiate or look up by child index.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Popups
	{
		static void MapPopups(SingletonePopupMain main)
		{
		}
	}
}
