/*
 * Shows a popup listing up to 50 invitable friends, each row with a checkbox, and sends invites
 * for the ticked rows. OnShow resets the counters and the UI, then CheckingFillingList does one of
 * two things: it fills the rows already under allFriensRootList with a random pick of non-banned
 * friends, or it shows the spinner and starts LoadingFailed, which retries after 5 seconds.
 * ToggleStateChange and btnCheckAllFriends keep checkedFriends and allFriends in step. The clicked
 * flag stops a select-all change caused by a single row from rewriting every row. Update enables
 * the invite button only while checkedFriends is above zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendPopup : Popup
{

    public GameObject allFriendPrefab;
    public GameObject allFriensRootList;
    public GameObject inviteButton;
    public GameObject loadingAnim;
    public Toggle selectAllButton;
    public InputField searchInput;
    IEnumerator fillingCoroutine;
    public GameObject noFriends;
    public GameObject loading;
    public GameObject loadingFailed;
    public Button sendInvitesButton;

    /// <summary>
    /// The friends shown when the search box is empty; btnOnKeySearch restores the rows from this
    /// list.
    /// </summary>
    List<FBUser> initialfriendsList = new List<FBUser>();

    /// <summary>
    /// Number of ticked rows; while it is zero, Update keeps the invite button disabled.
    /// </summary>
    int checkedFriends = 0;
    /// <summary>
    /// Number of rows filled by CheckingFillingList; ticking rows one by one until this count is
    /// reached turns select-all back on.
    /// </summary>
    int allFriends = 0;
    /// <summary>
    /// When false, the next select-all change came from ToggleStateChange, so btnCheckAllFriends
    /// leaves the rows alone and only sets this back to true.
    /// </summary>
    bool clicked = false;
    /// <summary>
    /// Recomputes the invite button state every frame from checkedFriends, so the handlers only
    /// need to keep that count right.
    /// </summary>
    private void Update()
    {
        CylevexDebug.Log("checkedFriends = " + checkedFriends);
        if (checkedFriends == 0)
        {
            inviteButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            inviteButton.GetComponent<Button>().interactable = true;
        }
    }

    public void OnShow()
    {
        // Set to true before isOn changes below, so a listener still attached from an earlier show
        // treats that change as a select-all made by the user.
        clicked = true;
        checkedFriends = 0;
        allFriends = 0;

        inviteButton.GetComponent<Button>().interactable = false;

        noFriends.SetActive(false);
        loadingAnim.SetActive(false);
        loadingFailed.SetActive(false);
        searchInput.text = string.Empty;
        // Every row starts ticked, because EnableFriendField copies this state into each row's
        // toggle.
        selectAllButton.isOn = true;
        // Runtime listeners are cleared first so the handler runs once per change however often
        // the popup is shown.
        selectAllButton.onValueChanged.RemoveAllListeners();
        selectAllButton.onValueChanged.AddListener((value) => btnCheckAllFriends(value));
        allFriensRootList.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
        CheckingFillingList();
    }

    /// <summary>
    /// Waits 5 seconds before switching from the spinner to the failure panel, giving the friends
    /// load time to finish; friends loaded by then fill the list instead.
    /// </summary>
    private IEnumerator LoadingFailed()
    {
        CylevexDebug.Log("LoadingFailed");
        yield return new WaitForSeconds(5f);
        if (SingletoneFacebook.fbInstance.invitableFriendsLoaded)
        {
            CheckingFillingList();
            yield break;
        }
        loading.transform.GetChild(0).GetComponent<LocalizationElement>().localizedKey = "slow_internet";
        loadingFailed.SetActive(true);
        loading.SetActive(false);
        loadingAnim.SetActive(false);
    }

    /// <summary>
    /// Hides all rows, then fills row i with list[i]. The root must hold at least list.Count
    /// children, since GetChild throws past childCount. Rows beyond the list stay hidden.
    /// </summary>
    void EnableFriendsFields(List<FBUser> list)
    {
        HideAllFields();
        for (int i = 0; i < list.Count; i++)
        {
            EnableFriendField(allFriensRootList.transform.GetChild(i).gameObject, list[i]);
        }
    }

    void HideAllFields()
    {
        int childCount = allFriensRootList.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            allFriensRootList.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills a row by child index: the first child of child 0 holds the avatar image, child 1 the
    /// name text and child 3 the toggle, so the prefab layout must match. The row's toggle copies
    /// the current select-all state.
    /// </summary>
    void EnableFriendField(GameObject friendField, FBUser fbUser)
    {
        friendField.name = fbUser.FBName;
        friendField.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = fbUser.ProfilePictureSprite;
        friendField.transform.GetChild(1).GetComponent<Text>().text = fbUser.FBName;
        friendField.transform.GetChild(3).GetComponent<Toggle>().isOn = selectAllButton.isOn;
        friendField.GetComponent<FBFriendBox>().friend = fbUser;
        friendField.GetComponent<FBFriendBox>().enabled = true;
        friendField.SetActive(true);
    }

    void CheckingFillingList()
    {
        // The friends are not loaded yet, so show the spinner and let LoadingFailed retry this
        // method after 5 seconds.
        if(!SingletoneFacebook.fbInstance.invitableFriendsLoaded)
        {
            StartCoroutine(LoadingFailed());
            loadingAnim.SetActive(true);
            loading.SetActive(true);
            inviteButton.GetComponent<Button>().interactable = false;
            return;
        }

        initialfriendsList = GetMax50RndFriends(myUser.ListInitableFBUFrinds);
        EnableFriendsFields(initialfriendsList);
        // Select-all is on, so every filled row starts ticked and both counters equal the list
        // size; for example, 80 eligible friends give 50 and 50.
        checkedFriends = initialfriendsList.Count;
        allFriends = initialfriendsList.Count;
        if(initialfriendsList.Count ==0)
        {
            checkedFriends = 0;
            noFriends.SetActive(true);
            inviteButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            loading.SetActive(false);
            noFriends.SetActive(false);
            loadingAnim.SetActive(false);
            inviteButton.GetComponent<Button>().interactable = true;
        }
    }

    private void HideInviteFriendPopup()
    {
        SingletonePopupMain.Instance.HideInviteFriendPopup();
    }

    /// <summary>
    /// Builds one extra row from allFriendPrefab with the same fill as EnableFriendField, but never
    /// calls SetActive on it. Scale and position are reset after SetParent because SetParent keeps
    /// the world transform by default. The index-based fillers later reuse these children.
    /// </summary>
    public void CreateAllFriendBox(FBUser fbUser)
    {
        var playerBox = Instantiate(allFriendPrefab);
        playerBox.name = fbUser.FBName;
        playerBox.transform.SetParent(allFriensRootList.transform);
        playerBox.transform.localScale = new Vector3(1, 1, 1);
        playerBox.transform.localPosition = new Vector3(0, 0, 0);

        playerBox.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = fbUser.ProfilePictureSprite;
        playerBox.transform.GetChild(1).GetComponent<Text>().text = fbUser.FBName;
        playerBox.transform.GetChild(3).GetComponent<Toggle>().isOn = selectAllButton.isOn;
        playerBox.GetComponent<FBFriendBox>().friend = fbUser;
        playerBox.GetComponent<FBFriendBox>().enabled = true;
    }
    /// <summary>
    /// If select-all is on, turning it off hands the unticking to btnCheckAllFriends; otherwise the
    /// row toggles are cleared directly.
    /// </summary>
    void DeselectAllFields()
    {
        if(selectAllButton.isOn)
        {
            selectAllButton.isOn = false;
            return;
        }

        for (int i = 0, childCount = allFriensRootList.transform.childCount; i < childCount; i++)
        {
            if (!(i > 0 && i < childCount))
            {
                continue;
            }
            allFriensRootList.transform.GetChild(i).transform.GetChild(3).transform.GetComponent<Toggle>().isOn = false;
        }
    }

    /// <summary>
    /// Drops friends banned from invites and returns the rest unchanged when 50 or fewer remain.
    /// Otherwise it draws 50 distinct random indices, redrawing repeats, and returns those friends.
    /// For example, 120 eligible friends give 50 distinct indices in 0..119, since Random.Range
    /// excludes its upper bound for ints.
    /// </summary>
    public static List<FBUser> GetMax50RndFriends(List<FBUser> lista)
    {
        int howMany = 50;

        int randomNumber = 0;
        List<FBUser> usersList = new List<FBUser>();
        for (int i = 0; i < lista.Count; i++)
        {
            if (myUser.IsFriendBannedInvite(lista[i].FBID))
            {
                continue;
            }
            usersList.Add(lista[i]);
        }
        if (usersList.Count <= howMany)
        {
            return usersList;
        }

        List<int> ints = new List<int>();

        for (int i = 0; i < howMany; i++)
        {
            randomNumber = Random.Range(0, usersList.Count);
            while(ints.Contains(randomNumber))
            {
                randomNumber = Random.Range(0, usersList.Count);
            }
            ints.Add(randomNumber);
        }
        // Sorting the indices keeps the picked friends in the list's original order.
        ints.Sort();

        List<FBUser> pickedUsers = new List<FBUser>();
        for (int i = 0; i < ints.Count; i++)
        {
            pickedUsers.Add(usersList[ints[i]]);
        }

        return pickedUsers;
    }

    /// <summary>
    /// Adjusts the count for one row's toggle and mirrors the result on select-all. Clearing
    /// clicked first makes btnCheckAllFriends skip its row loop. Example: with 50 rows all ticked,
    /// unticking one gives 49 and turns select-all off without touching the other rows; ticking it
    /// again reaches 50, which equals allFriends, and select-all turns back on.
    /// </summary>
    public void ToggleStateChange(Toggle toggle)
    {
        if (toggle.isOn)
        {
            checkedFriends += 1;
            if (!selectAllButton.isOn && checkedFriends == allFriends)
            {
                clicked = false;
                selectAllButton.isOn = true;
            }
        }
        else
        {
            checkedFriends -= 1;
            if (selectAllButton.isOn)
            {
                clicked = false;
                selectAllButton.isOn = false;
            }
        }
    }

    /// <summary>
    /// Only a select-all change made while clicked is true rewrites every row and sets the count to
    /// allFriends or zero. Either way, clicked ends as true so the next change counts as the
    /// user's.
    /// </summary>
    public void btnCheckAllFriends(bool value)
    {
        if (clicked)
        {
            if (selectAllButton.isOn)
            {
                for (int i = 0, childCount = allFriensRootList.transform.childCount; i < childCount; i++)
                {
                    if (!(i > -1 && i < childCount))
                    {
                        continue;
                    }
                   
                    allFriensRootList.transform.GetChild(i).transform.GetChild(3).transform.GetComponent<Toggle>().isOn = true;
                }
                // Assigned after the loop, so the count ends equal to allFriends whatever per-row
                // updates happened while looping.
                checkedFriends = allFriends;
            }
            else
            {
                for (int i = 0, childCount = allFriensRootList.transform.childCount; i < childCount; i++)
                {
                    if (!(i > -1 && i < childCount))
                    {
                        continue;
                    }
                    allFriensRootList.transform.GetChild(i).transform.GetChild(3).transform.GetComponent<Toggle>().isOn = false;
                }
                checkedFriends = 0;
            }
        }
        clicked = true;

    }

    public void btnHidePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
    }

    /// <summary>
    /// Collects the FBID of each row that is both ticked and active, so rows hidden by search or
    /// left unfilled are not invited. No invite request is made when no row qualifies.
    /// </summary>
    public void btnInviteFriends()
    {
        List<string> list = new List<string>();
        for (int i = 0, childCount = allFriensRootList.transform.childCount; i < childCount; i++)
        {
            if (!(i > -1 && i < childCount))
            {
                continue;
            }

            if (!allFriensRootList.transform.GetChild(i).transform.GetChild(3).GetComponent<Toggle>().isOn)   
                continue;

            if (!allFriensRootList.transform.GetChild(i).gameObject.activeInHierarchy) // ovo je za search
                continue;

            list.Add(allFriensRootList.transform.GetChild(i).GetComponent<FBFriendBox>().friend.FBID);
        }
        if(list.Count != 0)
        {
            SingletonePopupMain.Instance.ShowLoadingPopup(false);
            SingletoneFacebook.fbInstance.InviteFrinedsMobile(list);
        }
        else
        {
            CylevexDebug.Log("On selected friends");
        }

    }
    public void btnSelectAll()
    {
        selectAllButton.isOn = true;
    }

    /// <summary>
    /// Searches all non-banned invitable friends, not only the 50 shown, by case-insensitive
    /// substring on the name. Up to 50 matches fill the rows from index 0 in list order and the
    /// other rows stay hidden. For example, 70 matches show only the first 50. An empty box
    /// restores initialfriendsList.
    /// </summary>
    public void btnOnKeySearch()
    {
        HideAllFields();

        int showingCounter = 0;

        string searchText = searchInput.text;
        searchText = searchText.ToLower();

        if (searchInput.text.Equals(string.Empty))
        {
            for (int i = 0; i < initialfriendsList.Count; i++)
            {
                EnableFriendField(allFriensRootList.transform.GetChild(i).gameObject, initialfriendsList[i]);
            }
            return;
        }

        List<FBUser> usersList = new List<FBUser>();
        for (int i = 0; i < myUser.ListInitableFBUFrinds.Count; i++)
        {
            if (myUser.IsFriendBannedInvite(myUser.ListInitableFBUFrinds[i].FBID))
            {
                continue;
            }
            usersList.Add(myUser.ListInitableFBUFrinds[i]);
        }

        foreach (FBUser user in usersList)
        {
            string toBeCompared = user.FBName.ToLower();

            if (toBeCompared.Contains(searchText) && showingCounter < 50)
            {
                EnableFriendField(allFriensRootList.transform.GetChild(showingCounter).gameObject, user);
                showingCounter++;
            }
            else
            {
                continue;
            }
        }
    }

    /// <summary>
    /// Only starts the out animation; the hide itself goes through the popup manager in
    /// OnClosePopup.
    /// </summary>
    public override void ClosePopup()
    {
        btnHidePopup();
    }

    public override void OnClosePopup()
    {
        HideInviteFriendPopup();
    }
}
