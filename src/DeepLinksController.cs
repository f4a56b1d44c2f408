/*
 * Parses incoming deep-link payloads, either JSON or a plain URL, into static state that the rest
 * of the app can read. DeserializeDeepLink picks where the parameters come from by the first
 * matching top-level key, then hands them to the JSON or URL parser. Reward links are registered
 * with the web service together with their reach count. Other link types go through SetFlags,
 * which raises show flags and stores reward or screen details. dataJSON and dataURL carry the
 * parsed parameters from the parsers into the SetFlags helpers and are cleared once SetFlags
 * finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class DeepLinksController
{
    //The last deep link type that user used is stored in deepLinksType.
    static string deepLinksType = string.Empty;


    /// <summary>
    /// This class only raises these flags and never lowers them.
    /// </summary>
    public static bool RewardPopupShow = false;
    public static string RewardType = string.Empty;
    public static int RewardAmount = 0;
    public static string FBID = string.Empty;

    public static string LinkPart = string.Empty;
    public static bool LinkPartShopShow = false;
    public static bool LinkPartLeaderboardShow = false;
    public static bool LinkPartSuperSaleShow = false;
    public static bool LinkPartSpecialOfferShow = false;
    public static int LinkPartInfoPopupShow = 0;
    public static bool FacebookConnectFlag = false;

    private const string linkPartAppkConstStr = "linkpartappk";

    /// <summary>
    /// Whitelist of reward names accepted from a link; matching is exact and case-sensitive.
    /// </summary>
    static private string[] rewardTypes = new string[10] { "goldamount", "booster1", "booster2", "booster3", "booster4", "booster5", "superball1", "superball2", "refillpack", "infinitylives" };

    public static Dictionary<string, object> dataJSON = null;
    public static Dictionary<string, string> dataURL = null;


    const string deepLinkIDConstStr = "deeplinkid";
    const string deepLinkTypeConstStr = "deeplinktype";
    const string deepLinkReachHowManyConstStr = "deeplinkreachhowmany";
    const string rewardConstStr = "reward";
    const string linkPartAppkStr = "linkpartappk";
    const string linkPartTypeConstStr = "linkparttype";
    const string simpleOpenAppkConstStr = "simpleopenappk";
    const string connectFBConstStr = "fbconnect";
    const string rewardTypeConstStr = "rewardtype";
    const string rewardAmountConstStr = "rewardamount";
    const string shopConstStr = "shop";
    const string leaderboardConstStr = "leaderboard";
    const string supersaleConstStr = "supersale";
    const string specialofferConstStr = "specialoffer";

    /// <summary>
    /// Keys are tried in a fixed order, deeplinkid, url, target_url, userdata, data, l, and only
    /// the first match is used. Text that does not parse to a dictionary is treated as a raw URL
    /// when it starts with http and has a query. Any exception, including a cast failure when the
    /// JSON root or userdata is not an object, is logged and swallowed.
    /// </summary>
    public static void DeserializeDeepLink(string deepLinkString)
    {
        try
        {
            CylevexDebug.Log("DeepLink received: " + deepLinkString);

            Dictionary<string, object> deepLinkJSON = (Dictionary<string, object>)Cylevex.MiniJSON.Json.Deserialize(deepLinkString);

            if (deepLinkJSON != null)
            {
                //Deep Link is in "data" tag, we must take all content from it
                //Type 1 : { "data" : "{\"deeplinkid\":\"testid\",\"deeplinktype\":\"linkpartappk\",\"linkparttype\":\"shop\"}"}
                //Type 2 : { "userdata" : {"deeplinkid":"testdeeplinkid1","deeplinktype":"reward","deeplinkreachhowmany":"20","rewardtype":"booster1","rewardamount":"2"}} 

                if (deepLinkJSON.ContainsKey(deepLinkIDConstStr))
                {
                    var value = deepLinkJSON[deepLinkIDConstStr].ToString();
                    //deeplinkid is in the dictionary directly
                    DeserializeDeepLinkParametersFromJSON(deepLinkJSON);
                }
                else if (deepLinkJSON.ContainsKey("url"))
                {
                    var value = deepLinkJSON["url"].ToString();
                    //Type 3 
                    if (value.Contains("?"))
                    {
                        DeserializeDeepLinkParametersFromURL(value);
                    }
                }
                else if (deepLinkJSON.ContainsKey("target_url"))
                {
                    var value = deepLinkJSON["target_url"].ToString();
                    //Type 4
                    if (value.Contains("?"))
                    {
                        DeserializeDeepLinkParametersFromURL(value);
                    }
                }
                else if (deepLinkJSON.ContainsKey("userdata"))
                {
                    var value = deepLinkJSON["userdata"].ToString();
                    DeserializeDeepLinkParametersFromJSON((Dictionary<string, object>)deepLinkJSON["userdata"]);
                }
                else if (deepLinkJSON.ContainsKey("data"))
                {
                    var value = deepLinkJSON["data"].ToString();
                    // The data value may be a nested object or a string holding JSON, as in Type
                    // 1; the string form is parsed a second time.
                    DeserializeDeepLinkParametersFromJSON((deepLinkJSON["data"] as Dictionary<string, object>) ?? (Dictionary<string, object>)Cylevex.MiniJSON.Json.Deserialize(value));
                }
                else if (deepLinkJSON.ContainsKey("l"))
                {
                    var value = deepLinkJSON["l"].ToString();
                    CylevexDebug.Log("DeepLink7:" + value);
                    //Type 5 short look urls:
                    DeserializeDeepLinkParametersFromURL(value);
                }
            }
            else
            {
                if (deepLinkString.StartsWith("http") && deepLinkString.Contains("?"))
                {
                    //shortLookUrls that dont support any metadata
                    DeserializeDeepLinkParametersFromURL(deepLinkString);
                }
            }
        }
        catch
        {
            CylevexDebug.Log("DeepLinks deserialization failed: [" + deepLinkString + "] because of: ");
        }
    }

    /// <summary>
    /// Needs a non-empty deeplinkid and deeplinktype. The dictionary is kept in dataJSON first so
    /// the SetFlags helpers can read further keys. Reward links also need deeplinkreachhowmany and
    /// go only to InsertDeepLink; every other type goes to SetFlags in JSON mode.
    /// </summary>
    private static void DeserializeDeepLinkParametersFromJSON(Dictionary<string, object> dataJSONloc)
    {
        object deepLinkIDobj, deepLinkTypeObj;
        if (!dataJSONloc.TryGetValue(deepLinkIDConstStr, out deepLinkIDobj) || !dataJSONloc.TryGetValue(deepLinkTypeConstStr, out deepLinkTypeObj))
            return;

        object deepLinkReachHowManyObj;
        string deepLinkID = deepLinkIDobj.ToString();
        deepLinksType = deepLinkTypeObj.ToString();

        if (deepLinkID == null || deepLinkID == string.Empty || deepLinksType == null || deepLinksType == string.Empty)
            return;

        dataJSON = dataJSONloc;

        if (deepLinksType == rewardConstStr) //reward
        {
            if (!dataJSONloc.TryGetValue(deepLinkReachHowManyConstStr, out deepLinkReachHowManyObj))
                return;
            string deepLinkReachHowMany = deepLinkReachHowManyObj.ToString();
            if (deepLinkReachHowMany == null || deepLinkReachHowMany == string.Empty)
                return;
            SingletoneDBWebService.Instance.InsertDeepLink(deepLinkID, deepLinksType, deepLinkReachHowMany);
        }
        else
        {
            SetFlags(deepLinksType, true);
        }
    }

    /// <summary>
    /// Takes everything after the first '?' and splits it on '&amp;', '/' and '\\'. Only pieces
    /// with exactly one '=' become entries, so "a=1=2" is dropped. For
    /// ?deeplinkid=x&amp;deeplinktype=linkpartappk&amp;linkparttype=shop the entries lead through
    /// SetFlags to LinkPartShopShow. A repeated key makes ToDictionary throw, which
    /// DeserializeDeepLink catches.
    /// </summary>
    private static void DeserializeDeepLinkParametersFromURL(string urlString)
    {
        int index = urlString.IndexOf("?");
        if (index == -1 || index + 1 >= urlString.Length)
            return;

        string dataPart = urlString.Substring(index + 1, urlString.Length - index - 1);
        CylevexDebug.Log("DeepLink dataPart: " + dataPart);
        dataURL = dataPart.Split('&', '/', '\\').Select(part => part.Split('=')).Where(part => part.Length == 2).ToDictionary(sp => sp[0], sp => sp[1]);
        string deepLinkID;
        // deepLinksType is filled straight from the map; if deeplinkid is present but the type is
        // not, it becomes null.
        if (!dataURL.TryGetValue(deepLinkIDConstStr, out deepLinkID) || !dataURL.TryGetValue(deepLinkTypeConstStr, out deepLinksType))
            return;

        if (deepLinksType == "reward")
        {
            string deepLinkReachHowMany;
            if (!dataURL.TryGetValue(deepLinkReachHowManyConstStr, out deepLinkReachHowMany))
                return;
            SingletoneDBWebService.Instance.InsertDeepLink(deepLinkID, deepLinksType, deepLinkReachHowMany);
        }
        else
        {
            SetFlags(deepLinksType);
        }
    }

    /// <summary>
    /// The store matching jsonFlag must be filled before the call: dataJSON when it is true,
    /// dataURL otherwise. The reward and linkpartappk helpers read it. Unknown types and
    /// simpleopenappk change no flags, and both stores are cleared afterwards.
    /// </summary>
    public static void SetFlags(string deepLinksType, bool jsonFlag = false)
    {
        switch (deepLinksType)
        {
            case rewardConstStr:
                {
                    SetFlagsForReward(jsonFlag);
                }
                break;
            case linkPartAppkConstStr:
                {
                    SetFlagsForLinkPartAppk(jsonFlag);
                }
                break;
            case simpleOpenAppkConstStr:
                {
                    //no logic from client side
                }
                break;
            case connectFBConstStr:
                {
                    FacebookConnectFlag = true;
                }
                break;
            case specialofferConstStr:
                {
                    LinkPartSpecialOfferShow = true;
                }
                break;
        }
        // After this, a second SetFlags call without a fresh parse finds both stores null.
        dataJSON = null;
        dataURL = null;

    }

    /// <summary>
    /// Neither deserializer reaches this with reward links, since both send them to InsertDeepLink.
    /// Rewardtype "booster3" with rewardamount "2" sets RewardPopupShow, RewardType "booster3" and
    /// RewardAmount 2. A non-numeric amount makes Convert.ToInt32 throw.
    /// </summary>
    private static void SetFlagsForReward(bool jsonFlag)
    {
        string deepLinkRewardType = string.Empty;
        string deepLinkRewardAmount = string.Empty;

        if (jsonFlag)
        {
            object rewardTypeObj, rewardAmountObj;
            Dictionary<string, object> dataJSONloc = dataJSON;
            if (!dataJSONloc.TryGetValue(rewardTypeConstStr, out rewardTypeObj) || !dataJSONloc.TryGetValue(rewardAmountConstStr, out rewardAmountObj))
                return;
            deepLinkRewardType = rewardTypeObj.ToString();
            deepLinkRewardAmount = rewardAmountObj.ToString();
        }
        else
        {
            Dictionary<string, string> dataURLloc = dataURL;
            if (!dataURLloc.TryGetValue(rewardTypeConstStr, out deepLinkRewardType) || !dataURLloc.TryGetValue(rewardAmountConstStr, out deepLinkRewardAmount))
                return;
        }

        if (deepLinkRewardType == null || deepLinkRewardType == string.Empty || deepLinkRewardAmount == null || deepLinkRewardAmount == string.Empty)
            return;

        if (!IsInRewardTypes(deepLinkRewardType))
            return;
        RewardPopupShow = true;
        RewardType = deepLinkRewardType;
        RewardAmount = Convert.ToInt32(deepLinkRewardAmount);
    }

    /// <summary>
    /// Stores the linkparttype value in LinkPart and raises the flag for shop, leaderboard,
    /// supersale or specialoffer. Other values are kept in LinkPart but raise nothing.
    /// </summary>
    private static void SetFlagsForLinkPartAppk(bool jsonFlag)
    {
        if (jsonFlag)
        {
            object linkPartTypeObj;
            Dictionary<string, object> dataJSONloc = dataJSON;
            if (!dataJSONloc.TryGetValue(linkPartTypeConstStr, out linkPartTypeObj))
                return;
            LinkPart = linkPartTypeObj.ToString();
            if (LinkPart == null || LinkPart == string.Empty)
                return;
        }
        else
        {
            Dictionary<string, string> dataURLloc = dataURL;
            // A missing key leaves LinkPart null through the out argument, which the check below
            // catches.
            if (!dataURLloc.TryGetValue(linkPartTypeConstStr, out LinkPart))
                return;
        }

        if (LinkPart == null)
            return;

        if (LinkPart == shopConstStr)
        {
            LinkPartShopShow = true;
        }
        else if (LinkPart == leaderboardConstStr)
        {
            LinkPartLeaderboardShow = true;
        }
        else if (LinkPart == supersaleConstStr)
        {
            LinkPartSuperSaleShow = true;
        }
        else if (LinkPart == specialofferConstStr)
        {
            LinkPartSpecialOfferShow = true;
        }
    }

    /// <summary>
    /// Linear, exact comparison against the ten whitelisted names.
    /// </summary>
    private static bool IsInRewardTypes(string type)
    {
        for (int i = 0; i < rewardTypes.Length; i++)
        {
            if (rewardTypes[i] == type)
                return true;
        }
        return false;
    }

}
