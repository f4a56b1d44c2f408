/*
 * Drives the map sidebar that holds the quests and the current event. Init wires the toggle to the
 * slide animations. It then decides which event panel to show (arena, treasure chests or no event)
 * from the user's event states. Next it chooses the event button icon and starts an endless
 * coroutine that cross-fades between the available event buttons. Last it fills the quests and
 * sets the completion indicator. The isArenaActive and isTreasureActive flags are shared by the
 * Enable and Disable methods, the icon choice and the slideshow, so SetAvailableEvents must run
 * before SetButtonIcon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestsSidebar : MonoBehaviour
{
    private bool isFocused;
    public Toggle sidebarButton;
    public GameObject blackFader;
    public Animator anim;

    
    public GameObject quests;
    public GameObject rootQuestsFields;
    public QuestHandler questHandler;

    public GameObject rootEventsCanvasGroup;
    [SerializeField] private GameObject eventArenaRoot, eventTreasureChestsRoot, eventNoEventRoot;
    public GameObject buttonArenaRoot;
    public GameObject buttonTreasureChestsRoot;
    public GameObject buttonNoEventRoot;
    public GameObject indicator;

    private bool isArenaActive;
    private bool isTreasureActive;
    private bool isNoEventActive;

    private List<GameObject> slideShowList = new List<GameObject>();

    public void Init()
    {
        // The lambda ignores the bool and reads toggle.isOn instead. Changing isOn from
        // CloseSidebar or OpenSidebar fires this listener and plays the animation.
        sidebarButton.onValueChanged.AddListener((bool a) => OpenCloseSidebar(sidebarButton));
        SetAvailableEvents();
        SetButtonIcon();
        SetQuests();
    }

    private void SetQuests()
    {
        // Any exception here is swallowed, so a failure can leave the quests partly filled with no
        // report.
        try {
            questHandler.FillQuest(0);

            if (Quests.Instance.CompletedQuestsCount() > 0) {
                EnableIndicator();
            }

            // When the handler fires its delegate, the indicator hides and Map.showQuestsPopup is
            // cleared.
            questHandler.del  += DisableIndicator;
        } catch {
        }
    }

    public void ShowHideCompletedQuestFX()
    {
        // Only active QuestField children of the handler's root are found, because inactive ones
        // are skipped by default. This only turns effects on, never off.
        QuestField[] questFields = questHandler.rootQuestsFields.transform.GetComponentsInChildren<QuestField>();
        for (int i = 0; i < questFields.Length; i++)
        {
            if (questFields[i].questFinished)
            {
                questFields[i].questFinishedFx.SetActive(true);
            }
        }
    }

    private void SetButtonIcon()
    {
        try
        {
            // All three buttons are hidden first so exactly one is shown. Arena takes priority
            // over treasure chests, and no event shows only when neither is active.
            buttonTreasureChestsRoot.SetActive(false);
            buttonArenaRoot.SetActive(false);
            buttonNoEventRoot.SetActive(false);
            if (isArenaActive)
            {
                buttonArenaRoot.SetActive(true);
                buttonTreasureChestsRoot.SetActive(false);
            }
            else if (isTreasureActive)
            {
                buttonTreasureChestsRoot.SetActive(true);
                buttonArenaRoot.SetActive(false);
            }
            else
            {
                buttonTreasureChestsRoot.SetActive(false);
                buttonArenaRoot.SetActive(false);
                buttonNoEventRoot.SetActive(true);
            }
            CheckActiveButtons();
            StartCoroutine(ButtonAnimationControl());
        }
        catch
        {
        }
    }

    /// <summary>
    /// The list is rebuilt from the flags in the order arena, treasure, no event. No event is
    /// always added, so the list holds one to three entries.
    /// </summary>
    private void CheckActiveButtons()
    {
        slideShowList.Clear();
        if (isArenaActive)
        {
            slideShowList.Add(buttonArenaRoot);
        }
        if (isTreasureActive)
        {
            slideShowList.Add(buttonTreasureChestsRoot);
        }
        slideShowList.Add(buttonNoEventRoot);
    }

    private IEnumerator ButtonAnimationControl()
    {
        while (true)
        {
            // The buttons rotate every 3 seconds, and the coroutine never ends on its own.
            yield return new WaitForSeconds(3);

            CheckActiveButtons();
            // More than one entry means at least one event is active, so there is something to
            // rotate.
            if (slideShowList.Count > 1)
            {
                int tempActive = 0;
                int tempNext = 0;
                // This finds the first visible button. If none is visible, tempActive stays 0.
                foreach (GameObject curbutton in slideShowList)
                {
                    if (curbutton.activeInHierarchy)
                    {
                        tempActive = slideShowList.IndexOf(curbutton);
                        break;
                    }
                }
                // The index wraps around. For example, with [arena, treasure, no event] and index
                // 2 visible, the next one is index 0.
                if (tempActive == slideShowList.Count - 1)
                {
                    tempNext = 0;
                }
                else
                {
                    tempNext = tempActive + 1;
                }
                slideShowList[tempNext].SetActive(true);
                slideShowList[tempNext].GetComponent<CanvasGroup>().alpha = 0;

                // A rate of 2 takes t from 0 to 1 in about 0.5 seconds while the two alphas
                // cross-fade.
                float rate = 2.0f;
                float t = 0.0f;
                while (t <= 1.0)
                {
                    slideShowList[tempNext].GetComponent<CanvasGroup>().alpha = t;
                    slideShowList[tempActive].GetComponent<CanvasGroup>().alpha = 1 - t;
                    t += Time.deltaTime * rate;
                    yield return null;
                }
                // The old button is hidden with alpha 0, so it fades in from zero when its turn
                // comes back.
                slideShowList[tempActive].SetActive(false);
                slideShowList[tempActive].GetComponent<CanvasGroup>().alpha = 0;
                slideShowList[tempNext].GetComponent<CanvasGroup>().alpha = 1;
            }
            else
            {
                // Only the no-event button is left, so it is forced visible at full alpha.
                buttonArenaRoot.SetActive(false);
                buttonTreasureChestsRoot.SetActive(false);
                buttonNoEventRoot.SetActive(true);
                buttonNoEventRoot.GetComponent<CanvasGroup>().alpha = 1;
            }
            CheckActiveButtons();
        }
    }

    private void SetAvailableEvents()
    {
        try
        {
            RootArenaCanvasSet(false);
            RootTreasureShestCanvasSet(false);
            RootNoEventCanvasSet(false);
            // Both ACTIVE and COUNTDOWN count as available, for the arena here and for the
            // treasure chests below.
            if ((myUser.arena.State == Arena.ArenaState.ACTIVE) || (myUser.arena.State == Arena.ArenaState.COUNTDOWN))
            {
                EnableArenaButton();
            }
            if ((myUser.TreasureChests.state == TreasureChests.State.ACTIVE) || (myUser.TreasureChests.state == TreasureChests.State.COUNTDOWN))
            {
                EnableTreasureChestsButton();
            }
            // activeInHierarchy also needs the parents to be active. The no-event panel is shown
            // whenever neither event root is active in the hierarchy.
            if (!eventTreasureChestsRoot.activeInHierarchy && !eventArenaRoot.activeInHierarchy)
            {
                RootNoEventCanvasSet(true);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// This does not touch the button icons. The slideshow sees the new flag when it rebuilds its
    /// list on the next tick.
    /// </summary>
    public void EnableArenaButton()
    {
        CylevexDebug.Log("SIDEBAR enable arena");
        RootArenaCanvasSet(true);
        RootNoEventCanvasSet(false);
        isArenaActive = true;
    }

    public void DisableArenaButton()
    {
        CylevexDebug.Log("SIDEBAR disable arena");
        RootArenaCanvasSet(false);
        isArenaActive = false;
        // Rerunning this shows no event when nothing is left. It can also turn the arena back on
        // if the user's arena state is still ACTIVE or COUNTDOWN.
        SetAvailableEvents();
    }

    public void EnableTreasureChestsButton()
    {
        RootTreasureShestCanvasSet(true);
        RootNoEventCanvasSet(false);
        isTreasureActive = true;
    }

    public void DisableTreasureChestsButton()
    {
        RootTreasureShestCanvasSet(false);
        isTreasureActive = false;
        SetAvailableEvents();
    }

    private void RootArenaCanvasSet(bool isEnabled)
    {
        this.eventArenaRoot.SetActive(isEnabled);
        RefreshCanvasGroup();
    }

    private void RootTreasureShestCanvasSet(bool isEnabled)
    {
        this.eventTreasureChestsRoot.SetActive(isEnabled);
        RefreshCanvasGroup();
    }

    private void RootNoEventCanvasSet(bool isEnabled)
    {
        this.eventNoEventRoot.SetActive(isEnabled);
        RefreshCanvasGroup();
    }

    /// <summary>
    /// Turning the root off and on again reruns OnDisable and OnEnable on its active children.
    /// </summary>
    private void RefreshCanvasGroup()
    {
        rootEventsCanvasGroup.SetActive(false);
        rootEventsCanvasGroup.SetActive(true);
    }

    void foldSidebar()
    {
        anim.Play("SideBar_out");
    }

    void unfoldSidebar()
    {
        // unfoldSidebar enables the animator before playing, but foldSidebar does not.
        anim.enabled = true;
        anim.Play("SideBar_in");
    }
   
    public void OpenCloseSidebar(Toggle toggle)
    {
        if (toggle.isOn)
        {
            anim.Play("SideBar_in");
        }
        else
        {
            anim.Play("SideBar_out");
        }
    }

    public void CloseSidebar()
    {
        // Setting isOn goes through the toggle listener, which plays the matching animation.
        if (sidebarButton.isOn)
        {
            sidebarButton.isOn = false;
        }
    }

    public void OpenSidebar()
    {
        if (!sidebarButton.isOn)
        {
            sidebarButton.isOn = true;
        }
    }

    public void EnableIndicator()
    {
        indicator.SetActive(true);
    }

    public void DisableIndicator()
    {
        indicator.SetActive(false);
        Map.showQuestsPopup = false;
    }

    public void btnGoToArena()
    {
        Map._instance.GoToArena();
    }

    public void btnOpenChestPopup()
    {
        Map._instance.btnShowTreasureChestsPopup();
    }
}
