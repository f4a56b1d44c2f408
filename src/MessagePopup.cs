/*
 * Shows the player's received messages as a scrolling list of rows. Each row lets the player
 * accept lives, gifts or gate keys, or send a life or key to a friend who asked for one. OnShow
 * builds the list once and then starts a coroutine that rebuilds it every second: SetMessagesList
 * creates a row for each message type through InitMessageGameObj and one of the SetMessageField
 * methods, and each row's button calls an Accept or Send method that changes the user's data and
 * destroys the row. Three pieces of shared state keep the rows consistent: the row GameObject's
 * name marks a message as already shown, the "msgLife" tag lets AfterCreateField disable life
 * buttons once the user has 5 lives, and listOfLivesFromCylevex groups "daily_life" messages into
 * rows of up to five. Closing plays the out animation, and OnClosePopup then runs any pending
 * closeAction and stops the refresh through HideMessageLivesPopup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : Popup
{
    /// <summary>
    /// Handle of the one-second refresh coroutine. HideMessageLivesPopup needs it to stop the loop,
    /// and it stays null until the popup has been shown once.
    /// </summary>
    private Coroutine sendLivesPopupCoroutine;
    public GameObject ListRoot;
    /// <summary>
    /// Row template cloned for every message. Every SetMessageField method reads a
    /// MessageEntryPrefab component from the clone, so the template must carry one.
    /// </summary>
    public GameObject friendBox;
    /// <summary>
    /// packageSprite is used only by "gift1" rows, while lifeSprite is used by daily prize, grouped
    /// daily_life and pack_life rows.
    /// </summary>
    public Sprite packageSprite;
    public Sprite lifeSprite;

    /// <summary>
    /// The daily_life messages already folded into grouped rows. Its Count makes up the grouped row
    /// names, "daily_life" + Count, and sets how many lives each row offers.
    /// </summary>
    private List<Message> listOfLivesFromCylevex;

    public Animator animator;
    public Text emptyMsg;
    public Scrollbar scrollbarMsgs;

    /// <summary>
    /// Work deferred by AcceptKey until the popup closes. OnClosePopup runs it once and then clears
    /// it.
    /// </summary>
    Action closeAction;

    /// <summary>
    /// Builds ten test messages, one of type "life" and nine of type "pack_life", and adds them to
    /// the user's received list. Each label is the localized refill_pack text plus the current time
    /// shifted by a few seconds. SetMessagesList turns these into rows on its next pass.
    /// </summary>
    private void setDummyMessages()
    {
        Message message1 = new Message("life", Language.Get("refill_pack") + DateTime.Now.AddSeconds(10).ToString(), string.Empty, Language.Get("number_of_lives"));
        myUser.AddMessageToList(message1);
        Message message2 = new Message("pack_life", Language.Get("refill_pack") + DateTime.Now.AddSeconds(20).ToString(), string.Empty, Language.Get("number_of_lives"));
        myUser.AddMessageToList(message2);

        Message message3 = new Message("pack_life", Language.Get("refill_pack") + DateTime.Now.AddSeconds(30).ToString(), string.Empty, Language.Get("number_of_lives"));
        myUser.AddMessageToList(message3);
        Message message4 = new Message("pack_life", Language.Get("refill_pack") + DateTime.Now.AddSeconds(40).ToString(), string.Empty, Language.Get("number_of_lives"));
        myUser.AddMessageToList(message4);
        Message message5 = new Message("pack_life", Language.Get("refill_pack") + DateTime.Now.AddSeconds(50).ToString(), string.Empty, Language.Get("number_of_lives"));
        myUser.AddMessageToList(message5);
        Message message6 = new Message("pack_life", Language.Get("refill_pack") + DateTime.Now.AddSeconds(60).ToString(), string.Empty, Language.Get("number_of_lives"));
        myUser.AddMessageToList(message6);
        Message message7 = new Message("pack_life", Language.Get("refill_pack") + DateTime.Now.AddSeconds(4).ToString(), string.Empty, Language.Get("number_of_lives"));
        myUser.AddMessageToList(message7);
        Message message8 = new Message("pack_life", Language.Get("refill_pack") + DateTime.Now.AddSeconds(4).ToString(), string.Empty, Language.Get("number_of_lives"));
        myUser.AddMessageToList(message8);
        Message message9 = new Message("pack_life", Language.Get("refill_pack") + DateTime.Now.AddSeconds(4).ToString(), string.Empty, Language.Get("number_of_lives"));
        myUser.AddMessageToList(message9);
        Message message0 = new Message("pack_life", Language.Get("refill_pack") + DateTime.Now.AddSeconds(4).ToString(), string.Empty, Language.Get("number_of_lives"));
        myUser.AddMessageToList(message0);
    }

    /// <summary>
    /// Entry point when the popup opens. The grouping list is emptied before the first pass so
    /// grouped row counts start from zero.
    /// </summary>
    public void OnShow()
    {
        listOfLivesFromCylevex = new List<Message>();

        // Builds the rows at once, so they show without waiting for the coroutine's first
        // one-second tick.
        CheckMessagesFromFriends();
        CheckMessageCallCoroutine();

        scrollbarMsgs.value = 1;
        animator.Play("Popup_template_in");
    }

    /// <summary>
    /// Stops the refresh loop before hiding. Without this, the loop would keep rebuilding rows on a
    /// closed popup.
    /// </summary>
    public void HideMessageLivesPopup()
    {
        if (sendLivesPopupCoroutine != null)
            StopCoroutine(sendLivesPopupCoroutine);

        SingletonePopupMain.Instance.HideMessagePopup();
    }

    /// <summary>
    /// One refresh pass: create any missing rows, then enable or disable life buttons to match the
    /// current life count.
    /// </summary>
    public void CheckMessagesFromFriends()
    {
        SetMessagesList();
        AfterCreateField();
    }

    /// <summary>
    /// Loops until StopCoroutine is called. Each pass waits one second first, because OnShow has
    /// already done the first pass itself.
    /// </summary>
    IEnumerator CheckMessage()
    {
        for (;;)
        {
            yield return new WaitForSeconds(1f);

            CheckMessagesFromFriends();
        }
    }

    /// <summary>
    /// Keeps the coroutine handle so HideMessageLivesPopup can stop this loop.
    /// </summary>
    public void CheckMessageCallCoroutine()
    {
        sendLivesPopupCoroutine = StartCoroutine(CheckMessage());
    }

    /// <summary>
    /// Walks the user's received messages and creates a row for each one that has no row yet, then
    /// shows or hides the empty-list text. Each message type picks its own field setup. Most cases
    /// catch and log an exception, so one bad message does not stop the rest of the pass.
    /// </summary>
    public void SetMessagesList()
    {
        if (myUser.ListOfReceivedMessages != null)
        {
            foreach (Message message in myUser.ListOfReceivedMessages)
            {
                // listOfLivesFromCylevex stops a "daily_life" message from being counted twice
                // across the one-second refreshes. The list is reset in OnShow, so reopening the
                // popup rebuilds the rows from scratch.
                if (message.messageType == "daily_life" && !listOfLivesFromCylevex.Contains(message))
                {
                    try
                    {
                        SetLivesFromCylevex(message);
                    }
                    catch
                    {
                        CylevexDebug.Log("Messge popup Exc Cylevex Msg");
                    }
                }

                // The name type + sender, given by InitMessageGameObj, is the key that stops
                // duplicates across one-second passes. GameObject.Find searches active objects in
                // the whole scene, so a row that already exists is not built again.
                if (GameObject.Find(message.messageType + message.messageSender) == null)
                {
                    switch (message.messageType)
                    {
                        case "gift1":
                            try
                            {
                                GameObject messageField = InitMessageGameObj(message);
                                SetMessageFieldGift(messageField, message);
                            }
                            catch
                            {
                                CylevexDebug.Log("Messge popup Exc Other messages - gift1");
                            }
                            break;
                        case "life":
                            // kad posalje neko life (sa fb-a) 
                            GameObject messageFieldLife = InitMessageGameObj(message);
                            SetMessageFieldFB(messageFieldLife, message);
                            break;
                        case "ask":
                            // kada neko traži life (sa fb-a) 
                            try
                            {
                                GameObject askFieldMessage = InitMessageGameObj(message);
                                SetMessageFieldFB(askFieldMessage, message);
                            }
                            catch
                            {
                                CylevexDebug.Log("Messge popup Exc Other messages - ask");
                            }
                            break;
                        case "daily1":
                            // kad dobije jedan life od dnevne nagrade 
                            try
                            {
                                GameObject messageFieldDaily1 = InitMessageGameObj(message);
                                SetMessageFieldDailyPrizeGift(messageFieldDaily1, message);
                            }
                            catch
                            {
                                CylevexDebug.Log("Messge popup Exc Other messages - daily1");
                            }
                            break;
                        case "daily3":
                            // kad dobije tri lifa od dnevne nagrade 
                            try
                            {
                                GameObject messageFieldDaily3 = InitMessageGameObj(message);
                                SetMessageFieldDailyPrizeGift(messageFieldDaily3, message);
                            }
                            catch
                            {
                                CylevexDebug.Log("Messge popup Exc Other messages - daily3");
                            }
                            break;
                        case "pack_life":
                            try
                            {
                                GameObject messageFieldPackage = InitMessageGameObj(message);
                                SetMessageFieldShopPackage(messageFieldPackage, message);
                            }
                            catch
                            {
                                CylevexDebug.Log("Messge popup Exc Other messages - pack_life");
                            }
                            break;
                        case "gateKey":
                            // kada dobije gate key
                            try
                            {
                                GameObject messageFieldGate = InitMessageGameObj(message);
                                SetMessageFieldGate(messageFieldGate, message);
                            }
                            catch
                            {
                                CylevexDebug.Log("Messge popup Exc Other messages - gateKey");
                            }
                            break;
                        case "keyRequest":
                            try
                            {
                                GameObject messageFieldGateKeyReq = InitMessageGameObj(message);
                                SetMessageFieldGate(messageFieldGateKeyReq, message);
                            }
                            catch
                            {
                                CylevexDebug.Log("Messge popup Exc Other messages - keyRequest");
                            }
                            break;
                        // "daily_life" messages end up here with no per-sender row, because
                        // SetLivesFromCylevex has already placed them in grouped rows. Other
                        // unlisted types, such as the "gateKeyAccepted" message added by
                        // AcceptKey, also get no row.
                        default:
                            break;
                    }
                }

            }
        }

        // This check sits outside the null test above, so a null ListOfReceivedMessages is treated
        // as empty.
        if (myUser.ListOfReceivedMessages == null || myUser.ListOfReceivedMessages.Count == 0)
        {
            emptyMsg.gameObject.SetActive(true);
        }
        else
        {
            emptyMsg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Creates a row under ListRoot and names it so SetMessagesList's Find check recognizes it on
    /// later passes.
    /// </summary>
    public GameObject InitMessageGameObj(Message message)
    {
        GameObject messageField = Instantiate(friendBox);
        messageField.name = message.messageType + message.messageSender;
        messageField.transform.SetParent(ListRoot.transform);
        // SetParent keeps the world position by default, so local scale and position are reset to
        // place the row in the list's own space.
        messageField.transform.localScale = new Vector3(1, 1, 1);
        messageField.transform.localPosition = new Vector3(0, 0, 0);

        return messageField;
    }

    /// <summary>
    /// "gift1" row: a fixed sender name and the package sprite. Accepting it goes through
    /// AcceptGiftDivineMonday.
    /// </summary>
    private void SetMessageFieldGift(GameObject messageField, Message msg)
    {
        MessageEntryPrefab messageEntryPrefab = messageField.GetComponent<MessageEntryPrefab>();

        messageEntryPrefab.friendName.text = "Cylevex Cylevex";
        messageEntryPrefab.friendImage.sprite = packageSprite;
        
        UnityEngine.Events.UnityAction action = () =>
        {
            AcceptGiftDivineMonday(messageField, msg);
        };
        messageEntryPrefab.messageText.text = msg.messageDescription;
        messageEntryPrefab.button.onClick.AddListener(action);
        // The msgLife tag puts this button under AfterCreateField, which disables it while the
        // user has 5 lives.
        messageField.transform.tag = "msgLife";
        messageEntryPrefab.buttonText.text = Language.Get("accept");
        // Called so the new button matches the current life count at once, instead of waiting for
        // the next pass.
        AfterCreateField();
    }

    /// <summary>
    /// Sets up "life" rows, which are accepted, and all other rows routed here ("ask"), which are
    /// answered by sending a life. Only "life" rows get the msgLife tag, so an "ask" row stays
    /// clickable even at full lives.
    /// </summary>
    private void SetMessageFieldFB(GameObject messageField, Message msg)
    {
        CylevexDebug.Log("set message field fb");

        UnityEngine.Events.UnityAction action = null;
        string textMsg = string.Empty;
        string buttonLabel = string.Empty;

        if (msg.messageType == "life")
        {
            action = () =>
            {
                Debug.Log("Kliknuo accept");
                AcceptLife(messageField, msg);
            };
            textMsg = Language.Get("friend_sent_life");
            buttonLabel = Language.Get("accept");
            messageField.transform.tag = "msgLife";
        }
        else
        {
            action = () =>
            {
                SendLife(messageField, msg);
            };
            textMsg = Language.Get("friend_asked_for_life");
            buttonLabel = Language.Get("send");
        }

        MessageEntryPrefab messageEntryPrefab = messageField.GetComponent<MessageEntryPrefab>();
        messageEntryPrefab.messageText.text = textMsg;
        messageEntryPrefab.button.onClick.AddListener(action);
        messageEntryPrefab.buttonText.text = buttonLabel;
        // A random avatar and name are the defaults. They are replaced below only when the user is
        // online, logged in, and the sender's ID matches a friend who uses the app.
        messageEntryPrefab.friendImage.sprite = SingletoneFacebook.fbInstance.GetRandomAvatarImage();
        messageEntryPrefab.friendName.text = SingletoneFacebook.fbInstance.GetRandomFriendName(null);

        if (Loading.CheckInternetConnectivity())
        {
            if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
            {
                // The sender string is mapped through FBFriendGetID before comparing with FBID,
                // unlike SetMessageFieldGate, which compares the sender directly.
                string friendID = myUser.FBFriendGetID(msg.messageSender);
                foreach (FBUser fbuFriend in myUser.ListFBUFrindsUsingApp)
                    if (fbuFriend.FBID == friendID)
                    {
                        CylevexDebug.Log("nasao prijatelja u listi");
                        messageEntryPrefab.friendImage.sprite = fbuFriend.ProfilePictureSprite;
                        messageEntryPrefab.friendName.text = fbuFriend.FBName.ToString();
                        break;
                    }
            }
        }

        AfterCreateField();
    }

    /// <summary>
    /// Daily prize row. "daily1" and "daily_life" give 1 life when accepted, and "daily3" gives 3.
    /// </summary>
    private void SetMessageFieldDailyPrizeGift(GameObject messageField, Message msg)
    {
        MessageEntryPrefab messageEntryPrefab = messageField.GetComponent<MessageEntryPrefab>();

        messageEntryPrefab.friendName.text = "Cylevex Cylevex";
        messageEntryPrefab.friendImage.sprite = lifeSprite;
        messageEntryPrefab.friendImage.SetNativeSize();

        UnityEngine.Events.UnityAction action = null;
        if (msg.messageType == "daily1")
        {
            action = () =>
            {
                AcceptDailyGift(messageField, msg, 1);
            };
        }
        else if (msg.messageType == "daily3")
        {
            action = () =>
            {
                AcceptDailyGift(messageField, msg, 3);
            };
        }
        else if (msg.messageType == "daily_life")
        {
            action = () =>
            {
                AcceptDailyGift(messageField, msg, 1);
            };
        }

        messageEntryPrefab.messageText.text = msg.messageDescription;
        messageEntryPrefab.button.onClick.AddListener(action);
        messageEntryPrefab.buttonText.text = Language.Get("accept");
        messageField.transform.tag = "msgLife";
        AfterCreateField();
    }

    /// <summary>
    /// Packs daily_life messages into rows of up to five lives, using the current list count as the
    /// row name. First message: Find("daily_life0") fails, so the count becomes 1 and row
    /// "daily_life1" offers 1 life. Second message: "daily_life1" is found, 1 % 5 is not 0, so the
    /// count becomes 2 and the row is renamed "daily_life2" and offers 2.
    /// </summary>
    private void SetLivesFromCylevex(Message msg)
    {
        if (GameObject.Find(msg.messageType + listOfLivesFromCylevex.Count.ToString()) == null)
        {
            listOfLivesFromCylevex.Add(msg);
            GameObject messageField = Instantiate(friendBox);
            messageField.name = msg.messageType + listOfLivesFromCylevex.Count.ToString();
            messageField.transform.SetParent(ListRoot.transform);
            messageField.transform.localScale = new Vector3(1, 1, 1);
            messageField.transform.localPosition = new Vector3(0, 0, 0);
            SetMessageFieldLivesFromCylevex(messageField, 1);
        }
        else
        {
            GameObject messageField = GameObject.Find(msg.messageType + listOfLivesFromCylevex.Count.ToString());
            // Count 5 means the found row already holds five. It is renamed "daily_lifeFull" so it
            // drops out of later lookups, and a new row "daily_life6" starts at 1 life.
            if (listOfLivesFromCylevex.Count % 5 == 0)
            {
                messageField.name = msg.messageType + "Full";
                listOfLivesFromCylevex.Add(msg);
                GameObject newMessageField = Instantiate(friendBox);
                newMessageField.name = msg.messageType + listOfLivesFromCylevex.Count.ToString();
                newMessageField.transform.SetParent(ListRoot.transform);
                newMessageField.transform.localScale = new Vector3(1, 1, 1);
                newMessageField.transform.localPosition = new Vector3(0, 0, 0);
                SetMessageFieldLivesFromCylevex(newMessageField, 1);
            }
            else
            {
                listOfLivesFromCylevex.Add(msg);
                // Maps the new count onto 1..5 within the current row. For example, count 7 gives
                // 2, and count 10 gives 0, which is shown as 5.
                int numOfLives = listOfLivesFromCylevex.Count % 5;
                if (numOfLives == 0)
                {
                    numOfLives = 5;
                }
                messageField.name = msg.messageType + listOfLivesFromCylevex.Count.ToString();
                SetMessageFieldLivesFromCylevex(messageField, numOfLives);
            }
        }

        AfterCreateField();
    }

    /// <summary>
    /// Sets or resets a grouped daily_life row to offer numOfLives lives.
    /// </summary>
    private void SetMessageFieldLivesFromCylevex(GameObject messageField, int numOfLives)
    {
        MessageEntryPrefab messageEntryPrefab = messageField.GetComponent<MessageEntryPrefab>();

        messageEntryPrefab.friendName.text = "Cylevex Cylevex";
        messageEntryPrefab.friendImage.sprite = lifeSprite;
        messageEntryPrefab.friendImage.SetNativeSize();

        UnityEngine.Events.UnityAction action = () =>
        {
            AcceptLivesFromCylevex(messageField, numOfLives);
        };

        messageEntryPrefab.messageText.text = Language.Get("msg_wokalives_desc");
        // The same row is set up again each time its count grows, and again after a partial
        // accept. Clearing the listeners first leaves only one handler, and it holds the newest
        // count.
        messageEntryPrefab.button.onClick.RemoveAllListeners();
        messageEntryPrefab.button.onClick.AddListener(action);
        messageEntryPrefab.buttonText.text = Language.Get("accept");
        messageEntryPrefab.numOfLives.text = "x" + numOfLives;
        messageField.transform.tag = "msgLife";
        AfterCreateField();
    }

    /// <summary>
    /// Shop package row. The message's own description replaces the refill_pack text set first, and
    /// accepting gives 5 lives through AcceptPackageLives.
    /// </summary>
    private void SetMessageFieldShopPackage(GameObject messageField, Message msg)
    {
        MessageEntryPrefab messageEntryPrefab = messageField.GetComponent<MessageEntryPrefab>();

        messageEntryPrefab.messageText.text = Language.Get("refill_pack");
        messageEntryPrefab.friendImage.sprite = lifeSprite;
        messageEntryPrefab.friendImage.SetNativeSize();

        UnityEngine.Events.UnityAction action = () =>
        {
            AcceptPackageLives(messageField, msg);
        };

        messageEntryPrefab.messageText.text = msg.messageDescription;
        messageEntryPrefab.button.onClick.AddListener(action);
        messageEntryPrefab.buttonText.text = Language.Get("accept");
        messageField.transform.tag = "msgLife";
        AfterCreateField();
    }

    /// <summary>
    /// Gate popup messages 
    /// </summary>
    private void SetMessageFieldGate(GameObject messageField, Message msg)
    {
        UnityEngine.Events.UnityAction action = null;
        string textMsg = string.Empty;
        string buttonLabel = string.Empty;

        // "gateKey" rows are accepted. Any other type routed here ("keyRequest") gets a send
        // button. Neither type is tagged msgLife, so these buttons ignore the full-lives lock.
        if (msg.messageType == "gateKey")
        {
            action = () =>
            {
                AcceptKey(messageField, msg);
            };
            textMsg = Language.Get("msg_gate_key_desc");
            buttonLabel = Language.Get("accept");
        }
        else
        {
            action = () =>
            {
                SendKeyToFriend(messageField, msg);
            };
            textMsg = Language.Get("msg_gate_req_key_desc");
            buttonLabel = Language.Get("send");
        }

        MessageEntryPrefab messageEntryPrefab = messageField.GetComponent<MessageEntryPrefab>();
        messageEntryPrefab.messageText.text = textMsg;
        messageEntryPrefab.button.onClick.AddListener(action);
        messageEntryPrefab.buttonText.text = buttonLabel;

        if (Loading.CheckInternetConnectivity())
        {
            if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
            {
                foreach (FBUser fbuFriend in myUser.ListFBUFrindsUsingApp)
                    if (fbuFriend.FBID == msg.messageSender)
                    {
                        messageEntryPrefab.friendImage.sprite = fbuFriend.ProfilePictureSprite;
                        messageEntryPrefab.friendName.text = fbuFriend.FBName.ToString();
                        // Returning here skips the random fallback below. It also skips
                        // AfterCreateField, which only changes msgLife rows, and these rows are
                        // not tagged.
                        return;
                    }
            }
        }

        messageEntryPrefab.friendImage.sprite = SingletoneFacebook.fbInstance.GetRandomAvatarImage();
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count-1. With an empty friend list it returns 0, the indexing throws, and
        // SetMessagesList's catch logs it.
        messageEntryPrefab.friendName.text = myUser.ListFBUFrindsUsingApp[UnityEngine.Random.Range(0, myUser.ListFBUFrindsUsingApp.Count)].FBName;

        AfterCreateField();
    }

    /// <summary>
    /// Disables the button of every active object tagged msgLife in the scene when the user has
    /// exactly 5 lives, and enables them otherwise. Each tagged object must have a
    /// MessageEntryPrefab, or the call throws.
    /// </summary>
    private void AfterCreateField()
    {
        bool full = myUser.GetUserLives() == 5;
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("msgLife");
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].GetComponent<MessageEntryPrefab>().button.interactable = !full;
        }
    }

    /// <summary>
    /// Does nothing at 5 lives or more. Otherwise it adds one life, removes and saves the message,
    /// and drops the row. If the user is online and logged in, it also sends a life back to the
    /// sender, but only when the sender uses the app and is not banned from receiving lives.
    /// </summary>
    public void AcceptLife(GameObject messageField, Message msg)
    {
        if (myUser.GetUserLives() < 5)
        {
            // The friend ID is read first because it is needed both for the save key and for
            // sending a life back.
            string friendID = myUser.FBFriendGetID(msg.messageSender);

            myUser.AddUserLives(SingletoneAnalytics.EnumEventLifeGet.FBFriend, 1);
            myUser.RemoveMessageFromList(msg);
            SaveLoadData.Instance.SaveUserDataInstance("UsedLifeFromFBFriend" + friendID, false);
			
			Destroy(messageField);

            if (Loading.CheckInternetConnectivity())
            {
                if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
                {
                    foreach (FBUser fbuFriend in myUser.ListFBUFrindsUsingApp)
                        if (fbuFriend.FBID == friendID && !myUser.IsFriendBannedSendLives(friendID))
                        {
                            SingletoneFacebook.fbInstance.SendLifeToFriends(new string[] { friendID });
                            break;
                        }
                }
            }

            AfterCreateField();
        }
    }

    /// <summary>
    /// Needs both connectivity and a Facebook login, and shows the no-internet popup otherwise.
    /// SendLifeToOneFriend is only called when the sender is found among friends who use the app,
    /// and that call handles the row. If no friend matches, nothing happens.
    /// </summary>
    public void SendLife(GameObject messageField, Message msg)
    {
        CylevexDebug.Log("ALEX! SendLife");

        if (Loading.CheckInternetConnectivity() && SingletoneFacebook.fbInstance.IsFbLoggedIn())
        {
            string friendID = myUser.FBFriendGetID(msg.messageSender);
            foreach (FBUser fbuFriend in myUser.ListFBUFrindsUsingApp)
                if (fbuFriend.FBID == friendID)
                {
                    CylevexDebug.Log("ALEX! FRIEND FOUND SendLife method");
                    SingletoneFacebook.fbInstance.SendLifeToOneFriend(messageField, msg);
                    break;
                }
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
        }
    }

    /// <summary>
    /// "gift1" accept: adds 3 lives when the user has fewer than 5, and otherwise leaves the row in
    /// place.
    /// </summary>
    private void AcceptGiftDivineMonday(GameObject messageField, Message message)
    {
        if (myUser.GetUserLives() < 5)
        {
            myUser.AddUserLives(SingletoneAnalytics.EnumEventLifeGet.DevineMonday, 3);
            myUser.RemoveMessageFromList(message);
            SaveLoadData.Instance.SaveUserDataInstance("UsedGiftDivineMonday", false);
			
			Destroy(messageField);
			
            AfterCreateField();
        }
    }

    /// <summary>
    /// numOfLives comes from the row type: 1 for daily1 and daily_life, and 3 for daily3.
    /// </summary>
    private void AcceptDailyGift(GameObject messageField, Message message, int numOfLives)
    {
        if (myUser.GetUserLives() < 5)
        {
            myUser.AddUserLives(SingletoneAnalytics.EnumEventLifeGet.DailyPrize, numOfLives);
            myUser.RemoveMessageFromList(message);
            SaveLoadData.Instance.SaveUserDataInstance("UsedLifeFromDailyPrize", false);
			
			Destroy(messageField);
			
            AfterCreateField();
        }
    }

    /// <summary>
    /// Adds 5 lives when the user has fewer than 5.
    /// </summary>
    private void AcceptPackageLives(GameObject messageField, Message message)
    {
        if (myUser.GetUserLives() < 5)
        {
            myUser.AddUserLives(SingletoneAnalytics.EnumEventLifeGet.ShopPackage, 5);
            myUser.RemoveMessageFromList(message);
            SaveLoadData.Instance.SaveUserDataInstance("UsedLifeFromPackage", false);
			
			Destroy(messageField);
			
            AfterCreateField();
        }
    }

    /// <summary>
    /// Spends up to livesCount daily_life messages, but stops once the user reaches 5 lives. It
    /// takes the first daily_life messages found in the user's list. Example: 3 lives and a row of
    /// 4 use 2 messages, the user reaches 5, and the row is reset to offer 2. Example: 0 lives and
    /// a row of 2 use 2 messages, and the row is destroyed.
    /// </summary>
    private void AcceptLivesFromCylevex(GameObject messageField, int livesCount)
    {
        // Already full: the buttons are refreshed so this one shows as disabled, and no messages
        // are spent.
        if (myUser.GetUserLives() == 5)
        {
            AfterCreateField();
            return;
        }

        int userLives = myUser.GetUserLives();
        bool notFull = false;
        int numOfLives = 0;
        List<Message> listMessagesToRemove = new List<Message>();

        foreach (Message message in myUser.ListOfReceivedMessages)
        {
            if (message.messageType == "daily_life")
            {
                listMessagesToRemove.Add(message);
                numOfLives++;
                userLives++;
                if (userLives == 5)
                {
                    // Set to true when the lives reach 5 and the walk stops early.
                    notFull = true;
                    break;
                }

                if (numOfLives == livesCount)
                {
                    break;
                }
            }
        }

        // Removal happens after the foreach because changing a List while enumerating it throws
        // InvalidOperationException.
        for (int i = 0; i < listMessagesToRemove.Count; i++)
        {
            myUser.RemoveMessageFromList(listMessagesToRemove[i]);
        }

        myUser.AddUserLives(SingletoneAnalytics.EnumEventLifeGet.DailyPrize, numOfLives);
        CylevexDebug.Log("add lives from cylevex " + numOfLives);
        SaveLoadData.Instance.SaveUserDataInstance("UsedLifeFromCylevex", false);

        // The row stays only when lives filled up before the row's full count was used, and it
        // keeps the lives that were not taken. When all livesCount were used, or the messages ran
        // out, the row is destroyed.
        if (notFull && numOfLives != livesCount)
        {
            SetMessageFieldLivesFromCylevex(messageField, livesCount - numOfLives);
        }
        else
        {
			Destroy(messageField);
        }

        AfterCreateField();
    }

    /// <summary>
    /// Needs connectivity and a Facebook login. Without a login it starts the login, and without a
    /// connection it shows the no-internet popup.
    /// </summary>
    private void AcceptKey(GameObject messageField, Message message)
    {
        if (Loading.CheckInternetConnectivity())
        {
            if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
            {
                // The key message is swapped for a "gateKeyAccepted" copy that keeps the same
                // sender, day and description. SetMessagesList creates no row for that type.
                Message msg = new Message("gateKeyAccepted", message.messageSender, message.messageDay, message.messageDescription);
                myUser.RemoveMessageFromList(message);
                myUser.AddMessageToList(msg);
			Destroy(messageField);
                SaveLoadData.Instance.SaveUserDataInstance("AcceptKey", true);

                // obavestim server DB o promeni
                SingletoneDBWebService.Instance.KeyIsUsed(message.messageSender);

                // Refreshes the gate images for the level at index LevelsScores.Count, so the
                // newly accepted key shows on the map.
                Map._instance.SetImagesInGate(myUser.LevelsScores.Count);

                // If the accepted keys are enough to open the gate, it is unlocked and saved. The
                // unlock popup and the analytics event are held in closeAction until this popup
                // closes.
                if (myUser.IsGateUnlockedByKeys())
                {
                    myUser.UnlockGate(-1);
                    SaveLoadData.Instance.SaveUserDataInstance("GateUnlockKeys", false);

                    animator.Play("Popup_template_out");
                    closeAction =  () =>
                    {
                        SingletonePopupMain.Instance.ShowUnlockGatePopup();

                        // The gate index is found by the position of the current level count in
                        // GameSettings.gateOnLevels.
                        SingletoneAnalytics.Instance.EventGate(
                          GameSettings.gateOnLevels.IndexOf(myUser.LevelsScores.Count), SingletoneAnalytics.EnumEventGateUnlock.Keys
                          );
                    };
                }
            }
            else
            {
                SingletoneFacebook.fbInstance.CallFBLoginAndroid();
            }
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
        }
    }

    /// <summary>
    /// Same gating as AcceptKey. SendKeyToOneFriend handles the row once the user is online and
    /// logged in.
    /// </summary>
    private void SendKeyToFriend(GameObject messageField, Message message)
    {
        if (Loading.CheckInternetConnectivity())
        {
            if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
            {
                SingletoneFacebook.fbInstance.SendKeyToOneFriend(messageField, message);
            }
            else
            {
                SingletoneFacebook.fbInstance.CallFBLoginAndroid();
            }
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
        }
    }

    /// <summary>
    /// Close popup
    /// </summary>
    public override void ClosePopup()
    {
        // Only plays the out animation. The refresh coroutine keeps running until OnClosePopup
        // calls HideMessageLivesPopup.
        animator.Play("Popup_template_out");

    }

    /// <summary>
    /// Runs any deferred action set by AcceptKey, then clears it so a later close does not run it
    /// again. Finally it stops the refresh loop and hides the popup.
    /// </summary>
    public override void OnClosePopup()
    {
        if (closeAction != null)
            closeAction();
        closeAction = null;

        HideMessageLivesPopup();
    }
}
