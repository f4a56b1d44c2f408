/*
 * Sells in-app products through Unity IAP and turns completed purchases into rewards. StartInit
 * registers fifteen consumable products; when the store answers, OnInitialized keeps the
 * controller and copies localized prices into GameSettings. BuyProduct records the opener and a
 * completion callback, and BuyProductID maps the in-game id to a store id and starts the purchase.
 * The store then calls ProcessPurchase, which checks the receipt, reports it to the server and
 * routes the store id through PurchaseSuccssesCallback to a per-product handler that applies
 * rewards; failures go to PurchaseCancelCallback. The opener, callback and validity fields belong
 * to the purchase in progress and are overwritten by the next one.
 */
using Boosters.Gameplay;
using Firebase.Analytics;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;
using UnityEngine.SceneManagement;
using UnityEngine.Store;
using UnityEngine.UI;

/// <summary>
/// Unity IAP calls the four IStoreListener methods below on this object; Awake keeps a single
/// instance alive across scene loads so those callbacks still reach it after a scene change.
/// </summary>
public class SingletoneStore : MonoBehaviour, IStoreListener {
    /// <summary>
    /// Set only by OnInitialized; IsStoreInitialized treats both being non-null as the ready state.
    /// </summary>
    private IStoreController controller;
    private IExtensionProvider extensions;
    /// <summary>
    /// Callback for the purchase in progress: set by BuyProduct, handed to the completion popup by
    /// the reward handlers and cleared by PurchaseCancelCallback.
    /// </summary>
    private Action onPurchaseComplete;
    private IUnityChannelExtensions m_UnityChannelExtensions;
    private bool m_IsLoggedIn;
    /// <summary>
    /// Backing field for the singleton; Awake and the storeInstance getter both fill it.
    /// </summary>
    private static SingletoneStore _storeInstance;
    /// <summary>
    /// Where the current purchase was opened; BuyProduct overwrites it, and the server report and
    /// analytics calls read it. It keeps this default until the first BuyProduct.
    /// </summary>
    private string evOpenedFrom = "Pop_buyGold";
    /// <summary>
    /// Outcome of the last receipt check in ProcessPurchase; the reward handlers read it to decide
    /// whether to log purchase analytics and raise GoldPurchased.
    /// </summary>
    private bool isValidPurchase = true;

    /// <summary>
    /// Lazily finds an instance already in the scene when Awake has not yet registered one, and
    /// marks it to survive scene loads.
    /// </summary>
    public static SingletoneStore storeInstance {
        get {
            if (_storeInstance == null) {
                _storeInstance = FindObjectOfType<SingletoneStore>();
                DontDestroyOnLoad(_storeInstance.gameObject);
            }
            return _storeInstance;
        }
    }

