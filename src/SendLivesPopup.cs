/*
 * Shows a list of friends who use the app, lets the player tick some of them, and sends those IDs
 * either a life or a request for one. OnShow resets the rows, the counters and the labels, then
 * starts a coroutine that adds a row per eligible friend and rescans every second. Row toggles and
 * the select-all toggle keep checkedFriends in step through ToggleStateChange and
 * CheckAllCylevexFrinds, using the clicked flag so that a change made in code does not retick
 * every row. Update enables the send button only while checkedFriends is non-zero, and
 * InviteCheckedCylevexFriends reads the selected IDs back from the row names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class SendLivesPopup : Popup {

    public Text titleText;
    public Text buttonText;

    public GameObject cylevexFriendPrefab;
    public GameObject cylevexFriendsRootList;
    public GameObject cylevexFriendsRoot;
    public Button cylevexFriendsButton;
    public Toggle selectAll;
    /// <summary>
    /// Copies of the OnShow arguments; CreateListOfCylevexFriend reads showCylevexFriends and
    /// InviteCheckedCylevexFriends reads sendLives.
    /// </summary>
    bool showAllFriends, showCylevexFriends, sendLives;

    /// <summary>
    /// IDs that already have a row, in creation order; its Count is the number of rows that
    /// select-all treats as checked.
    /// </summary>
    List<string> filledCylevexFriends;
    List<string> filledAllFriends;

    public GameObject noFriendsToSendLife;
    public GameObject noFriendsAtAll;
    public Button sendLivesButton;

    /// <summary>
    /// Number of ticked rows, kept by ToggleStateChange and CheckAllCylevexFrinds; Update turns the
    /// send button on or off from it each frame.
    /// </summary>
    int checkedFriends = 0;
    /// <summary>
    /// Friend count taken at show time, against which ToggleStateChange decides that every friend
    /// is ticked.
    /// </summary>
    int allFriends = 0;

    /// <summary>
    /// When false, the next select-all change only resets this flag and leaves the row toggles
    /// alone.
    /// </summary>
    bool clicked = false;

    public void OnShow(bool showAllFriends, bool showCylevexFriends, bool sendLives, bool isInviteTabActive)
    {
        // Set to true so the first user change to select-all ticks or unticks the rows.
        clicked = true;
        checkedFriends = 0;
        allFriends = 0;
        noFriendsToSendLife.SetActive(false);
        noFriendsAtAll.SetActive(false);
        sendLivesButton.interactable = true;
        foreach (Transform child in cylevexFriendsRootList.transform)
        {
            Destroy(child.gameObject);
        }
        filledCylevexFriends = new List<string>();
        filledAllFriends = new List<string>();

        if (showCylevexFriends)
        {
            // Removing the listener before adding it keeps repeated OnShow calls from attaching
            // the handler more than once.
            selectAll.onValueChanged.RemoveListener(CheckAllCylevexFrinds);
            selectAll.onValueChanged.AddListener(CheckAllCylevexFrinds);
            // Counts every entry in ListFBUFrindsUsingApp, including IDs that the row builder
            // later skips.
            allFriends = myUser.ListFBUFrindsUsingApp.Count;
            cylevexFriendsButton.gameObject.SetActive(true);
        }


        if (showAllFriends && showCylevexFriends)
        {
            cylevexFriendsButton.interactable = true;
            titleText.text = Language.Get("invite_send_title");
        }
        else if (showAllFriends)
        {
            titleText.text = Language.Get("invite_friends_one_line");
        }
        else if (showCylevexFriends)
        {
            cylevexFriendsRoot.SetActive(true);
            titleText.text = Language.Get("send_request");
        }

        this.sendLives = sendLives;
        this.showAllFriends = showAllFriends;
        this.showCylevexFriends = showCylevexFriends;

        // This runs after the title branches, so an ask request always ends up with the
        // ask_for_help title, whichever branch set it before.
        if (!sendLives)
        {
            titleText.text = Language.Get("ask_for_help");
            buttonText.text = Language.Get("ask_friends");
        }
        else
        {
            buttonText.text = Language.Get("send_lives");
        }

        // The fields above must already be set here because the coroutine started next reads
        // showCylevexFriends.
        StartFillingLists();
        GetComponent<Animator>().Play("Popup_template_in");
    }

    private void Update()
    {
        // The button state comes only from checkedFriends, so the interactable = true set in
        // OnShow lasts until the next frame when nothing is ticked.
        if (checkedFriends == 0)
        {
            sendLivesButton.interactable = false;
        }
        else
        {
            sendLivesButton.interactable = true;
        }
    }

    public void StartFillingLists()
    {
        CheckingFillingLists();
    }

    IEnumerator CoroutineFillingData()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            CheckingFillingLists();
        }
    }

    void CheckingFillingLists()
    {
        // Each call starts a new instance of the row-building coroutine.
        StartCoroutine(CreateListOfCylevexFriend());
    }

    public void HideSendLivesPopup()
    {
        SingletonePopupMain.Instance.HideSendLivesPopup();
    }

    /// <summary>
    /// Once the list exists, this loops for the life of the popup and rescans every second, so
    /// friends loaded later still get rows. filledCylevexFriends keeps an ID from getting a second
    /// row. IDs containing "Fake" and friends banned from receiving lives are skipped.
    /// </summary>
    IEnumerator CreateListOfCylevexFriend()
    {
        if (showCylevexFriends)
        {
            if (myUser.ListFBUFrindsUsingApp != null)
            {
                while (true)
                {
                    for (int i = 0; i < myUser.ListFBUFrindsUsingApp.Count; ++i)
                    {
                        if (i > -1 && i < myUser.ListFBUFrindsUsingApp.Count &&
                            !filledCylevexFriends.Contains(myUser.ListFBUFrindsUsingApp[i].FBID) &&
                            !myUser.ListFBUFrindsUsingApp[i].FBID.Contains("Fake") &&
                            !myUser.IsFriendBannedSendLives(myUser.ListFBUFrindsUsingApp[i].FBID))
                        {
                            CreateCylevexFriendBox(myUser.ListFBUFrindsUsingApp[i].FBName, myUser.ListFBUFrindsUsingApp[i].ProfilePictureSprite, myUser.ListFBUFrindsUsingApp[i].FBID);

                            // A row is added at most every 0.01 seconds, which spreads a long list
                            // over many frames.
                            yield return new WaitForSeconds(0.01f);
                        }
                    }

                    // When no rows exist, the message depends on Facebook data: if the friends
                    // list has loaded and numberOfFbFriends is 0, the no-friends-at-all message is
                    // shown; if friends exist but none qualify, the no-friends-to-send message is
                    // shown; before loading, both stay as they are.
                    if (filledCylevexFriends.Count == 0)
                    {
                        if (SingletoneFacebook.fbInstance.cylevexFriendsLoaded)
                        {
                            if (SingletoneFacebook.fbInstance.numberOfFbFriends == 0)
                            {
                                noFriendsToSendLife.SetActive(false);
                                noFriendsAtAll.SetActive(true);
                            }
                            else
                            {
                                noFriendsToSendLife.SetActive(true);
                                noFriendsAtAll.SetActive(false);
                            }
                        }

                        // Keeping the count at 0 leaves the send button disabled through Update.
                        checkedFriends = 0;
                    }
                    else
                    {
                        CylevexDebug.Log("CreateListOfCylevexFriend");
                        noFriendsToSendLife.SetActive(false);
                        noFriendsAtAll.SetActive(false);
                    }

                    yield return new WaitForSeconds(1);
                }
            }
            else
            {
                // A null list hides both messages and ends the coroutine without rescanning.
                noFriendsToSendLife.SetActive(false);
                noFriendsAtAll.SetActive(false);
            }
        }
    }

   

    /// <summary>
    /// Row prefab layout this relies on: child 0's first child holds the Image, child 1 holds the
    /// name Text, and child 4 holds the Toggle. The row is named after the ID because
    /// InviteCheckedCylevexFriends reads the IDs back from the row names.
    /// </summary>
    void CreateCylevexFriendBox(string friendName, Sprite friendImage, string friendFbID)
    {
        // The ID is recorded before the row exists so that the next scan's Contains check skips
        // it.
        filledCylevexFriends.Add(friendFbID);
        GameObject friendBox = Instantiate(cylevexFriendPrefab);
        friendBox.name = friendFbID;
        friendBox.transform.SetParent(cylevexFriendsRootList.transform);
        // The scale and position are reset after SetParent because reparenting keeps the world
        // transform, which can leave the row scaled or offset inside the list.
        friendBox.transform.localScale = new Vector3(1, 1, 1);
        friendBox.transform.localPosition = new Vector3(0, 0, 0);
        friendBox.transform.GetChild(1).GetComponent<Text>().text = friendName;
        friendBox.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = friendImage;
    }

    /// <summary>
    /// The value argument is not used; the branch reads selectAll.isOn directly.
    /// </summary>
    public void CheckAllCylevexFrinds(bool value)
    {
        CylevexDebug.Log("CheckAllCylevexFrinds");
        if (clicked)
        {
            CylevexDebug.Log("clicked2");
            if (selectAll.isOn)
            {
                foreach (Transform child in cylevexFriendsRootList.transform)
                {
                    child.transform.GetChild(4).transform.GetComponent<Toggle>().isOn = true;
                }
                CylevexDebug.Log("CheckAllCylevexFrinds");
                // The count is set to the number of rows (for example, 4 rows gives 4), whatever
                // it was before the loop.
                checkedFriends = filledCylevexFriends.Count;
                

            }
            else
            {
                foreach (Transform child in cylevexFriendsRootList.transform)
                {
                    child.transform.GetChild(4).transform.GetComponent<Toggle>().isOn = false;
                }

                // Unticking everything clears the count, which disables the send button through
                // Update.
                checkedFriends = 0;
                
            }
        }

        clicked = true;
    }

    public void InviteCheckedCylevexFriends()
    {
        if (Loading.CheckInternetConnectivity())
        {
            List<string> friendsFbIds = new List<string>();

            foreach (Transform child in cylevexFriendsRootList.transform)
            {
                if (child.transform.GetChild(4).GetComponent<Toggle>().isOn)
                {
                    // The row's name is its friend ID, set in CreateCylevexFriendBox.
                    friendsFbIds.Add(child.name);
                }
            }
            string[] friendsFbIdsArray = friendsFbIds.ToArray();

            // Only the first 25 ticked rows, in list order, are sent; with 30 ticked, rows 26 to
            // 30 are dropped.
            if (friendsFbIdsArray.Length > 25)
            {
                try
                {
                    friendsFbIdsArray = new string[25];
                    for (int i = 0; i < 25; ++i)
                    {
                        friendsFbIdsArray[i] = friendsFbIds[i];
                    }
                }
                catch (System.Exception)
                {

                }
            }      

            // With nothing ticked, no request is made and the popup stays as it is.
            if (friendsFbIdsArray.Length != 0)
            {
                if (sendLives)
                {
                    SingletoneFacebook.fbInstance.SendLifeToFriends(friendsFbIdsArray);
                }
                else
                {
                    SingletoneFacebook.fbInstance.SendAskForLifeToFriends(friendsFbIdsArray);
                }
            }
        }
        else {
            // Offline, nothing is sent and an info popup is shown instead.
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
        }
    }

    /// <summary>
    /// Returns a new array that keeps order but omits IDs containing "Fake"; for example,
    /// {"a","Fake1","b"} gives {"a","b"}.
    /// </summary>
    string[] RemoveFakeFriends(string[] array)
    {
        List<string> realFriends = new List<string>();
        for (int i = 0; i < array.Length; i++)
        {
            if (!array[i].Contains("Fake"))
            {
                realFriends.Add(array[i]);
            }
        }

        return realFriends.ToArray();
    }

    public void CheckAllFriends(GameObject toggleButton)
    {
        GameObject friendsBoxRoot = null;
        GameObject InviteButton = null;
        // The toggle's object name picks the list: "ToggleCheckAllInvitable" uses the invitable
        // root and InviteButton, and any other name uses the game-friends root and SendButton.
        if (toggleButton.gameObject.name == "ToggleCheckAllInvitable")
        {
            friendsBoxRoot = GameObject.Find("InvitableFriendsBoxRoot");
            InviteButton = GameObject.Find("InviteButton");
        }
        else
        {
            friendsBoxRoot = GameObject.Find("GameFriendsBoxRoot");
            InviteButton = GameObject.Find("SendButton");
        }
        // Every row toggle (child 4) is set to match the master toggle, and the button is enabled
        // only when the master toggle is on.
        if (toggleButton.GetComponent<Toggle>().isOn)
        {

            foreach (Transform child in friendsBoxRoot.transform)
            {
                child.transform.GetChild(4).transform.GetComponent<Toggle>().isOn = true;
            }
            InviteButton.transform.GetComponent<Button>().interactable = true;
        }
        else
        {
            foreach (Transform child in friendsBoxRoot.transform)
            {
                child.transform.GetChild(4).transform.GetComponent<Toggle>().isOn = false;
            }
            InviteButton.transform.GetComponent<Button>().interactable = false;
        }

    }

    public void CheckThisCheckBox(GameObject toggleButton)
    {

        bool isAll = true;
        bool atLeastOne = false;

        GameObject friendsBoxRoot = null;
        GameObject InviteButton = null;
        GameObject ToggleCheckAll = null;
        // "ToggleInvitable" selects the invitable list and its check-all toggle, and any other
        // name selects the game-friends set.
        if (toggleButton.gameObject.name == "ToggleInvitable")
        {
            friendsBoxRoot = GameObject.Find("InvitableFriendsBoxRoot");
            InviteButton = GameObject.Find("InviteButton");
            ToggleCheckAll = GameObject.Find("ToggleCheckAllInvitable");
        }
        else
        {
            friendsBoxRoot = GameObject.Find("GameFriendsBoxRoot");
            InviteButton = GameObject.Find("SendButton");
            ToggleCheckAll = GameObject.Find("ToggleCheckAllGame");
        }

        // Ticking a row enables the button and turns on check-all only if every row in that list
        // is now ticked.
        if (toggleButton.GetComponent<Toggle>().isOn)
        {
            foreach (Transform child in friendsBoxRoot.transform)
            {
                if (!child.transform.GetChild(4).transform.GetComponent<Toggle>().isOn)
                {
                    isAll = false;
                }
            }
            if (isAll)
            {
                ToggleCheckAll.transform.GetComponent<Toggle>().isOn = true;
            }
            InviteButton.transform.GetComponent<Button>().interactable = true;
        }
        else
        {
            foreach (Transform child in friendsBoxRoot.transform)
            {
                if (child.transform.GetChild(4).transform.GetComponent<Toggle>().isOn)
                {
                    atLeastOne = true;
                }
            }
            if (atLeastOne)
            {
                InviteButton.transform.GetComponent<Button>().interactable = true;
            }
            else
            {
                InviteButton.transform.GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Example with allFriends = 3: ticking the third row makes checkedFriends 3, so select-all is
    /// turned on in code after setting clicked to false, and CheckAllCylevexFrinds leaves the rows
    /// alone.
    /// </summary>
    public void ToggleStateChange(Toggle toggle)
    {
        if (toggle.isOn)
        {
            checkedFriends += 1;
            if (!selectAll.isOn)
            {
                if (checkedFriends == allFriends)
                {
                    clicked = false;
                    selectAll.isOn = true;
                }
            }
                
        }
        else
        {
            // Unticking any row while select-all is on turns select-all off without unticking the
            // others; with 3 ticked, the count drops to 2.
            checkedFriends -= 1;
            if (selectAll.isOn)
            {
                clicked = false;
                selectAll.isOn = false;
            }
        }
    }

    public override void ClosePopup()
    {
        // Only the out animation is started here; the popup is hidden later through OnClosePopup.
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        HideSendLivesPopup();
    }
    
}
