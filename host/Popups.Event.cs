// The prefabs and layouts of the timed events' popups (arena, Halloween, Valentine, treasure chests, gifts): what the popups instantiate or look up by child index.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Popups
	{
		/// <summary>
		/// Lays out the event popups on the shared popup holder: named children are assigned to the
		/// fields each popup reads, and buttons are given the popup's own handler (null where none
		/// is passed).
		/// </summary>
		static void EventPopups(SingletonePopupMain main)
		{
			ArenaIntroducePopup intro = main.arenaIntroducePopup;
			intro.popupRoot = Scenes.Obj("PopupRoot", intro.transform).AddComponent<RectTransform>();
			intro.arenaTime = Scenes.Label("ArenaTime", intro.popupRoot);
			intro.okButton = Scenes.Btn("OkButton", intro.popupRoot, intro.SlideButtonDown);
			intro.closeButton = Scenes.Btn("CloseButton", intro.popupRoot, null);

			ArenaTreasuresPopup treasures = main.arenaTreasuresPopup;
			// Each arena's look is created hidden by Variation, so all three exist side by side
			// and stay inactive until the popup's code shows one.
			treasures.standardArena = Variation("StandardArena", treasures.transform);
			treasures.hardArena = Variation("HardArena", treasures.transform);
			treasures.halloweenArena = Variation("HalloweenArena", treasures.transform);

			// The plain and the arena treasure reward popups get the same layout, so both can be
			// driven by the same reward code.
			foreach (TreasureChestRewardPopup reward in new[] { main.treasureChestRewardPopup, main.arenaTreasureChestRewardPopup })
			{
				// The reward prefab carries its own Animator, with an Icon image and a Count label
				// as children for each granted reward.
				reward.rewardPrefab = Prefab("Reward", typeof(Animator));
				Scenes.Obj("Icon", reward.rewardPrefab.transform).AddComponent<Image>();
				Scenes.Label("Count", reward.rewardPrefab.transform);
				reward.rootRewards = Scenes.Obj("Rewards", reward.transform);
				reward.chestRoot = Scenes.Obj("ChestRoot", reward.transform);
				reward.openChest = Scenes.Btn("OpenChest", reward.transform, reward.OpenChest).gameObject;
				reward.closePopup = Scenes.Btn("CollectButton", reward.transform, reward.buttonPressed).gameObject;
				// The collect button starts inactive, while the open-chest button is active from
				// the start.
				reward.closePopup.SetActive(false);
				// the map's chests: each opens with its own animator, whose events reach the popup
				foreach (GameObject chest in reward.chests)
				{
					chest.AddComponent<Animator>();
					// The chests' Chest_open and Chest_out clips send their table messages to the
					// chest object, and the holder on it has this popup as its chestPopup.
					chest.AddComponent<ChestAnimEventHolder>().chestPopup = reward;
					chest.SetActive(false);
				}
			}

			TreasureChestsPopup chests = main.treasureChestsPopup;
			// Each opened chest starts hidden, and its Shine child has a disabled Animator, so it
			// plays nothing until it is enabled.
			foreach (GameObject opened in chests.chestsOpenned)
			{
				opened.SetActive(false);
				Scenes.Obj("Shine", opened.transform).AddComponent<Animator>().enabled = false;
			}
			Scenes.Btn("CloseButton", chests.transform, chests.ClosePopup);

			ArenaRewindWarningPopup warning = main.arenaRewindWarningPopup;
			Scenes.Btn("ContinueButton", warning.transform, warning.Continue);
			Scenes.Btn("QuitButton", warning.transform, warning.Quit);

			HalloweenStatusPopup status = main.halloweenStatusPopup;
			status.buttonBuy = Scenes.Btn("BuyButton", status.transform, status.OnBuyClicked);
			status.buttonAd = Scenes.Btn("AdButton", status.transform, status.OnWatchAdClicked);
			Scenes.Btn("CloseButton", status.transform, status.HidePopupHalloweenStatus);
			Scenes.Btn("OkButton", main.halloweenHowToPopup.transform, main.halloweenHowToPopup.ClosePopup);

			// the hard and Valentine arenas' chest splash: its clip moves the gold chest to the arena's map chest
			ValentinesChestSplash splash = main.hardArenaChestSplash;
			// Enabling the splash plays this state; after ClipLength the table sends
			// MoveChestToMap to the splash object.
			splash.gameObject.AddComponent<EntryClip>().state = "HardArenaChestSplash_in";
			splash.goldChestRoot = Scenes.Obj("GoldChest", splash.transform);
			splash.lerper = splash.goldChestRoot.AddComponent<WItemLerper>();
			// The listener goes on the lerper's end event and sends OnLerpEnded to the splash
			// object, doing nothing if that object is gone by then.
			AnimationEvents.OnLerpEnd(splash.lerper, splash.gameObject, "OnLerpEnded");

			Scenes.Btn("CollectButton", main.customRewardPopup.transform, main.customRewardPopup.HideCustomRewardPopup);
			WokaMessagePopup message = main.wokaMessagePopup;
			message.package = Scenes.Obj("Package", message.transform);
			Scenes.Btn("CollectButton", message.transform, message.CollectReward);
		}

		/// <summary>One arena's look in the arena popup (standard, hard, Halloween): its texts and its button; hidden until shown.</summary>
		static TreasuresPopupVariation Variation(string name, Transform parent)
		{
			TreasuresPopupVariation variation = Scenes.Add<TreasuresPopupVariation>(name, parent);
			variation.okButton = Scenes.Btn("ArenaOkButton", variation.transform, null);
			// The button's text is a Text child of the ok button itself, not of the variation.
			variation.buttonText = Scenes.Label("Text", variation.okButton.transform);
			variation.gameObject.SetActive(false);
			return variation;
		}
	}
}
