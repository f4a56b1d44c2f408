// The prefabs and layouts of the friends, messages and leaderboard popups: what the popups instantiate or look up by child index.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Popups
	{
		static void FriendPopups(SingletonePopupMain main)
		{
		}
	}
}
