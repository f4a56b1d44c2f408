/*
 * Collects a feedback email, topic and message, checks them, and posts them with device details to
 * a feedback server. The topic dropdown starts with a blank entry that is removed the first time
 * the selection changes. SendFeedback runs as a coroutine: it marks every invalid field, stops if
 * any failed, then waits up to ten seconds for the upload. On success it plays the out animation
 * and stores a confirmation in closeAction, which OnClosePopup runs before hiding the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

public class FeedbackPopup : Popup
{
    public InputField email, message;
    public Dropdown topic;
    public GameObject errorEmail, errorMessage, errorTopic;
    public Animator animator;
    public System.Action closeAction = null;


    /// <summary>
    /// Makes sure the blank first topic entry is removed only once.
    /// </summary>
    private bool clicked;

    // Use this for initialization
    void Start()
    {
        clicked = false;
        topic.options.Clear();
        // Index 0 is a blank entry; setting value to 1 preselects the first real topic.
        topic.AddOptions(new List<string>() { string.Empty, Language.Get("how_to_play"), Language.Get("bug_report"), Language.Get("in-app_purchase"), Language.Get("other") });
        topic.value = 1;
        animator.Play("Popup_template_in");
    }

    /// <summary>
    /// On the first change, index 0 is removed and the value shifted down by one so the same topic
    /// stays selected: picking index 3 becomes index 2, still the same text.
    /// </summary>
    public void OnValueChanged()
    {
        if (clicked == false)
        {
            clicked = true;
            topic.options.RemoveAt(0);
            topic.value = topic.value - 1;
        }
    }

    //send the feedback params

    public void btnSendFeedback()
    {
        if (Loading.CheckInternetConnectivity())
        {
            StartCoroutine(SendFeedback());
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
        }
    }

    //regex of email verification
    public static bool IsValidEmail(string email)
    {
        string RegexExpressionForUseInCode = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";

        if (Regex.IsMatch(email, RegexExpressionForUseInCode))
        {
            if (Regex.Replace(email, RegexExpressionForUseInCode, string.Empty).Length == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

    }

    //send feedback params to our server
    IEnumerator SendFeedback()
    {
        ResetWrongData();
        CylevexDebug.Log("email = " + email.text);
        CylevexDebug.Log("message = " + message.text);
        CylevexDebug.Log("topic = " + topic.options[topic.value].text);
        bool breakme = false;

        // All checks run so every bad field is marked at once; a later check overwrites an earlier
        // error text, so an empty email shows the required-field text, not the invalid one.
        if (IsValidEmail(email.text) == false)
        {
            CylevexDebug.Log("email invalid");
            errorEmail.transform.GetChild(0).GetComponent<Text>().text = Language.Get("invalid_email");
            errorEmail.SetActive(true);
            breakme = true;
        }

        if (string.IsNullOrEmpty(email.text))
        {
            CylevexDebug.Log("email = null");
            errorEmail.transform.GetChild(0).GetComponent<Text>().text = Language.Get("req_field");
            errorEmail.SetActive(true);
            breakme = true;
        }

        if (string.IsNullOrEmpty(topic.options[topic.value].text))
        {
            CylevexDebug.Log("email = null");
            errorTopic.transform.GetChild(0).GetComponent<Text>().text = Language.Get("req_field");
            errorTopic.SetActive(true);
            breakme = true;
        }

        // A message shorter than five characters is rejected; an empty one is relabelled as
        // required by the next check.
        if (message.text.Length < 5)
        {
            CylevexDebug.Log("message < 5");
            errorMessage.transform.GetChild(0).GetComponent<Text>().text = Language.Get("invalid_message");
            errorMessage.SetActive(true);
            breakme = true;
        }

        if (string.IsNullOrEmpty(message.text))
        {
            CylevexDebug.Log("message = null");
            errorMessage.transform.GetChild(0).GetComponent<Text>().text = Language.Get("req_field");
            errorMessage.SetActive(true);
            breakme = true;
        }

        if (breakme == true)
        {
            yield break;
        }


        string url = "https://feedback.example/sendfeedbackV2.php";
        // Device, Facebook, version and platform details are appended to the message body so the
        // server receives them with every report.
        string additionalInfo = "\n DeviceID: "+ myUser.DeviceID + "\n FbID: "+ myUser.FBID + "\n AppVersion: "+myUser.applicationVersion + "\n Platform: " + SaveLoadData.Instance.GetPlayingPlatform();
        SingletonePopupMain.Instance.ShowLoadingPopup(false);
        WWWForm form = new WWWForm();
        form.AddField("email", " " + email.text);
        form.AddField("subject", " " + topic.options[topic.value].text);
        form.AddField("msg", " " + message.text + " " + additionalInfo);
        WWW download = new WWW(url, form);

        float timeOut = 10.0f;
        float timer = 0.0f;
        bool failed = false;

        // Timer counts frame time between polls; after more than ten seconds the wait is abandoned
        // and treated as a failure.
        while (!download.isDone)
        {
            if (timer > timeOut)
            {
                failed = true;
                break;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        SingletonePopupMain.Instance.HideLoadingPopup();

        if (failed || !string.IsNullOrEmpty(download.error))
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("feedback_error"), Language.Get("error_sending_feedback"), 36);
        }
        else
        {
            animator.Play("Popup_template_out");
            // The confirmation is deferred to OnClosePopup so it appears after the out animation
            // rather than over this popup.
            closeAction = () => SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("msg_sent"), Language.Get("feedback_sent"), 36);
        }
    }

    //hide the error indicators
    private void ResetWrongData()
    {
        errorEmail.SetActive(false);
        errorMessage.SetActive(false);
        errorTopic.SetActive(false);
    }

    public override void ClosePopup()
    {
        animator.Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        closeAction?.Invoke();
        SingletonePopupMain.Instance.HideFeedbackPopup();
    }
}
