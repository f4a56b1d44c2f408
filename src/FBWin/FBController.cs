using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cylevex.MiniJSON;

namespace FBWin
{
    /// <summary>
    /// FB's worker: runs graph queries over HTTP and waits for the app page (XAMLCall) to answer a
    /// login, request or share dialog, then hands the result to FB.FromController*.
    /// </summary>
    public class FBController : MonoBehaviour
    {
        public static CallbackType callbackType;
        private static FBController instance;

        public static FBController Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject controller = new GameObject("FBController");
                    instance = controller.AddComponent<FBController>();
                    DontDestroyOnLoad(controller);
                }
                return instance;
            }
        }

        #region Dialogs

        /// <summary>
        /// Clears the page's last answer at once, so the answer to the dialog opened next is the one
        /// handed on; the answer is read on a later frame, after FB has stored its callback.
        /// </summary>
        public void StartWaitingCall()
        {
            XAMLCall.instance.result = null;
            StartCoroutine(WaitingCall(callbackType));
        }

        private IEnumerator WaitingCall(CallbackType type)
        {
            do
            {
                yield return null;
            }
            while (XAMLCall.instance.result == null);

            FB.result = XAMLCall.instance.result;
            XAMLCall.instance.result = null;

            IResult result;
            switch (type)
            {
                case CallbackType.Login:
                    result = new ILoginResult();
                    break;
                case CallbackType.AppRequest:
                    result = new IAppRequestResult();
                    break;
                default:
                    result = new IShareResult();
                    break;
            }
            ReadDialogAnswer(FB.result, result);

            switch (type)
            {
                case CallbackType.Login:
                    FB.FromControllerLogin((ILoginResult)result);
                    break;
                case CallbackType.AppRequest:
                    FB.FromControllerAppRequest((IAppRequestResult)result);
                    break;
                case CallbackType.ShareLink:
                    FB.FromControllerShareLink((IShareResult)result);
                    break;
            }
        }

        /// <summary>
        /// The answer is the address the dialog ended on: its query and fragment hold the result
        /// (access_token and expires_in; request and to[0], to[1] …; post_id) or error_code and
        /// error_message. Indexed keys are gathered into one list ("to").
        /// </summary>
        private static void ReadDialogAnswer(string answer, IResult result)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            int start = answer.IndexOfAny(new char[] { '?', '#' });
            string pairs = start < 0 ? string.Empty : answer.Substring(start + 1).Replace('#', '&');

            foreach (string pair in pairs.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] keyValue = pair.Split(new char[] { '=' }, 2);
                string key = Uri.UnescapeDataString(keyValue[0].Replace('+', ' '));
                string value = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1].Replace('+', ' ')) : string.Empty;

                int bracket = key.IndexOf('[');
                if (bracket > 0)
                {
                    key = key.Substring(0, bracket);
                    if (!values.ContainsKey(key))
                    {
                        values[key] = new List<object>();
                    }
                    ((List<object>)values[key]).Add(value);
                }
                else
                {
                    values[key] = value;
                }
            }

            result.RawResult = answer;
            result.ResultDictionary = values;
            // 4201 is the dialogs' "user cancelled" code; a refused login says user_denied.
            result.Cancelled = (values.ContainsKey("error_code") && values["error_code"].Equals("4201")) ||
                               (values.ContainsKey("error_reason") && values["error_reason"].Equals("user_denied"));
            if (values.ContainsKey("error_message"))
            {
                result.Error = (string)values["error_message"];
            }
            else if (values.ContainsKey("error"))
            {
                result.Error = (string)values["error"];
            }
        }

        #endregion Dialogs

        #region Graph

        public void StartAPICall(string url, HttpMethod method)
        {
            StartCoroutine(APICall(url, method));
        }

        /// <summary>
        /// Graph takes a method other than GET as a "method" parameter, so every query is a plain
        /// request to the address FB built. The JSON body becomes ResultDictionary; a network or HTTP
        /// error becomes Error, with the graph's own message when the body has one.
        /// </summary>
        private IEnumerator APICall(string url, HttpMethod method)
        {
            if (method != HttpMethod.GET)
            {
                url = url + "&method=" + method.ToString().ToLower();
            }

            // At least one frame passes before the answer, as FB stores the callback after starting
            // the query.
            WWW www = new WWW(url);
            do
            {
                yield return null;
            }
            while (!www.isDone);

            IGraphResult result = new IGraphResult();
            result.RawResult = www.text;
            result.ResultDictionary = Json.Deserialize(www.text) as Dictionary<string, object>;

            if (!string.IsNullOrEmpty(www.error))
            {
                result.Error = www.error;
                if (result.ResultDictionary != null && result.ResultDictionary.ContainsKey("error"))
                {
                    Dictionary<string, object> error = result.ResultDictionary["error"] as Dictionary<string, object>;
                    if (error != null && error.ContainsKey("message"))
                    {
                        result.Error = Convert.ToString(error["message"]);
                    }
                }
            }

            FB.FromControllerAPI(result);
        }

        #endregion Graph
    }
}
