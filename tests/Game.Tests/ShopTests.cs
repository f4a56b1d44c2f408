/*
 * Drives shop purchases, offers, the piggy bank and the level gate by starting the game from a
 * prepared save and issuing host commands. StartOnMap writes a PlayerPrefs.json holding the
 * serialized user into a fresh temporary directory, starts the game on it and clicks through to
 * the map. Most tests then open a popup, call its buttons by name and assert on the user's gold,
 * boosters and state. Money purchases end in the cancel popup, so grants are checked by calling
 * the store's success callback directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Shop, offers, piggy bank, gate: each job from the program's start, the store answering unpaid.</summary>
	public class ShopTests
	{
		/// <summary>A saved user (the given keys over the loader's defaults) with the privacy policy accepted, started and taken to the map.</summary>
		public static GameHost StartOnMap(Dictionary<string, object> user, bool online = true)
		{
			// A unique directory per call keeps each test's save apart, so a started game never
			// reads another test's prefs.
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			user["privacyPolicyAccepted"] = true;
			// the wheel waits its time unless the test says otherwise (null: the default wheel)
			if (!user.ContainsKey("WheelOfFortune"))
				user["WheelOfFortune"] = new Dictionary<string, object> { { "Version", 1 }, { "RewardList", new List<object>() }, { "LastPrizeDate", DateTime.Now.ToString() }, { "AdAvailable", 2 } };
			// ContainsKey is true for a null value, so a test passing WheelOfFortune as null skips
			// the check above and loses the entry here, leaving the loader's default wheel.
			if (user["WheelOfFortune"] == null) user.Remove("WheelOfFortune");
			// The user dictionary is serialized to a JSON string and stored as a string under
			// userData, so the file holds JSON nested inside a JSON string rather than a nested
			// object.
			string prefs = Cylevex.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "userData", Cylevex.MiniJSON.Json.Serialize(user) } });
			File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), prefs);
			// Offline runs pass no server URL; the offline shop test relies on this to get the
			// no-connection popup.
			GameHost host = TestGame.Start(server: online ? TestServer.Url : null, dataDir: dir);
			host.Execute("click PlayButton");
			// The six-second wait lets the map load and lets any popups the save triggers open
			// before the test asserts.
			host.Wait(6f);
			return host;
		}

		/// <summary>
		/// Builds a LevelsScores value with levels 1 to count, each scored 1000 and keyed by the
		/// level number as a string; Levels(3) gives keys "1", "2" and "3".
		/// </summary>
		public static Dictionary<string, object> Levels(int count)
		{
			Dictionary<string, object> scores = new Dictionary<string, object>();
			for (int i = 1; i <= count; i++) scores[i.ToString()] = 1000;
			return scores;
		}

		static SingletonePopupMain Popups { get { return SingletonePopupMain.Instance; } }

		/// <summary>
		/// True when a popup of that name is among the open ones; the names match those passed to
		/// host commands.
		/// </summary>
		static bool Open(string popup) { return Objects.OpenPopups().Contains(popup); }

		[Fact]
		public void ShopListsGoldPackagesAndTheStoreAnswersUnpaid()
		{
			GameHost host = StartOnMap(new Dictionary<string, object> { { "Gold", 0 } });
			host.Execute("click BtnShowShopNew");
			Assert.True(Open("shopPopupNew"));
			// These are the eight gold packages in display order, and pricePackages[7] is the
			// eighth price entry.
			Assert.Equal(new[] { "x10", "x55", "x110", "x220", "x260", "x320", "x510", "x1050" }, TestGame.Popup<ShopPopupNew>().goldValues.Select(t => t.text));
			Assert.Equal("$75.30", TestGame.Popup<ShopPopupNew>().pricePackages[7].text);

			// The store answers unpaid, so the cancel popup opens and gold stays at 0.
			host.Execute("call shopPopupNew BtnBuyPackageWithMoney gold_10");
			host.Wait(1f);
			Assert.True(Open("purchaseCancelPopup"));
			Assert.Equal(0, myUser.Gold);

			// a purchase the store calls paid still fails the game's own receipt check
			StoreController.current.DeliverPaidPurchase("coinpackage8", "{\"Store\":\"GooglePlay\",\"Payload\":\"x\"}");
			host.Wait(1f);
			// The payload is not one the game accepts, so neither Gold nor GoldPurchased changes
			// and nothing is logged as an exception.
			Assert.Equal(0, myUser.Gold);
			Assert.Equal(0, myUser.GoldPurchased);
			Assert.Empty(Engine.Exceptions);

			// the grant behind that check
			SingletoneStore.storeInstance.PurchaseSuccssesCallback("coinpackage2");
			host.Wait(4f);
			// coinpackage2 grants 55 gold on top of the starting 0, matching the second package,
			// x55.
			Assert.Equal(55, myUser.Gold);
			Assert.True(Open("purchaseCompletePopup"));
		}

		[Fact]
		public void ShopOfflineSaysThereIsNoConnection()
		{
			// An empty dictionary keeps the loader's defaults, apart from the privacy flag and the
			// waiting wheel added by StartOnMap.
			GameHost host = StartOnMap(new Dictionary<string, object>(), online: false);
			host.Execute("click BtnShowShopNew");
			// No wait follows, because the info popup is already open when the call returns.
			host.Execute("call shopPopupNew BtnBuyPackageWithMoney gold_55");
			Assert.True(Open("infoPopup"));
			// The text is compared against the localized string, so the check holds whatever the
			// active language.
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.text == Language.Get("no_internet_connection"));
			Assert.Equal(0, myUser.Gold);
		}

		[Fact]
		public void ShopPacksCostGoldOrPurpleStarsAndTooLittleShowsATooltip()
		{
			GameHost host = StartOnMap(new Dictionary<string, object> { { "Gold", 60 }, { "PurpleStars", 0 } });
			host.Execute("click BtnShowShopNew");
			host.Execute("call shopPopupNew BtnBuyPackageWithGold pack_starter");
			// The starter pack costs 49 gold, taking 60 down to 11, and sets the booster and
			// super-ball counts asserted below.
			Assert.Equal(60 - 49, myUser.Gold);
			Assert.Equal(new[] { 0, 0, 0, 2, 2 }, myUser.Boosters);
			Assert.Equal(new[] { 1, 2 }, myUser.SuperBalls);
			Assert.True(Open("purchaseCompletePopup"));

			// 11 gold: too little for the essentials pack (26), no stars for the loyalty pack (5)
			host.Execute("call shopPopupNew BtnBuyPackageWithGold pack_essentials");
			// The failed essentials purchase adds one tooltip under toolTipGoldRoot.
			Assert.Equal(1, TestGame.Popup<ShopPopupNew>().toolTipGoldRoot.transform.childCount);
			// With 0 purple stars the loyalty pack also fails, so gold and boosters stay as the
			// starter pack left them.
			host.Execute("call shopPopupNew BtnBuyPackageWithGold pack_loy_special");
			Assert.Equal(11, myUser.Gold);
			Assert.Equal(new[] { 0, 0, 0, 2, 2 }, myUser.Boosters);
			host.Wait(2.5f);
			// After 2.5 seconds the tooltip has been removed again.
			Assert.Equal(0, TestGame.Popup<ShopPopupNew>().toolTipGoldRoot.transform.childCount);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void BoosterBoughtForGoldInTheLevelFires_TooLittleGoldOpensTheBuyGoldPopup()
		{
			// The setup scores levels 1 to 9 and gives exactly one booster price in gold, so a
			// second purchase must fail.
			GameHost host = PlayLevelTests.ToLevel(10, () => { for (int i = 1; i < 10; i++) myUser.LevelsScores[i] = 3000; myUser.Gold = GameSettings.boostersPrices[0]; });
			host.Execute("click Booster1");
			Assert.True(Open("buyBoosterPopup"));
			host.Execute("call buyBoosterPopup BuyBooster");
			host.Wait(1f);
			Assert.Equal(0, myUser.Gold);
			Assert.Equal(2, myUser.Boosters[0]); // three bought, one fired at once
			// The fired booster replaces the ball to shoot with ball_light.
			Assert.Equal("ball_light", Shooter.instance.currentBallToShoot.GetComponent<Ball>().ballType);
			// Each of two shots is followed by a click that fires another booster, and the last
			// shot uses the final one, leaving the count at 0.
			for (int i = 0; i < 2; i++)
			{
				PlayLevelTests.Shoot(host);
				host.Execute("click Booster1");
			}
			PlayLevelTests.Shoot(host);

			// With no boosters and no gold, buying opens buyGoldPopup instead of granting
			// anything.
			host.Execute("click Booster1");
			host.Execute("call buyBoosterPopup BuyBooster");
			Assert.True(Open("buyGoldPopup"));
			Assert.Equal(0, myUser.Boosters[0]);
		}

		[Fact]
		public void ShopVideoGivesACoinOncePerCooldown()
		{
			// Starting with 5 gold makes the single coin from the video show up as 6.
			GameHost host = StartOnMap(new Dictionary<string, object> { { "Gold", 5 } });
			host.Execute("click BtnShowShopNew");
			Assert.True(TestGame.Popup<ShopPopupNew>().videoAdButton.activeSelf);
			host.Execute("call shopPopupNew btnWatchVideoForCoin");
			host.Wait(4f);
			Assert.Equal(6, myUser.Gold);
			// Watching the video also closes the shop.
			Assert.False(Open("shopPopupNew"));

			host.Execute("click BtnShowShopNew");
			// Reopened within the cooldown, the video button is hidden, and calling its handler
			// anyway grants nothing.
			Assert.False(TestGame.Popup<ShopPopupNew>().videoAdButton.activeSelf);
			host.Execute("call shopPopupNew btnWatchVideoForCoin");
			host.Wait(1f);
			Assert.Equal(6, myUser.Gold);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SuperSaleFromTheServerGoesToTheStore()
		{
			// With twenty scored levels, the map opens the super sale supplied by the test server.
			GameHost host = StartOnMap(new Dictionary<string, object> { { "LevelsScores", Levels(20) } });
			Assert.True(Open("superSalePopup"));
			Assert.Equal(1, myUser.userSuperSale.superSaleType);
			// The remaining-time text starting with 23H shows that less than a full day is left.
			Assert.StartsWith("23H", TestGame.Popup<SuperSalePopup>().timeLeftText.text);
			Assert.Equal(8, TestGame.Popup<SuperSalePopup>().rootProducts.transform.childCount);

			host.Execute("call superSalePopup BtnBuySuperSale");
			host.Wait(1f);
			Assert.True(Open("purchaseCancelPopup"));
			Assert.Equal(0, myUser.Gold);

			// supersale1 grants 50 gold and one each of boosters 0, 1 and 3.
			SingletoneStore.storeInstance.PurchaseSuccssesCallback("supersale1");
			host.Wait(4f);
			Assert.Equal(50, myUser.Gold);
			Assert.Equal(new[] { 1, 1, 0, 1, 0 }, myUser.Boosters);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SpecialOfferShowsOnItsLevelsAfterTheFailCount()
		{
			GameHost host = StartOnMap(new Dictionary<string, object> { { "LevelsScores", Levels(8) } });
			SuperSale offer = myUser.userSpecialOffer;
			// The offer shows for level 5 with 3 failures but not with 2, and not on level 6;
			// ShowSpecialOffer alone returns false for 3.
			Assert.True(offer.ShowSpecialOfferWithLevelList(5, 3));
			Assert.False(offer.ShowSpecialOfferWithLevelList(5, 2));
			Assert.False(offer.ShowSpecialOfferWithLevelList(6, 3));
			Assert.False(offer.ShowSpecialOffer(3));

			// currentLevel is static and outlives the test, so it is set back to 0 at the end.
			MetaData.currentLevel = 4;
			myUser.LevelFailCounter = 3;
			host.Execute("call levelFailPopup RestartLevel");
			Assert.True(Open("specialOfferPopup"));
			Assert.NotEqual("", TestGame.Popup<SpecialOfferPopup>().timeLeftText.text);
			host.Execute("call specialOfferPopup BtnBuySpecialOffer");
			host.Wait(1f);
			Assert.True(Open("purchaseCancelPopup"));
			Assert.Equal(0, myUser.Boosters[0]);
			MetaData.currentLevel = 0;
		}

		[Fact]
		public void InitialOfferOnlyForNonPayersWithLittleGold()
		{
			GameHost host = StartOnMap(new Dictionary<string, object> { { "Gold", 3 }, { "InitialFirstTimeUnder6", true }, { "InstalledVersion", 1240 }, { "LevelsScores", Levels(1) } });
			Assert.Equal(2, GameSettings.initialOfferFailNum); // the server's A/B answer
			// With this save, 4 failures qualify and 3 do not, while 10 purchased gold or a show
			// count of 8 also rules the offer out.
			myUser.LastLevelFailCounter = 4;
			Assert.True(myUser.InitialOfferPopupCondition());
			myUser.LastLevelFailCounter = 3;
			Assert.False(myUser.InitialOfferPopupCondition());
			myUser.LastLevelFailCounter = 4;
			myUser.GoldPurchased = 10;
			Assert.False(myUser.InitialOfferPopupCondition());
			myUser.GoldPurchased = 0;
			myUser.InitialOfferShowCounter = 8;
			Assert.False(myUser.InitialOfferPopupCondition());
			myUser.InitialOfferShowCounter = 0;

			// Showing the popup counts it, so the counter goes from 0 to 1.
			Popups.ShowInitialSpecialOfferPopup(true);
			Assert.Equal(1, myUser.InitialOfferShowCounter);
			host.Execute("call initialSpecialOfferPopup btnBuyInitaialSpecalOffer");
			host.Wait(1f);
			Assert.True(Open("purchaseCancelPopup"));
			Assert.Equal(3, myUser.Gold);
			Assert.Empty(Engine.Exceptions);

			// the second failure of the furthest level brings it
			myUser.LastLevelFailCounter = 1;
			host.Execute("call purchaseCancelPopup ClosePopup");
			host.Execute("call initialSpecialOfferPopup ClosePopup");
			host.Wait(1f);
			host.Execute("click LvlButton2");
			host.Execute("call levelPlayPopup BtnGoToGameScene");
			// Polls once a second, up to 120 times, until the continue popup opens.
			for (int i = 0; i < 120 && !Open("levelContinuePopup"); i++) host.Wait(1f);
			host.Execute("call levelContinuePopup QuitButton");
			for (int i = 0; i < 30 && !Open("levelFailPopup"); i++) host.Wait(1f);
			// Quitting from the continue popup counts a failure, raising the counter from 1 to 2,
			// and restarting then brings the offer.
			Assert.Equal(2, myUser.LastLevelFailCounter);
			host.Execute("call levelFailPopup RestartLevel");
			Assert.True(Open("initialSpecialOfferPopup"));
		}

		[Fact]
		public void PiggyBankGetsReadyFillsWithStarsAndGoesToTheStore()
		{
			// A piggy timer four days old puts the bank past its waiting time at start.
			GameHost host = StartOnMap(new Dictionary<string, object> { { "LevelsScores", Levels(51) }, { "PiggyState", 0 }, { "PiggyTimer", DateTime.Now.AddDays(-4).ToString() } });
			// ready after its wait: the map shows it, and showing it starts the filling
			Assert.True(Open("piggyBankPopup"));
			Assert.Equal(PiggyState.Progressing, myUser.PiggyState);
			host.Execute("call piggyBankPopup ClosePopup");
			host.Wait(1f);

			// From 0, the call (false, 0, 3) adds 6 and (true, 1, 3) adds 8; from 48, (false, 1,
			// 2) reaches 50, which marks the bank Complete.
			myUser.FillPiggy(false, 0, 3);
			Assert.Equal(6, myUser.PiggyProgress);
			myUser.FillPiggy(true, 1, 3);
			Assert.Equal(14, myUser.PiggyProgress);
			myUser.PiggyProgress = 48;
			myUser.FillPiggy(false, 1, 2);
			Assert.Equal(50, myUser.PiggyProgress);
			Assert.Equal(PiggyState.Complete, myUser.PiggyState);

			host.Execute("click PiggyBankButton");
			Assert.True(Open("piggyBankPopup"));
			// Only once the bank is complete is its buy button interactable.
			Assert.True(TestGame.Popup<PiggyBankPopup>().buyButton.interactable);
			host.Execute("call piggyBankPopup BtnBuyPiggyBank");
			host.Wait(1f);
			Assert.True(Open("purchaseCancelPopup"));
			Assert.Equal(0, myUser.Gold);

			SingletoneStore.storeInstance.PurchaseSuccssesCallback("piggybank1");
			host.Wait(4f);
			Assert.Equal(50, myUser.Gold);
			// The purchase grants 50 gold and makes the bank unavailable again.
			Assert.Equal(PiggyState.Unavailable, myUser.PiggyState);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void WinningLevelFiftyClosesTheGate()
		{
			GameHost host = PlayLevelTests.ToLevel(50, () => { for (int i = 1; i < 50; i++) myUser.LevelsScores[i] = 3000; });
			// Shoots at most 100 times until the level ends, then waits up to 20 seconds for the
			// complete popup.
			for (int i = 0; i < 100 && !Main.endGame; i++) PlayLevelTests.Shoot(host);
			for (int i = 0; i < 20 && !Open("levelCompletePopup"); i++) host.Wait(1f);
			Assert.Equal(50, myUser.LevelsScores.Count);
			Assert.True(myUser.IsSomeGateActivated());
			Assert.False(myUser.GatesPassed[0]);
			// Winning level 50 writes GateStartDate as UTC within the last minute.
			Assert.InRange((DateTime.UtcNow - DateTime.Parse(myUser.GateStartDate)).TotalMinutes, 0, 1);
			Assert.True(Map.isPopupGateShowing);
		}

		[Fact]
		public void GateOpensWithTheServersTimeAfterItsWait()
		{
			// Three days and one minute after its start, the gate is passed at launch and the
			// unlocked view shows.
			StartOnMap(new Dictionary<string, object> { { "LevelsScores", Levels(50) }, { "GatesPassed", new List<object> { false } }, { "GateStartDate", DateTime.UtcNow.AddDays(-3).AddMinutes(-1).ToString() } });
			Assert.Equal(new List<bool> { true }, myUser.GatesPassed);
			Assert.True(Open("unlockGatePopup"));
			Assert.True(TestGame.Popup<UnlockGatePopup>().unlockedRoot.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ClosedGateOpensWithGoldThroughItsPopup()
		{
			GameHost host = StartOnMap(new Dictionary<string, object> { { "LevelsScores", Levels(50) }, { "Gold", 12 }, { "GatesPassed", new List<object> { false } }, { "GateStartDate", DateTime.UtcNow.AddHours(-1).ToString() } });
			host.Wait(4f);
			Assert.True(myUser.IsSomeGateActivated());
			// Started one hour ago, about 71 hours of the gate's wait remain.
			Assert.InRange(myUser.gateUnlockDuration.TotalHours, 70.9, 71.1);
			host.Execute("click GateButton");
			Assert.True(Open("unlockGatePopup"));
			// No friend keys yet, so the popup shows 0 of 3.
			Assert.Equal("0/3", TestGame.Popup<UnlockGatePopup>().keysText.text);

			host.Execute("call unlockGatePopup BtnUnlockWithGold");
			// Unlocking with gold costs 9, taking 12 down to 3, and switches the popup to its
			// unlocked view.
			Assert.Equal(3, myUser.Gold);
			Assert.False(myUser.IsSomeGateActivated());
			Assert.True(TestGame.Popup<UnlockGatePopup>().unlockedRoot.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void GateNeedsThreeFriendsKeysAndEnoughGold()
		{
			GameHost host = StartOnMap(new Dictionary<string, object> { { "LevelsScores", Levels(50) }, { "Gold", 8 }, { "GatesPassed", new List<object> { false } }, { "GateStartDate", DateTime.UtcNow.ToString() } });
			host.Execute("click GateButton");
			host.Execute("call unlockGatePopup BtnUnlockWithGold");
			// 8 gold is short of the 9 needed, so nothing changes and buyGoldPopup opens.
			Assert.Equal(8, myUser.Gold);
			Assert.True(myUser.IsSomeGateActivated());
			Assert.True(Open("buyGoldPopup"));

			// Two key messages from distinct senders are not enough, and a third unlocks the gate
			// by keys.
			for (int i = 0; i < 2; i++) myUser.AddMessageToList(new Message("gateKeyAccepted", "10000" + i, "1", "key"));
			Assert.False(myUser.IsGateUnlockedByKeys());
			myUser.AddMessageToList(new Message("gateKeyAccepted", "100009", "1", "key"));
			Assert.True(myUser.IsGateUnlockedByKeys());
			// UnlockGate(-1) passes the gate and removes every gateKeyAccepted message from the
			// received list.
			myUser.UnlockGate(-1);
			Assert.False(myUser.IsSomeGateActivated());
			Assert.DoesNotContain(myUser.ListOfReceivedMessages, m => m.messageType == "gateKeyAccepted");
		}
	}
}