    /// <summary>
    /// The first instance claims the singleton and persists across scenes; any later copy destroys
    /// its own GameObject, so only one store listener remains.
    /// </summary>
    private void Awake() {
        if (_storeInstance == null) {
            _storeInstance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _storeInstance) {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Registers the products once; the guard skips the work when a controller already exists.
    /// Initialization is asynchronous and answers through OnInitialized or OnInitializeFailed, and
    /// after a failure the guard still passes, so calling this again retries.
    /// </summary>
    public void StartInit() {
        if (!IsStoreInitialized()) {
            CylevexDebug.Log("IAP Initialize 0");
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Products are registered by store id, not in-game id; each is consumable, so it can
            // be bought repeatedly.
            builder.AddProduct(StoreProductList.STORE_GOLD10_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_GOLD55_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_GOLD110_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_GOLD220_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_GOLD260_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_GOLD320_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_GOLD510_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_GOLD1050_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_SUPERSALE1_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_SUPERSALE2_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_SUPERSALE3_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_SPECIALOFFER_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_SPECIALOFFER_PACK_2_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_VALENTINESOFFER_PACK_PRODUCT_ID, ProductType.Consumable);
            builder.AddProduct(StoreProductList.STORE_PIGGY_BANK_PRODUCT_ID, ProductType.Consumable);
            UnityPurchasing.Initialize(this, builder);
            CylevexDebug.Log("IAP Initialize 1");
        }
    }

    /// <summary>
    /// Keeps the handles that BuyProductID needs, then fills the price strings used by the UI.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) // kada je uspesno povezivanje sa store
    {
        this.controller = controller;
        this.extensions = extensions;
        RefreshProductsValues();
    }

    private bool IsStoreInitialized() {
        return controller != null && extensions != null;
    }

    /// <summary>
    /// Copies each product's localized price into GameSettings. Gold packs go into
    /// pricePackagesString at the index of their gold amount, e.g. the coinpackage3 price lands at
    /// index 110; each offer product also sets a flag marking its price as loaded from the store.
    /// </summary>
    private void RefreshProductsValues() {
        Product[] products = controller.products.all;
        foreach (Product product in products) {
            // Products with an empty price string are skipped, leaving the existing GameSettings
            // value and flag untouched.
            if (product.metadata.localizedPriceString != string.Empty) {
                switch (product.definition.id) {
                    case StoreProductList.STORE_GOLD10_PACK_PRODUCT_ID:
                        GameSettings.pricePackagesString[10] = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_GOLD55_PACK_PRODUCT_ID:
                        GameSettings.pricePackagesString[55] = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_GOLD110_PACK_PRODUCT_ID:
                        GameSettings.pricePackagesString[110] = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_GOLD220_PACK_PRODUCT_ID:
                        GameSettings.pricePackagesString[220] = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_GOLD260_PACK_PRODUCT_ID:
                        GameSettings.pricePackagesString[260] = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_GOLD320_PACK_PRODUCT_ID:
                        GameSettings.pricePackagesString[320] = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_GOLD510_PACK_PRODUCT_ID:
                        GameSettings.pricePackagesString[510] = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_GOLD1050_PACK_PRODUCT_ID:
                        GameSettings.pricePackagesString[1050] = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_SUPERSALE1_PACK_PRODUCT_ID:
                        GameSettings.priceSuperSale1LoadedFromSingletoneStore = true;
                        GameSettings.priceSuperSale1string = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_SUPERSALE2_PACK_PRODUCT_ID:
                        GameSettings.priceSuperSale2LoadedFromSingletoneStore = true;
                        GameSettings.priceSuperSale2string = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_SUPERSALE3_PACK_PRODUCT_ID:
                        GameSettings.priceSuperSale3LoadedFromSingletoneStore = true;
                        GameSettings.priceSuperSale3string = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_SPECIALOFFER_PACK_PRODUCT_ID:
                        GameSettings.priceSpecialOfferLoadedFromSingletoneStore = true;
                        GameSettings.priceSpecialOfferstring = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_SPECIALOFFER_PACK_2_PRODUCT_ID:
                        GameSettings.priceSpecialOffer2LoadedFromSingletoneStore = true;
                        GameSettings.priceSpecialOffer2string = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_VALENTINESOFFER_PACK_PRODUCT_ID:
                        GameSettings.priceValentinesOfferFromSingletoneStore = true;
                        GameSettings.priceValentinesOfferstring = product.metadata.localizedPriceString;
                        break;
                    case StoreProductList.STORE_PIGGY_BANK_PRODUCT_ID:
                        GameSettings.pricePiggyBankFromSingletoneStore = true;
                        GameSettings.pricePiggyBankString = product.metadata.localizedPriceString;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing: controller stays null, so BuyProductID takes its not-initialized branch and
    /// StartInit can run the initialization again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error) // kada nije uspelo da se poveze sa store
    {
    }

    /// <summary>
    /// Called by Unity IAP for each bought product. A receipt that fails local validation counts as
    /// invalid and goes to PurchaseCancelCallback; a valid one is reported to the server and then
    /// rewarded through PurchaseSuccssesCallback, keyed by the store product id.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        bool validPurchase = true;

        try {
            // The validator is built from the Google Play and Apple tangle data and the app
            // identifier; Validate throws when the receipt does not check out, which the catch
            // below turns into an invalid purchase.
            CrossPlatformValidator cpv = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            IPurchaseReceipt[] result = cpv.Validate(args.purchasedProduct.receipt);

            foreach (var res in result) {
                GooglePlayReceipt googleReceipt = res as GooglePlayReceipt;
                if (null != googleReceipt) {
                }

                AppleInAppPurchaseReceipt appleReceipt = res as AppleInAppPurchaseReceipt;
                if (null != appleReceipt) {
                }
            }
        }
        catch (Exception) {
            // Any exception from building the validator or validating marks the purchase invalid,
            // so no rewards are granted.
            CylevexDebug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        // Saved for the reward handlers, which run later in this same call.
        isValidPurchase = validPurchase;
        if (validPurchase) {
            try {
                // gpValid is true only while GoldPurchased is still zero; the handlers raise
                // GoldPurchased after a valid purchase, so later purchases send false.
                bool gpValid = true;
                if (myUser.GoldPurchased != 0)
                    gpValid = false;
                // Sends receipt, price, currency, product type and id, transaction id, gpValid and
                // the opener to the server; any exception is swallowed so a reporting failure
                // never blocks the reward below.
                SingletoneDBWebService.Instance.ServerSideInAppValidate(
                    args.purchasedProduct.receipt,
                    args.purchasedProduct.metadata.localizedPrice,
                    args.purchasedProduct.definition.type.ToString(),
                    args.purchasedProduct.definition.id,
                    args.purchasedProduct.metadata.isoCurrencyCode,
                    args.purchasedProduct.transactionID,
                    gpValid, evOpenedFrom);
            }
            catch { }
            CylevexDebug.Log("IAP data valid - " + args.purchasedProduct.definition.id);
            // Passes the store id, not the in-game id, so PurchaseSuccssesCallback switches on
            // store ids.
            PurchaseSuccssesCallback(args.purchasedProduct.definition.id);
        }

        else {
            CylevexDebug.Log("IAP data invalid - " + args.purchasedProduct.definition.id);
            PurchaseCancelCallback();
        }

        // Complete is returned for valid and invalid receipts alike, so the store finishes the
        // transaction either way and does not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Every failure reason, including user cancellation, gets the same cancel handling.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
        if (p == PurchaseFailureReason.UserCancelled) {
            PurchaseCancelCallback();
        }
        else
        {
            PurchaseCancelCallback();
        }
    }

    /// <summary>
    /// Grants a gold pack. Example: coinpackage2 arrives as amountOfGold 55; the old balance is
    /// captured first so analytics gets the balance before the grant, and GoldPurchased grows by 55
    /// only for a valid receipt.
    /// </summary>
    private void GoldBought(int amountOfGold, string goldPackage) {
        bool gpValid = true;
        if (myUser.GoldPurchased != 0)
            gpValid = false;

        int storeOldGold = myUser.Gold;
        myUser.AddUserGold(amountOfGold, goldPackage, SingletoneAnalytics.EnumEventGoldWhereSpent.Buy);
        if (isValidPurchase) {
            SingletoneAnalytics.Instance.EvFbPurchase(goldPackage, amountOfGold, gpValid, evOpenedFrom, storeOldGold);
            myUser.GoldPurchased += amountOfGold;
        }

        SingletonePopupMain.Instance.ShowPurchaseCompletePopup(goldPackage, Language.Get("purchase_complete_coinPack"), onPurchaseComplete);
        // The save key includes the amount, e.g. BuyGold55.
        SaveLoadData.Instance.SaveUserDataInstance("BuyGold" + amountOfGold.ToString(), false);

        // The coin animation only plays on the map or arena scene; elsewhere the gold is added
        // without it.
        if (SceneManager.GetActiveScene().name == "SceneMap")
            Map._instance.CreateFlyingCoins(amountOfGold);
        else if (SceneManager.GetActiveScene().name == "SceneArena")
            SceneArena._instance.CreateFlyingCoins(amountOfGold);
    }

    /// <summary>
    /// Grants the full piggy bank, whose amount comes from GameSettings.piggyFullLimit, then
    /// empties the bank and, for a valid receipt, logs both the general purchase and the piggy bank
    /// event.
    /// </summary>
    private void PiggyBought(int amountOfGold, string piggyPackage) {
        bool gpValid = true;
        if (myUser.GoldPurchased != 0)
            gpValid = false;

        int storeOldGold = myUser.Gold;
        myUser.AddUserGold(amountOfGold, piggyPackage, SingletoneAnalytics.EnumEventGoldWhereSpent.Buy);
        // Progress is reset and the state set to Unavailable before UpdatePiggyState runs, and the
        // map button is refreshed after that so it shows the result.
        myUser.PiggyProgress = 0;
        myUser.PiggyBankSetState(PiggyState.Unavailable, false);
        myUser.UpdatePiggyState();
        // There is no scene check here, unlike the coin animation below, so Map._instance must be
        // set when a piggy purchase completes.
        Map._instance.piggyBankButton.UpdateState();
        if (isValidPurchase) {
            SingletoneAnalytics.Instance.EvFbPurchase(piggyPackage, amountOfGold, gpValid, evOpenedFrom, storeOldGold);
            SingletoneAnalytics.Instance.EvPiggyBankBuy(piggyPackage, amountOfGold, gpValid, evOpenedFrom, storeOldGold);
            myUser.GoldPurchased += amountOfGold;
        }

        SingletonePopupMain.Instance.ShowPurchaseCompletePopup(piggyPackage, Language.Get("purchase_complete_coinPack"), onPurchaseComplete);
        // Shares the BuyGold key format with GoldBought, keyed by the piggy amount.
        SaveLoadData.Instance.SaveUserDataInstance("BuyGold" + amountOfGold.ToString(), false);

        if (SceneManager.GetActiveScene().name == "SceneMap")
            Map._instance.CreateFlyingCoins(amountOfGold);
        else if (SceneManager.GetActiveScene().name == "SceneArena")
            SceneArena._instance.CreateFlyingCoins(amountOfGold);
    }

    /// <summary>
    /// Applies a super sale, valentines or special offer package from its count fields. Rewards are
    /// granted first, whatever the UI shows; the popup check afterwards decides analytics, the
    /// completion popup and saving, and when neither popup is open none of those run.
    /// </summary>
    private void SuperSalePackageBought(int superSaleType, string packageName, SuperSale packageBought, bool isSpecialOffer) {
        bool gpValid = true;

        int addedRewards = 0;

        if (myUser.GoldPurchased != 0)
            gpValid = false;

        // The array index is the booster index and the value its count; zeros are skipped.
        // Example: productBoosters {0, 2, 0, 1} adds 2 of booster 1 and 1 of booster 3.
        for (int i = 0; i < packageBought.productBoosters.Length; i++) {
            if (packageBought.productBoosters[i] == 0)
                continue;
            myUser.AddUserBooster(i, packageBought.productBoosters[i], SingletoneAnalytics.EnumEventBoosterGet.SuperSale);
            ++addedRewards;
        }
        // Super balls follow the same index-and-count layout.
        for (int i = 0; i < packageBought.productSuperBalls.Length; i++) {
            if (packageBought.productSuperBalls[i] == 0)
                continue;
            myUser.AddUserSuperBall(i, packageBought.productSuperBalls[i], SingletoneAnalytics.EnumEventBoosterGet.SuperSale);
            ++addedRewards;
        }
        if (packageBought.productGolds != 0) {
            myUser.AddUserGold(packageBought.productGolds, packageName, SingletoneAnalytics.EnumEventGoldWhereSpent.Buy);
            ++addedRewards;

            if (SceneManager.GetActiveScene().name == "SceneMap")
                Map._instance.CreateFlyingCoins(packageBought.productGolds);
            else if (SceneManager.GetActiveScene().name == "SceneArena")
                SceneArena._instance.CreateFlyingCoins(packageBought.productGolds);
        }
        if (packageBought.productRefillLives != 0) {
            for (int i = 0; i < packageBought.productRefillLives; ++i) {
                // Each refill becomes its own message whose id appends the current time shifted by
                // i seconds, so three refills get ids built from now, now+1s and now+2s and stay
                // distinct within one purchase.
                string tempID = DateTime.Now.AddSeconds(i).ToString();
                Message msg = new Message("pack_life", "Refill pack" + tempID, string.Empty, Language.Get("number_of_lives"));
                myUser.AddMessageToList(msg);
            }
            ++addedRewards;
        }
        if (packageBought.productInfinityLifes != 0) {
            // The package count is multiplied by 60 before being passed on, e.g. 2 becomes 120.
            myUser.SetInfinityLivesPlay(packageBought.productInfinityLifes * 60);
            ++addedRewards;
        }

        // The open popup picks the branch, and the SuperSale popup is checked first.
        if (SingletonePopupMain.Instance.IsPopupOpened(SingletonePopupMain.PopupType.SuperSale)) {
            CylevexDebug.Log("kupljen supersale " + superSaleType);

            if (isValidPurchase) {
                SingletoneAnalytics.Instance.EvFbPurchase("BuySuperSalePackage" + superSaleType.ToString(), 1, gpValid, evOpenedFrom);
                // An offer counts as 1 in GoldPurchased, which is enough to make gpValid false on
                // later purchases.
                myUser.GoldPurchased += 1;
            }

            string popupText;
            switch (superSaleType) {
                // Type 4 is the valentines offer, as dispatched by PurchaseSuccssesCallback, and
                // gets its own popup text; types 1 to 3 share the generic one.
                case 4:
                    popupText = Language.Get("valentines_super_sale");
                    break;
                default:
                    popupText = Language.Get("super_sale");
                    break;
            }
            SingletonePopupMain.Instance.ShowPurchaseCompletePopup(packageName, popupText, onPurchaseComplete);
            SaveLoadData.Instance.SaveUserDataInstance("BuySuperSalePackage" + superSaleType.ToString(), false);
        }
        else if (SingletonePopupMain.Instance.IsPopupOpened(SingletonePopupMain.PopupType.SpecialOffer)) {
            CylevexDebug.Log("kupljen specialoffer " + superSaleType);

            if (isValidPurchase) {
                SingletoneAnalytics.Instance.EvFbPurchase("BuySpecialOfferPackage" + superSaleType.ToString(), 1, gpValid, evOpenedFrom);
                myUser.GoldPurchased += 1;
            }
            // The level play popup for the current level opens unless both the map and arena
            // special offer flags are set; only in that case are both flags cleared instead.
            if (!Map.showingSpecialOfferPopup || !SceneArena.showingSpecialOfferPopup) {
                SingletonePopupMain.Instance.ShowLevelPlayPopup(MetaData.currentLevel, "Pop_lvlFailed");
            }
            else {
                Map.showingSpecialOfferPopup = false;
                SceneArena.showingSpecialOfferPopup = false;
            }
            SingletonePopupMain.Instance.ShowPurchaseCompletePopup(packageName, Language.Get("special_offer"), onPurchaseComplete);
            SaveLoadData.Instance.SaveUserDataInstance("BuySpecialOfferPackage" + superSaleType.ToString(), false);
        }
    }

    /// <summary>
    /// Grants the second special offer from name-count pairs returned by
    /// GetInitialOfferPackageItems. Keys starting with booster or superball carry a 1-based index
    /// after the prefix; gold, refill and infinity are handled like the super sale fields; other
    /// keys are ignored.
    /// </summary>
    private void InitialSpecialOfferBought(string packageName) {
        bool gpValid = true;

        if (myUser.GoldPurchased != 0)
            gpValid = false;

        var packageItems = myUser.GetInitialOfferPackageItems();
        foreach (KeyValuePair<string, int> item in packageItems) {
            if (item.Key.StartsWith("booster")) {
                // Strips the seven letters of booster and converts the rest to a zero-based index,
                // e.g. booster3 gives 2; a non-numeric suffix makes Convert.ToInt32 throw.
                myUser.AddUserBooster(Convert.ToInt32(item.Key.Remove(0, 7)) - 1, item.Value, SingletoneAnalytics.EnumEventBoosterGet.InitialsOffer);
            }
            else if (item.Key.StartsWith("superball")) {
                // Same for superball with its nine-letter prefix, e.g. superball1 gives 0.
                myUser.AddUserSuperBall(Convert.ToInt32(item.Key.Remove(0, 9)) - 1, item.Value, SingletoneAnalytics.EnumEventBoosterGet.InitialsOffer);
            }
            else {
                switch (item.Key) {
                    case "gold":
                        myUser.AddUserGold(item.Value, packageName, SingletoneAnalytics.EnumEventGoldWhereSpent.Buy);
                        if (SceneManager.GetActiveScene().name == "SceneMap")
                            Map._instance.CreateFlyingCoins(item.Value);
                        else if (SceneManager.GetActiveScene().name == "SceneArena")
                            SceneArena._instance.CreateFlyingCoins(item.Value);
                        break;
                    case "refill":
                        for (int i = 0; i < item.Value; ++i) {
                            // Same one-message-per-refill scheme as in SuperSalePackageBought.
                            string tempID = DateTime.Now.AddSeconds(i).ToString();
                            Message msg = new Message("pack_life", "Refill pack" + tempID, string.Empty, Language.Get("number_of_lives"));
                            myUser.AddMessageToList(msg);
                        }
                        break;
                    case "infinity":
                        myUser.SetInfinityLivesPlay(item.Value * 60);
                        break;
                    default:
                        break;
                }
            }
        }

        CylevexDebug.Log("kupljen initial offer");

        // Counted as 1 in GoldPurchased, like the other offers.
        if (isValidPurchase) {
            SingletoneAnalytics.Instance.EvFbPurchase("BuyInitialOffer", 1, gpValid, evOpenedFrom);
            myUser.GoldPurchased += 1;
        }

        SingletonePopupMain.Instance.ShowPurchaseCompletePopup(packageName, Language.Get("special_offer"), onPurchaseComplete);
        SaveLoadData.Instance.SaveUserDataInstance("BuyInitialOffer", false);
    }

    /// <summary>
    /// Entry point for UI purchases, taking an in-game id. The opener and callback are stored
    /// before the purchase starts because ProcessPurchase and the handlers read them later, when
    /// the store answers.
    /// </summary>
    public void BuyProduct(string itemID, string openedFrom = "Pop_buyGold", Action onPurchaseCompleteAct = null) {
        evOpenedFrom = openedFrom;
        onPurchaseComplete = onPurchaseCompleteAct;
        SingletonePopupMain.Instance.ShowLoadingPopup(false);
        BuyProductID(itemID);
    }

    /// <summary>
    /// Hides the loading popup, then dispatches on the store id: gold packs pass their amount,
    /// super sales 1 to 3 and the valentines offer pass types 1 to 4 with the user's super sale,
    /// the first special offer passes type 1 with userSpecialOffer, and the second special offer
    /// uses its own handler.
    /// </summary>
    public void PurchaseSuccssesCallback(string itemID) {
        SingletonePopupMain.Instance.HideLoadingPopup();
        switch (itemID) {
            case StoreProductList.STORE_GOLD10_PACK_PRODUCT_ID:
                GoldBought(10, itemID);
                break;
            case StoreProductList.STORE_GOLD55_PACK_PRODUCT_ID:
                GoldBought(55, itemID);
                break;
            case StoreProductList.STORE_GOLD110_PACK_PRODUCT_ID:
                GoldBought(110, itemID);
                break;
            case StoreProductList.STORE_GOLD220_PACK_PRODUCT_ID:
                GoldBought(220, itemID);
                break;
            case StoreProductList.STORE_GOLD260_PACK_PRODUCT_ID:
                GoldBought(260, itemID);
                break;
            case StoreProductList.STORE_GOLD320_PACK_PRODUCT_ID:
                GoldBought(320, itemID);
                break;
            case StoreProductList.STORE_GOLD510_PACK_PRODUCT_ID:
                GoldBought(510, itemID);
                break;
            case StoreProductList.STORE_GOLD1050_PACK_PRODUCT_ID:
                GoldBought(1050, itemID);
                break;
            case StoreProductList.STORE_SUPERSALE1_PACK_PRODUCT_ID:
                SuperSalePackageBought(1, itemID, myUser.userSuperSale, false);
                break;
            case StoreProductList.STORE_SUPERSALE2_PACK_PRODUCT_ID:
                SuperSalePackageBought(2, itemID, myUser.userSuperSale, false);
                break;
            case StoreProductList.STORE_SUPERSALE3_PACK_PRODUCT_ID:
                SuperSalePackageBought(3, itemID, myUser.userSuperSale, false);
                break;
            case StoreProductList.STORE_SPECIALOFFER_PACK_PRODUCT_ID:
                SuperSalePackageBought(1, itemID, myUser.userSpecialOffer, true);
                break;
            case StoreProductList.STORE_SPECIALOFFER_PACK_2_PRODUCT_ID:
                InitialSpecialOfferBought(itemID);
                break;
            case StoreProductList.STORE_VALENTINESOFFER_PACK_PRODUCT_ID:
                SuperSalePackageBought(4, itemID, myUser.userSuperSale, false);
                break;
            case StoreProductList.STORE_PIGGY_BANK_PRODUCT_ID:
                // The grant amount is the full limit from GameSettings rather than a fixed pack
                // size.
                PiggyBought(GameSettings.piggyFullLimit, itemID);
                break;
            default:
                // Unknown ids are only logged; the loading popup is already hidden and no cancel
                // popup appears.
                CylevexDebug.Log("there is no item id " + itemID);
                break;
        }
    }

    /// <summary>
    /// Drops the stored callback so it cannot fire for a purchase that did not finish, then
    /// replaces the loading popup with the cancel popup.
    /// </summary>
    public void PurchaseCancelCallback() {
        onPurchaseComplete = null;
        SingletonePopupMain.Instance.HideLoadingPopup();
        SingletonePopupMain.Instance.ShowPurchaseCancelPopup();
    }

    /// <summary>
    /// Needs a finished initialization. When the store is not ready or the product is missing or
    /// unavailable, it only hides the loading popup and logs; no cancel popup is shown and the
    /// stored callback stays set until the next BuyProduct.
    /// </summary>
    private void BuyProductID(string productId) {
        if (IsStoreInitialized()) {
            // The lookup uses the store id; an in-game id without a mapping becomes an empty
            // string here.
            Product product = controller.products.WithID(GetStoreID(productId));
            CylevexDebug.Log("BuyProductID: PProduct found: " + (product == null));
            if (product != null)
                CylevexDebug.Log("BuyProductID: PProduct available: " + product.availableToPurchase);
            if (product != null && product.availableToPurchase) {
                CylevexDebug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                controller.InitiatePurchase(product);
            }
            else {
                SingletonePopupMain.Instance.HideLoadingPopup();
                CylevexDebug.Log("BuyProductID: Why did this show then?");
                CylevexDebug.Log("BuyProductID: FAIL???. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else {
            SingletonePopupMain.Instance.HideLoadingPopup();
            CylevexDebug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Maps in-game ids to store ids. Example: gold_55 returns coinpackage2 and supersale_1 returns
    /// supersale1; ids that are already equal on both sides map to themselves.
    /// </summary>
    public string GetStoreID(string ingameProductId) {
        switch (ingameProductId) {
            case StoreProductList.INGAME_GOLD10_PACK_PRODUCT_ID:
                return StoreProductList.STORE_GOLD10_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_GOLD55_PACK_PRODUCT_ID:
                return StoreProductList.STORE_GOLD55_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_GOLD110_PACK_PRODUCT_ID:
                return StoreProductList.STORE_GOLD110_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_GOLD220_PACK_PRODUCT_ID:
                return StoreProductList.STORE_GOLD220_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_GOLD260_PACK_PRODUCT_ID:
                return StoreProductList.STORE_GOLD260_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_GOLD320_PACK_PRODUCT_ID:
                return StoreProductList.STORE_GOLD320_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_GOLD510_PACK_PRODUCT_ID:
                return StoreProductList.STORE_GOLD510_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_GOLD1050_PACK_PRODUCT_ID:
                return StoreProductList.STORE_GOLD1050_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_SUPERSALE1_PACK_PRODUCT_ID:
                return StoreProductList.STORE_SUPERSALE1_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_SUPERSALE2_PACK_PRODUCT_ID:
                return StoreProductList.STORE_SUPERSALE2_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_SUPERSALE3_PACK_PRODUCT_ID:
                return StoreProductList.STORE_SUPERSALE3_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_SPECIALOFFER_PACK_PRODUCT_ID:
                return StoreProductList.STORE_SPECIALOFFER_PACK_PRODUCT_ID;
            case StoreProductList.INGAME_SPECIALOFFER_PACK_2_PRODUCT_ID:
                return StoreProductList.STORE_SPECIALOFFER_PACK_2_PRODUCT_ID;
            case StoreProductList.INGAME_VALENTINESOFFER_PACK_PRODUCT_ID:
                return StoreProductList.STORE_VALENTINESOFFER_PACK_PRODUCT_ID;
            // The piggy bank has no in-game constant, so its store id is accepted as the in-game
            // id.
            case StoreProductList.STORE_PIGGY_BANK_PRODUCT_ID:
                return StoreProductList.STORE_PIGGY_BANK_PRODUCT_ID;
            // Unmapped ids return an empty string.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Forwards each ILoginListener callback to the matching delegate; every delegate has to be
    /// assigned before its callback fires, since Invoke on a null delegate throws.
    /// </summary>
    private class UnityChannelLoginHandler : ILoginListener {
        internal Action initializeSucceededAction;
        internal Action<string> initializeFailedAction;
        internal Action<UserInfo> loginSucceededAction;
        internal Action<string> loginFailedAction;

        public void OnInitialized() {
            initializeSucceededAction.Invoke();
        }

        public void OnInitializeFailed(string message) {
            initializeFailedAction.Invoke(message);
        }

        public void OnLogin(UserInfo userInfo) {
            loginSucceededAction.Invoke(userInfo);
        }

        public void OnLoginFailed(string message) {
            loginFailedAction.Invoke(message);
        }
    }
}
