// The prefabs and layouts of the shop, offers and rewards popups: what the popups instantiate or look up by child index.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Popups
	{
		static void ShopPopups(SingletonePopupMain main)
		{
			// the loyalty lock: conditions and counts are the texts at children 0..6
			main.shopPopupNew.loyalityLock = Scenes.Obj("loyalityLock", main.shopPopupNew.transform);
			for (int i = 0; i < 7; i++) Scenes.Label("Line" + i, main.shopPopupNew.loyalityLock.transform);
			// offers: a product shows its icon at child 1 and its amount at child 2
			main.superSalePopup.prefabProduct = Product(1);
			main.specialOfferPopup.prefabProduct = Product(1);
			main.initialSpecialOfferPopup.prefabProduct = Product(1);
			// rewards: icon at child 0, amount at child 1
			main.questRewardPopup.rewardPrefab = Product(0);
			main.dailyPrizePopup.rewardPrefab = Product(0);
			// the wheel: eight sector roots, the prize (RewardPrefab), the prize popup with its animator
			WheelOfFortunePopup wheel = main.wheelOfFortunePopup;
			wheel.Circle = Scenes.Obj("Circle", wheel.transform);
			wheel.rewardRoots = new System.Collections.Generic.List<GameObject>();
			for (int i = 0; i < 8; i++) wheel.rewardRoots.Add(Scenes.Obj("Sector" + i, wheel.Circle.transform));
			wheel.rewardPrefab = Engine.BuildAsset(() =>
			{
				RewardPrefab prize = Scenes.Add<RewardPrefab>("Reward");
				prize.gameObject.AddComponent<RectTransform>();
				prize.image = Scenes.Obj("Image", prize.transform).AddComponent<Image>();
				prize.text = Scenes.Label("Amount", prize.transform);
				prize.text.gameObject.SetActive(false);
				prize.rewardSparkle = Scenes.Obj("Sparkle", prize.transform);
				prize.rewardSparkle.SetActive(false);
				return prize.gameObject;
			});
			wheel.prizePopup = Scenes.Obj("PrizePopup", wheel.transform);
			wheel.prizePopup.AddComponent<Animator>();
			wheel.prizeRoot = Scenes.Obj("PrizeRoot", wheel.prizePopup.transform);
			wheel.prizePopup.SetActive(false);
			// the ad-spin addon and the come-back cover are off until the wheel's state shows them
			(wheel.adSpinAddon = Scenes.Obj("AdSpinAddon", wheel.transform)).SetActive(false);
			(wheel.comeBackLater = Scenes.Obj("ComeBackLater", wheel.transform)).SetActive(false);
			wheel.TurnButton = Scenes.Btn("TurnButton", wheel.transform, wheel.SpinTheWheel);
			wheel.comeBackLaterTimeTxt = Scenes.Label("ComeBackTime", wheel.transform).gameObject.AddComponent<TimerTextCountdown>();
			// the gate: its time, keys and price show while it is locked
			UnlockGatePopup gate = main.unlockGatePopup;
			gate.lockedRoot = Scenes.Obj("Locked", gate.transform);
			gate.timeLeftText = Scenes.Label("TimeLeft", gate.lockedRoot.transform);
			gate.keysText = Scenes.Label("Keys", gate.lockedRoot.transform);
			gate.priceText = Scenes.Label("Price", gate.lockedRoot.transform);
			gate.unlockedRoot = Scenes.Obj("Unlocked", gate.transform);
			// the quests popup: three quest fields under its handler
			main.questsPopup.questHandler = QuestFields(main.questsPopup.transform);
		}

		/// <summary>A product or reward prefab: a blank before the icon when the icon is at child 1, the icon Image, the amount Text.</summary>
		static GameObject Product(int iconChild)
		{
			return Engine.BuildAsset(() =>
			{
				GameObject product = Scenes.Obj("Product");
				product.AddComponent<RectTransform>();
				if (iconChild == 1) Scenes.Obj("Frame", product.transform);
				Scenes.Obj("Icon", product.transform).AddComponent<Image>();
				Scenes.Label("Amount", product.transform);
				return product;
			});
		}

		/// <summary>A QuestHandler whose rootQuestsFields holds the three QuestField children it fills by index, each with its progress bar.</summary>
		public static QuestHandler QuestFields(Transform parent)
		{
			QuestHandler handler = Scenes.Add<QuestHandler>("QuestHandler", parent);
			handler.rootQuestsFields = Scenes.Obj("QuestsFields", handler.transform);
			for (int i = 0; i < 3; i++)
			{
				QuestField field = Scenes.Add<QuestField>("Quest" + i, handler.rootQuestsFields.transform);
				field.handler = handler;
				field.doQuest = Scenes.Btn("DoQuest", field.transform, null);
				field.completeQuest = Scenes.Btn("CompleteQuest", field.transform, null);
				field.skipQuest = Scenes.Btn("SkipQuest", field.transform, null);
				field.progressBar = Scenes.Add<QuestsPopupProgressAnim>("progressBar", field.transform);
			}
			return handler;
		}
	}
}
