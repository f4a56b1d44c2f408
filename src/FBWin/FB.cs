/*
 * Static front end that signs in to Facebook, runs Graph queries and opens request and feed
 * dialogs, using a Unity controller and a XAML bridge. Init must run first: it stores the
 * controller singleton that the login, graph and dialog calls use, and restores the saved token
 * and expiry from PlayerPrefs. Each operation stores the caller's callback in its own static slot,
 * tells the controller which kind of reply to await, and passes a connect request or a built URL
 * to the XAML side. The matching public FromController method receives the result, updates token
 * state where needed and invokes the stored callback. Only one pending callback is held per
 * operation kind, so a new call replaces the previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Windows;

namespace FBWin
{
    public class FB : MonoBehaviour
    {
        public static string redirectUri = "https://www.facebook.com/connect/login_success.html";
        /// <summary>
        /// Holds "0" when no token is known; GetToken returns "0" when nothing is saved, a failed
        /// login stores "0", and Init treats "0" as no saved session.
        /// </summary>
        public static string AccessToken = "0";
        /// <summary>
        /// After Init this holds the saved absolute expiry string. After a successful login it
        /// holds the raw expires_in seconds instead, while the absolute date goes to PlayerPrefs.
        /// </summary>
        public static string AccessTokenDate = "0";
        public static string AppId = "YOUR_FACEBOOK_APP_ID";
        /// <summary>
        /// Set once by Init. A second Init returns early once this is set, and the login, graph and
        /// dialog calls dereference it.
        /// </summary>
        private static FBController fbController;
        public static string result;


        public static bool IsInitialized;


        public static bool IsLoggedIn;


        #region Init

        /// <summary>
        /// A second call returns at once without invoking callback.
        /// </summary>
        public static void Init(System.Action callback, System.Action<bool> onUnityHide = null)
        {
            if (fbController != null)
            {
                Log("App allready Initialize");
                return;
            }

            fbController = FBController.Instance;

            //set logged in
            AccessToken = GetToken();
            AccessTokenDate = GetTokenDate();
            // With the "0" sentinel IsLoggedIn is left unchanged. Example: a saved expiry an hour
            // ahead makes Compare return less than zero, so the user counts as logged in; an
            // expiry in the past returns more than zero and means logged out.
            if (AccessToken != "0")
            {
                if (DateTime.Compare(DateTime.UtcNow, Convert.ToDateTime(AccessTokenDate)) > 0)
                {
                    IsLoggedIn = false;
                }
                else
                {
                    IsLoggedIn = true;
                }
            }

            //intialize
            IsInitialized = true;
            // The callback runs synchronously, after IsInitialized and IsLoggedIn are set.
            callback();
        }

        #endregion Init

        #region Login

        /// <summary>
        /// Single slot for the pending login callback. FromControllerLogin invokes it, so it is
        /// stored before the connect request starts.
        /// </summary>
        static Action<ILoginResult> callbackLogin;

        public static void LogInWithReadPermissions(List<string> userPermisions, Action<ILoginResult> callback)
        {
            // Without a connect handler on the XAML side nothing happens, and callback is never
            // called.
            if (XAMLCall.instance.onEventConnect != null)
            {
                FBController.callbackType = CallbackType.Login;
                fbController.StartWaitingCall();
                callbackLogin = callback;
                XAMLCall.instance.XAMLCallFBConnect();
            }
        }

        /// <summary>
        /// Receives the login reply. Any non-null Error counts as failure: the token is reset to
        /// "0" and saved together with the current AccessTokenDate.
        /// </summary>
        public static void FromControllerLogin(ILoginResult result)
        {
            if (result.Error != null)
            {
                IsLoggedIn = false;
                AccessToken = "0";
                SaveToken(AccessToken, AccessTokenDate);
            }
            else
            {
                AccessToken = result.ResultDictionary["access_token"].ToString();
                AccessTokenDate = result.ResultDictionary["expires_in"].ToString();

                // expires_in is a count of seconds. For example, "3600" received at 12:00 UTC
                // saves an expiry of 13:00 UTC, which Init later compares against the clock.
                DateTime newDateTime = DateTime.UtcNow.AddSeconds(Convert.ToDouble(AccessTokenDate));
                SaveToken(AccessToken, newDateTime.ToString());
                IsLoggedIn = true;
            }

            // Invoked in both branches after the token state is updated, so the callback can read
            // IsLoggedIn.
            callbackLogin(result);
        }

        public static void LogOut()
        {
            // The current token is sent to the XAML logout before UnsetToken overwrites the saved
            // copy.
            XAMLCall.instance.XAMLCallFBLogout(AccessToken);
            UnsetToken();
            IsLoggedIn = false;
        }

        #endregion Login

        #region API (graph queries)

        /// <summary>
        /// Single slot; a second API call made before the first reply arrives replaces the callback
        /// that the first reply will reach.
        /// </summary>
        static Action<IGraphResult> callbackAPI;

        /// <summary>
        /// Executes the graph api v2.0 <see cref="https://developers.facebook.com/docs/graph-api/using-graph-api/v2.0"/> query.
        /// </summary>
        /// <param name="perms">Graph api query.</param>
        /// <param name="httpMet">Http method.</param>
        /// <param name="callback">callback.</param>
        public static void API(string perms, HttpMethod httpMet, Action<IGraphResult> callback)
        {
            // The token is appended with "&", so perms should already hold the path and a "?"
            // query. For example, "me?fields=id" gives
            // graph.facebook.com/me?fields=id&access_token=….
            string apiUrl = "https://graph.facebook.com/" + perms + "&access_token=" + AccessToken + String.Empty;

            fbController.StartAPICall(apiUrl, httpMet);
            callbackAPI = callback;
        }

        public static void FromControllerAPI(IGraphResult result)
        {
            callbackAPI(result);
        }

        #endregion API (graph queries)

        #region Save tokens
        /// <summary>
        /// Both values are stored under fixed keys, and Save writes them to disk so they persist
        /// across restarts. expDate is whatever string the caller passes, and Init parses it with
        /// Convert.ToDateTime.
        /// </summary>
        public static void SaveToken(string token, string expDate)
        {
            PlayerPrefs.SetString("FBsavedToken", token);
            PlayerPrefs.SetString("FBsavedTokenDate", expDate);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Writes the "0" sentinel with the current time as the expiry, the same values GetToken
        /// and GetTokenDate return when nothing has been saved.
        /// </summary>
        static void UnsetToken()
        {
            PlayerPrefs.SetString("FBsavedToken", "0");
            PlayerPrefs.SetString("FBsavedTokenDate", DateTime.UtcNow.ToString());
            PlayerPrefs.Save();
        }

        static string GetToken()
        {
            return PlayerPrefs.GetString("FBsavedToken", "0");
        }

        static string GetTokenDate()
        {
            // Defaults to the current time, so a missing date still yields a parseable value.
            return PlayerPrefs.GetString("FBsavedTokenDate", DateTime.UtcNow.ToString());
        }

        #endregion


        #region Game job

        public static void ActivateApp()
        {
        }

        #endregion Game job

        #region Social


        #region AppRequest
        /// <summary>
        /// Shared by every AppRequest overload and read by FromControllerAppRequest.
        /// </summary>
        private static Action<IAppRequestResult> callbackAppRequest;

        public static void AppRequest(string message, List<string> tempList, int maxRecipients, string title, Action<IAppRequestResult> callback = null)
        {
        }

          /// <summary>
          /// Builds the apprequests dialog URL for an action-type request and passes it to the XAML
          /// side. Only message, data and title are URL-escaped; ids, object id, app id and
          /// redirect URI are inserted as given.
          /// </summary>
          public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data = "", string title = "", Action<IAppRequestResult> callback = null)
        {
            Log("pozivam AppRequest()");

            FBController.callbackType = CallbackType.AppRequest;
            fbController.StartWaitingCall();

            // The message and title are URL-encoded before being added to the query.
            string webpage = "https://www.facebook.com/v2.6/dialog/apprequests?";
            string staticMessage = "message=" + Uri.EscapeDataString(message ?? string.Empty);
            string toUser = string.Empty;
            string toFriends = string.Empty;

            if (to != null)
            {
                foreach (string toUserId in to)
                {
                    // Example: to = ["11","22"] builds "11,22," here, which becomes "&to=11,22"
                    // after trimming.
                    toUser = toUser + toUserId + ",";
                }
                // Trims the trailing comma; an empty "to" sequence leaves an empty string.
                if (toUser.Length > 0)
                    toUser = toUser.Remove(toUser.Length - 1);

                // A non-null to always adds the parameter; an empty sequence gives just "&to=".
                toFriends = "&to=" + toUser;
            }

            string staticActionType = "&action_type=" + actionType.ToString();
            string staticObjectId = "&object_id=" + objectId;
            // data is left out when null or empty, whereas title is always sent, with an empty
            // value when it is null.
            string staticData = !string.IsNullOrEmpty(data) ? "&data=" + Uri.EscapeDataString(data) : string.Empty;
            string staticTitle = "&title=" + Uri.EscapeDataString(title ?? string.Empty);
            string staticAppId = "&app_id=" + AppId;
            string staticRedirrectUri = "&redirect_uri=" + redirectUri;
            string staticSdk = "&sdk=ios";
            string staticUserAgent = "&type=user_agent";
            string staticDisplay = "&display=popup";
            string staticToken = "&access_token=" + AccessToken;

            string url = webpage + staticMessage + toFriends + staticActionType + staticObjectId + staticData + staticTitle + 
                         staticAppId + staticRedirrectUri + staticSdk + staticUserAgent + staticDisplay + staticToken;

            XAMLCall.instance.XAMLCallFBRequest(url);
            callbackAppRequest = callback;
        }

        public static void FromControllerAppRequest(IAppRequestResult result)
        {
            // With no callback passed, the stored value is null and nothing is invoked.
            if (callbackAppRequest != null)
                callbackAppRequest(result);
        }

        /// <summary>
        /// Opens the same dialog as the action-type overload, but takes optional filters, excluded
        /// ids and a recipient cap in place of the action type and object id.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", Action<IAppRequestResult> callback = null)
        {
            Log("pozivam AppRequest()");

            FBController.callbackType = CallbackType.AppRequest;
            fbController.StartWaitingCall();

            string webpage = "https://www.facebook.com/v2.6/dialog/apprequests?";
            string staticMessage = "message=" + Uri.EscapeDataString(message ?? string.Empty);

            string toUser = string.Empty;
            string toFriends = string.Empty;

            string filtersList = string.Empty;
            string friendsFilters = string.Empty;

            if (to != null)
            {
                foreach (string toUserId in to)
                {
                    toUser = toUser + toUserId + ",";
                }
                if (toUser.Length > 0)
                    toUser = toUser.Remove(toUser.Length - 1);

                toFriends = "&to=" + toUser;
            }

            if (filters != null)
            {
                foreach (object filterObj in filters)
                {
                    // Each filter must be a string; any other object makes this cast throw
                    // InvalidCastException.
                    string filter = (string)filterObj;
                    filtersList = filtersList + filter + ",";
                }
                filtersList = filtersList.Remove(filtersList.Length - 1);

                // Filters are wrapped in brackets: ["app_users","app_non_users"] gives
                // "&filters=[app_users,app_non_users]".
                friendsFilters = "&filters=[" + filtersList + "]";
            }

            string staticTitle = "&title=" + Uri.EscapeDataString(title ?? string.Empty);
            string staticAppId = "&app_id=" + AppId;
            string staticRedirrectUri = "&redirect_uri=" + redirectUri;
            string staticSdk = "&sdk=ios";
            string staticUserAgent = "&type=user_agent";
            string staticDisplay = "&display=popup";
            string staticToken = "&access_token=" + AccessToken;

            // excludeIds ["5","6"] gives "&exclude_ids=5,6" and maxRecipients 10 gives
            // "&max_recipients=10"; each is omitted when not supplied.
            string staticExcludeIds = excludeIds != null ? "&exclude_ids=" + string.Join(",", new List<string>(excludeIds).ToArray()) : string.Empty;
            string staticMaxRecipients = maxRecipients.HasValue ? "&max_recipients=" + maxRecipients.Value : string.Empty;
            string staticData = !string.IsNullOrEmpty(data) ? "&data=" + Uri.EscapeDataString(data) : string.Empty;

            // The URL carries the filters, excluded ids, recipient limit and data when given.
            string url = webpage + staticMessage + toFriends + friendsFilters + staticExcludeIds + staticMaxRecipients + staticData + staticTitle + staticAppId + staticRedirrectUri + staticSdk + staticUserAgent + staticDisplay + staticToken;

            XAMLCall.instance.XAMLCallFBRequest(url);
            callbackAppRequest = callback;
        }

        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", Action<IAppRequestResult> callback = null)
        {

        }



        #endregion AppRequest

        #region share
        static Action<IShareResult> callbackShareLink;

        /// <summary>
        /// Opens the feed dialog to share a link. The title is sent as the name parameter. Link and
        /// picture use each Uri's AbsoluteUri without escaping, while title and description are
        /// escaped.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, Action<IShareResult> callback = null)
        {
            Log("pozivam ShareLink()");

            FBController.callbackType = CallbackType.ShareLink;
            fbController.StartWaitingCall();

            string webpage = "https://www.facebook.com/v2.6/dialog/feed?";

            string appIdStatic = "app_id=" + AppId;
            string redirectUriStatic = "&redirect_uri=" + redirectUri;
            string sdkStatic = "&sdk=ios";
            string dialogStatic = "&type=user_agent";
            string displayStatic = "&display=popup";

            string titleStatic = "&name=" + Uri.EscapeDataString(contentTitle ?? string.Empty);
            // contentURL and photoURL are optional and left out of the query when null.
            string linkStatic = contentURL != null ? "&link=" + contentURL.AbsoluteUri : string.Empty;
            string descriptionStatic = "&description=" + Uri.EscapeDataString(contentDescription ?? string.Empty);
            string pictureUriStatic = photoURL != null ? "&picture=" + photoURL.AbsoluteUri : string.Empty;

            string accessTokenStatic = "&access_token=" + AccessToken;

            string url = webpage + appIdStatic + redirectUriStatic + sdkStatic + dialogStatic + displayStatic +
                         titleStatic + linkStatic + descriptionStatic + pictureUriStatic + accessTokenStatic;

            XAMLCall.instance.XAMLCallFBRequest(url);
            callbackShareLink = callback;
        }

        public static void FromControllerShareLink(IShareResult result)
        {
            // Does nothing if ShareLink was called without a callback.
            if (callbackShareLink != null)
                callbackShareLink(result);
        }

        #endregion share

        #endregion Social

        #region Log Event

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {

        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {

        }

        #endregion Log Event

        #region Helper Methods

        private static void Log(string logParm)
        {
        }

        #endregion
    }
}
