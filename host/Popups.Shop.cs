// The prefabs and layouts of the shop, offers and rewards popups: what the popups instantiate or look up by child index.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Popups
	{
		static void ShopPopups(SingletonePopupMain main)
		{
		}
	}
}
