// The popup layer of SceneLoading: SingletonePopupMain on its canvas with one object per popup field, each
// carrying its popup component and its own Animator (the out clip's event closes it); SingletonePopupMain
// shows a copy of it at each showing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Popups
	{
		public static void Build()
		{
			GameObject canvas = Scenes.Obj("PopupCanvas");
			canvas.AddComponent<RectTransform>();
			canvas.AddComponent<CanvasScaler>();
			SingletonePopupMain main = canvas.AddComponent<SingletonePopupMain>();
			foreach (FieldInfo f in typeof(SingletonePopupMain).GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (!typeof(MonoBehaviour).IsAssignableFrom(t)) continue;
				GameObject popup = Scenes.Obj(f.Name, canvas.transform);
				popup.AddComponent<RectTransform>();
				popup.AddComponent<Animator>();
				MonoBehaviour component = (MonoBehaviour)popup.AddComponent(t);
				f.SetValue(main, component);
				foreach (FieldInfo array in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					int n;
					if (array.FieldType.IsArray && Sizes.TryGetValue(t.Name + "." + array.Name, out n))
						array.SetValue(component, Placeholders.BlankArray(component, array.Name, array.FieldType.GetElementType(), n));
				}
			}
			MapPopups(main);
			ShopPopups(main);
			EventPopups(main);
			FriendPopups(main);
		}

		/// <summary>A row or card the popup instantiates, kept inside the popup under a hidden holder: what it wires to the popup points at the shown copy.</summary>
		static GameObject Template(GameObject template, Component popup)
		{
			Transform holder = popup.transform.Find("Templates") ?? Scenes.Obj("Templates", popup.transform).transform;
			holder.gameObject.SetActive(false);
			template.transform.SetParent(holder, false);
			return template;
		}

		/// <summary>The arrays the popups index, with the sizes their code reads.</summary>
		static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
		{
			{ "LevelPlayPopup.starsCollected", 3 }, { "LevelPlayPopup.levelTypesImages", 6 },
			{ "BoosterUnlockedPopup.boosterImages", 8 }, { "BoosterUnlockedPopup.fireworksParticles", 2 }, { "BuyBoosterPopup.boostersImages", 7 },
			{ "BuyGoldPopup.goldValues", 8 }, { "BuyGoldPopup.pricePackages", 8 }, { "ChaptersPopup.chaptersSprtes", 36 },
			{ "DailyPrizePopup.prizesRoot", 7 }, { "DailyPrizePopup.coinsAdditionalOnDays", 7 }, { "FBConnectPopup.fbImageType", 2 },
			{ "InitialSpecialOfferPopup.plusSign", 3 }, { "LeaderboardPopup.rankSprites", 3 }, { "LevelTutorialPointerPopup.boosters", 7 },
			{ "ShopPopup.tabs", 3 }, { "ShopPopup.buttonsTabs", 3 }, { "ShopPopup.tabItemRoot", 3 }, { "ShopPopup.boostersStock", 5 }, { "ShopPopup.superBallStock", 2 },
			{ "ShopPopupNew.Golds", 6 }, { "ShopPopupNew.goldValues", 8 }, { "ShopPopupNew.pricePackages", 8 }, { "ShopPopupNew.hidePackage", 6 }, { "ShopPopupNew.showPackage", 6 },
			{ "TreasureChestRewardPopup.chests", 3 }, { "TreasureChestsPopup.levels", 3 }, { "TreasureChestsPopup.chestsClosed", 3 }, { "TreasureChestsPopup.chestsOpenned", 3 },
			{ "VideoAds.closeVideoPop", 2 }, { "VideoAds.storeBadges", 3 },
		};
	}
}
