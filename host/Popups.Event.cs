// The prefabs and layouts of the timed events' popups (arena, Halloween, Valentine, treasure chests, gifts): what the popups instantiate or look up by child index.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Popups
	{
		static void EventPopups(SingletonePopupMain main)
		{
		}
	}
}
