/*
 * Sends every game event through one private method, LogEvent, which turns alternating key and
 * value arguments into a single parameter dictionary and hands it to the Firebase, AppsFlyer and
 * Unity Analytics wrappers in that order. Each public method only fixes the event name and its
 * keys. The component is kept as one copy across scenes: Instance finds or creates it on first
 * use, and Awake removes any later copy. Init runs its body once, guarded by a flag, and the
 * 50-gold event keeps a running total of spent gold in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The analytics hub. Every event is sent with its parameters to Firebase, AppsFlyer and Unity
/// Analytics through the three wrappers. Parameters given as null or -1 are left out, since the
/// wrappers drop a whole event that holds a null value.
/// </summary>
public class SingletoneAnalytics : MonoBehaviour
{
    public enum EnumEventBoosterGet { Level, Buy, Shop, DailyPrize, Quest, TreasureChests, WheelOfFortune, GiftWoka, SuperSale, InitialsOffer }
    public enum EnumEventGoldWhereSpent { Init, Buy, Booster, Rewind, ShopPackage, TreasureChests, Quest, WheelOfFortune, GiftWoka, Halloween, RefillLives, Gate }
    public enum EnumEventLifeGet { Time, LevelComplete, DailyPrize, FBFriend, DevineMonday, ShopPackage }
    /// <summary>
    /// EvFbShowPopup uses the member's name itself as the event name, so renaming a member renames
    /// the event.
    /// </summary>
    public enum EnumFBEvents { shwPop_playLevel, shwPop_lvlFailed, shwPop_rewind, shwPop_buyGold, shwPop_buyBooster, Halloween }
    public enum EnumEventLevelAction { Start, Completed, Fail }
    public enum EnumEventAdWatched { Rewind, DailyPrize }
    public enum EnumEventBoosterType { Booster, SuperBall }
    public enum EnumEventGateUnlock { Time, Keys, Sync, Gold }

    // Gold spent in total, kept so the 50-gold event is sent once.
    private const string goldSpentPref = "w_uaGoldSpent";

    /// <summary>
    /// Shared by Instance and Awake; whichever runs first on a scene object claims it.
    /// </summary>
    private static SingletoneAnalytics _instance;
    private bool initialized;

    public static SingletoneAnalytics Instance
    {
        get
        {
            if (_instance == null)
            {
                // Looks for a copy already in a loaded scene before making one, so an access that
                // comes before that copy's Awake still gets the scene object.
                _instance = FindObjectOfType<SingletoneAnalytics>();
                if (_instance == null)
                {
                    // With no copy anywhere, builds a bare GameObject that carries only this
                    // component.
                    GameObject singleton = new GameObject("(singleton) SingletoneAnalytics");
                    _instance = singleton.AddComponent<SingletoneAnalytics>();
                }
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    void Awake()
    {
        // If Instance already found this same object, _instance equals this and nothing is done; a
        // second copy, such as one in a reloaded scene, destroys its whole GameObject, so nothing
        // else should be placed on it.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    public void Init()
    {
        if (initialized)
            return;

        initialized = true;
        CylevexDebug.Log("Analytics initialized");
    }

    private void LogEvent(string eventName, params object[] keysAndValues)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // Reads pairs; a trailing key with no value is dropped, so ("a", 1, "b") yields only a=1.
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
        {
            object value = keysAndValues[i + 1];
            // Only a null or a boxed int of -1 is skipped; a float, decimal or enum is kept
            // whatever its value. An event whose parameters are all skipped is still sent, with an
            // empty dictionary.
            if (value == null || (value is int && (int)value == -1))
                continue;
            // Each key must be a string or the cast throws; a repeated key keeps the last value.
            parameters[(string)keysAndValues[i]] = value;
        }

        // The same dictionary object goes to all three wrappers.
        AnalyticsFirebaseCylevex.LogEvent(eventName, parameters);
        AnalyticsAppsFlyerCylevex.LogEvent(eventName, parameters);
        AnalyticsUnityCylevex.CustomEvent(eventName, parameters);
    }

    #region APP

    public void EvFbStartApp()
    {
        LogEvent("StartApp");
    }

    public void EvFbInstallApp()
    {
        // Application.version is the app's version string from the player settings.
        LogEvent("InstallApp", "version", Application.version);
    }

    public void EventRate(string rate)
    {
        LogEvent("Rate", "action", rate);
    }

    public void EventSocialEngagement(string action)
    {
        LogEvent("SocialEngagement", "action", action);
    }

    public void EventMessages(string messageType, bool received, int count)
    {
        LogEvent("Messages", "type", messageType, "received", received, "count", count);
    }

    public void EvFbShowPopup(EnumFBEvents popup, string popupClose = null, string popupOpened = null, int booster = -1, int rewindCount = -1, int cost = -1)
    {
        // The defaults are null and -1 so that only the given parameters are sent:
        // EvFbShowPopup(shwPop_rewind, rewindCount: 2) sends rewindCount alone.
        LogEvent(popup.ToString(), "close", popupClose, "openedFrom", popupOpened, "booster", booster, "rewindCount", rewindCount, "cost", cost);
    }

    #endregion

    #region PURCHASES

    public void EvFbPurchase(string package, int amount, bool firstPurchase, string openedFrom, int oldGold = -1)
    {
        // oldGold left at its default of -1 is omitted; the other values always go in.
        LogEvent("Purchase", "package", package, "amount", amount, "firstPurchase", firstPurchase, "openedFrom", openedFrom, "oldGold", oldGold);
    }

    public void EvFbValidPurchase(string type, int count, bool firstPurchase, string openedFrom, float revenue, string currency)
    {
        // revenue is a float, so it is sent even when it is -1.
        LogEvent("ValidPurchase", "type", type, "count", count, "firstPurchase", firstPurchase, "openedFrom", openedFrom, "revenue", revenue, "currency", currency);
    }

    public void AFInAppPurchase(decimal revenue, string type, string contentID, string currency, string orderID)
    {
        // Keys carry the af_ prefix; revenue stays a decimal and is never filtered.
        LogEvent("af_purchase", "af_revenue", revenue, "af_content_type", type, "af_content_id", contentID, "af_currency", currency, "af_order_id", orderID);
    }

    public void SpecialPackBoughtAnalytics(string itemID, StoreProductList.SpecialPackType packType)
    {
        LogEvent("SpecialPackBought", "item", itemID, "pack", packType);
    }

    public void LoyalityPackBoughtAnalytics(string itemID, StoreProductList.LoyalityPackType packType)
    {
        LogEvent("LoyalityPackBought", "item", itemID, "pack", packType);
    }

    public void EvPiggyBankActivated()
    {
        LogEvent("PiggyBankActivated");
    }

    public void EvPiggyBankFilled(int level)
    {
        LogEvent("PiggyBankFilled", "level", level);
    }

    public void EvPiggyBankBuy(string package, int amount, bool firstPurchase, string openedFrom, int oldGold)
    {
        LogEvent("PiggyBankBuy", "package", package, "amount", amount, "firstPurchase", firstPurchase, "openedFrom", openedFrom, "oldGold", oldGold);
    }

    #endregion

    #region RESOURCES

    public void EventGold(string packageType, EnumEventGoldWhereSpent where, bool received, int amount)
    {
        LogEvent("Gold", "package", packageType, "where", where, "received", received, "amount", amount);
    }

    public void AFWGoldSpend(string packageType, EnumEventGoldWhereSpent where, int amount)
    {
        LogEvent("GoldSpend", "package", packageType, "where", where, "amount", amount);
    }

    public void FbEventGoldSpent(string packageType, EnumEventGoldWhereSpent where, int amount)
    {
        LogEvent("GoldSpent", "package", packageType, "where", where, "amount", amount);
    }

    public void EventBoosters(EnumEventBoosterType type, int number, EnumEventBoosterGet where, bool received, int amount)
    {
        // number and amount are ints, so a -1 in either drops that key from the event.
        LogEvent("Boosters", "type", type, "number", number, "where", where, "received", received, "amount", amount);
    }

    public void EventLives(EnumEventLifeGet where, int lives)
    {
        // The life count goes under the key amount.
        LogEvent("Lives", "where", where, "amount", lives);
    }

    public void EventGate(int gate, EnumEventGateUnlock unlock)
    {
        LogEvent("Gate", "gate", gate, "unlock", unlock);
    }

    #endregion

    #region LEVELS

    public void EvFbSelectLevel()
    {
        LogEvent("SelectLevel");
    }

    public void AFWLevelStat(EnumEventLevelAction action, int level)
    {
        // The event name is Level plus the action's name: LevelStart, LevelCompleted or LevelFail.
        LogEvent("Level" + action, "level", level);
    }

    public void EvFbLevelPlayed(int level, bool won, int score, int pumpkins)
    {
        LogEvent("LevelPlayed", "level", level, "won", won, "score", score, "pumpkins", pumpkins);
    }

    public void AFWBoosterUse(int booster, int level)
    {
        LogEvent("BoosterUse", "booster", booster, "level", level);
    }

    public void FbEventBoosterUsed(int booster, int level)
    {
        LogEvent("BoosterUsed", "booster", booster, "level", level);
    }

    public void EvFbQuestCompleted(string quest)
    {
        LogEvent("QuestCompleted", "quest", quest);
    }

    #endregion

    #region EVENTS

    public void EvFbArenaEntered()
    {
        LogEvent("ArenaEntered");
    }

    public void EvFbArenaStarted()
    {
        LogEvent("ArenaStarted");
    }

    public void EvFbTreasureChestsStarted()
    {
        LogEvent("TreasureChestsStarted");
    }

    public void EvFbChestOpened(int version, int chest)
    {
        LogEvent("ChestOpened", "version", version, "chest", chest);
    }

    public void FbEventDailyPrize(int day, bool videoWatched)
    {
        LogEvent("DailyPrize", "day", day, "videoWatched", videoWatched);
    }

    public void FbEventWheelOfFortuneOpened(bool automatic)
    {
        LogEvent("WheelOfFortuneOpened", "automatic", automatic);
    }

    public void FbEventWheelOfFortunePrizeClaimed(Dictionary<QuateLio.WokaRewards, int> rewards)
    {
        List<string> prizes = new List<string>();
        foreach (KeyValuePair<QuateLio.WokaRewards, int> reward in rewards)
        {
            // Each pair becomes name:count, so Gold with 50 gives Gold:50; the order follows the
            // dictionary's enumeration.
            prizes.Add(reward.Key + ":" + reward.Value);
        }
        // An empty dictionary gives an empty string, which is not null, so the prize key is still
        // sent.
        LogEvent("WheelOfFortunePrizeClaimed", "prize", string.Join(",", prizes.ToArray()));
    }

    #endregion

    #region ADS

    public void AFWVideoAd(EnumEventAdWatched where)
    {
        LogEvent("VideoAd", "where", where);
    }

    public void FbEventAdAvailable(string placement, bool available)
    {
        LogEvent("AdAvailable", "placement", placement, "available", available);
    }

    public void FbEventAdWatched(string placement, bool completed, string mediation)
    {
        LogEvent("AdWatched", "placement", placement, "completed", completed, "mediation", mediation);
    }

    public void FbEventAdFailedToLoad(string message, string placement)
    {
        LogEvent("AdFailedToLoad", "message", message, "placement", placement);
    }

    public void FbEventViolaAdPlayed(string placement)
    {
        LogEvent("ViolaAdPlayed", "placement", placement);
    }

    public void FbEventViolaInstallClicked(string placement)
    {
        LogEvent("ViolaInstallClicked", "placement", placement);
    }

    #endregion

    #region USER ACQUISITION

    public void LogUAEventLevelPass(int level)
    {
        LogEvent("UA_LevelPass", "level", level);
    }

    public void LogUAEventRewindWithGold()
    {
        LogEvent("UA_RewindWithGold");
    }

    public void LogUAEventVisitShop()
    {
        LogEvent("UA_VisitShop");
    }

    /// <summary>
    /// Sent once, by the spend that brings the player's total spent gold to 50 or more.
    /// </summary>
    public void LogUAEventSpend50Gold(int goldAmount)
    {
        // Total spent before this call, or 0 if none was stored yet.
        int spent = PlayerPrefs.GetInt(goldSpentPref, 0);
        PlayerPrefs.SetInt(goldSpentPref, spent + goldAmount);
        // Fires only on the crossing: a stored 40 plus 15 stores 55 and sends gold 55; a later 10
        // starts from 55 and sends nothing. Reaching exactly 50 counts.
        if (spent < 50 && spent + goldAmount >= 50)
        {
            LogEvent("UA_Spend50Gold", "gold", spent + goldAmount);
        }
    }

    #endregion
}
