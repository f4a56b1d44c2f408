/*
 * Drives the pumpkin button of the Halloween arena; in any other mode the object turns itself off
 * in Start. Once a second it refreshes the pumpkin state from myUser, and when that state changes
 * it offers unopened chests and slides the fog forward. The button's label shows the pumpkin
 * counter against the current target, and the button works only while the pumpkin timer is active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class PumpkinButton : MonoBehaviour
{
    public Text pumpkinText;
    public Button pumpkinButton;

    /// <summary>
    /// The last pumpkin state seen; its integer value also indexes the GameSettings tables and
    /// bounds the chest loop.
    /// </summary>
    private PumpkinState _oldState;

    // Use this for initialization
    void Start()
    {
        if (myUser.arena.arenaMode != Arena.ArenaMode.HALLOWEEN)
        {
            gameObject.SetActive(false);
            return;
        }

        _oldState = myUser.PumpkinState;

        ArenaFogSlider fogSlider = (ArenaFogSlider)SceneArena._instance.currentMapSegment.GetComponent(typeof(ArenaFogSlider));
        fogSlider.SetPostion();
        fogSlider.MoveFog();


        StartCoroutine(UpdateStateCourutine());
        UpdateButtonVisual();

        // The pumpkin timer starts when it is not already running, the state is not Complete, and
        // the number of arena scores equals the gate position for the current state; the popup
        // then opens and the start is saved.
        if (!myUser.IsPumpkinTimerActive && (_oldState != PumpkinState.Complete) && (myUser.arena.arenaScores.Count == GameSettings.marbleweenGatePositions[(int)_oldState]))
        {
            myUser.PumpkinTimerStart = System.DateTime.Now;
            SingletonePopupMain.Instance.ShowHalloweenStatusPopup();
            SaveLoadData.Instance.SaveUserDataInstance("PumpkinTimerStarted", true);
        }

        // when coming into the arena scene, if the animation is not played yet, should check for unlockables only after it is played
        if(!SceneArena.playMovingPlayerAnimation)
            CheckUnlockChests();
    }

    void UpdateButtonVisual()
    {
        pumpkinButton.interactable = myUser.IsPumpkinTimerActive;
        // For example, a counter of 2 with a target of 5 reads "2/5"; once Complete, only the
        // counter shows.
        pumpkinText.text = "" + myUser.PumpkinCounter;
        if (_oldState != PumpkinState.Complete)
            pumpkinText.text += "/" + GameSettings.marbleweenChestValues[(int)_oldState];
    }

    private IEnumerator UpdateStateCourutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            myUser.UpdatePumpkinState();
            PumpkinState newstate = myUser.PumpkinState;
            if (newstate != _oldState)
            {
                _oldState = newstate;
                CheckUnlockChests();
            }

            UpdateButtonVisual();
        }
    }

    private bool UnlockChest(int chest)
    {
        // Chest index 3 is never offered.
        if (chest == 3)
            return false;

        Chest c = myUser.arena.arenaChests.chests[chest];
        if (!c.opened)
        {
            SingletonePopupMain.Instance.ShowArenaChestRewardPopup(c.rewards, c.rewardAmounts, chest);
            return true;
        }

        return false;
    }

    public bool CheckUnlockChests()
    {
        SceneArena._instance.ReloadMap();

        bool unlockEvent = false;
        // Checks every chest index below the state's integer value; for example, a state worth 2
        // checks chests 0 and 1. The non-short-circuit |= makes sure each of them is checked.
        for (int i = 0; i < (int)_oldState; i++)
        {
            unlockEvent |= UnlockChest(i);
        }

        if (unlockEvent)  
        {
            // An unlock clears the ad-watched flag and slides the fog toward the next chest.
            myUser.PumpkinAdWatched = false;

            ArenaFogSlider fogSlider = (ArenaFogSlider)SceneArena._instance.currentMapSegment.GetComponent(typeof(ArenaFogSlider));

            fogSlider.MoveFog();
        }
        return unlockEvent;
    }

    public void OnPumpkinButtonClicked()
    {
        if (myUser.arena.arenaMode != Arena.ArenaMode.HALLOWEEN)
            return;
        if (!myUser.IsPumpkinTimerActive)
        {
            return;
        }
        SingletonePopupMain.Instance.ShowHalloweenStatusPopup();

    }
}
