/*
 * Shows progress in the timed treasure-chest event on the map: which chests are open, each chest's
 * level, a status message and a live countdown to myUser.TreasureChests.endDate. OnShow plays the
 * intro animation, starts the once-per-second countdown only while time remains and chests are
 * left, and picks the message. When the countdown goes negative, Failed stops the timer, closes
 * the popup and asks Treasures to check the event end. Closing plays the out animation, and
 * OnClosePopup then hides the popup, rechecks map popups and flies the collected gold.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class TreasureChestsPopup : Popup
{
    public Text message;
    public Text timeLeft;
    public Text[] levels;
    public GameObject[] chestsClosed;
    public GameObject[] chestsOpenned;
    /// <summary>
    /// Kept so Failed can stop the exact coroutine instance that OnShow started.
    /// </summary>
    private IEnumerator timerCoroutine;
    private int progressCount;
    private int amountOfGold;
    private bool chestAnimation;
    public Animator animator;
    private Action closeAction;

    private IEnumerator CheckingTime()
    {
        while (true)
        {
            DateTime dateNow = System.DateTime.Now;
            DateTime dateExpire = myUser.TreasureChests.endDate;
            TimeSpan duration = dateExpire.Subtract(dateNow);
            double tempDuration = duration.TotalSeconds;
            // Picks a format by remaining seconds: e.g. 90061 s shows days, hours and minutes, and
            // 5000 s shows hours, minutes and seconds; boundary values such as 3600 fall into the
            // earlier branch, and any negative value ends the event through Failed.
            if (tempDuration > 86400)
            {
                timeLeft.text = duration.Days + Language.Get("date_format_day") + " : " + duration.Hours + Language.Get("date_format_hour") + " : " + duration.Minutes + Language.Get("date_format_minute");
            }
            else if (tempDuration >= 3600 && tempDuration <= 86400)
            {
                timeLeft.text = duration.Hours + Language.Get("date_format_hour") + " : " + duration.Minutes + Language.Get("date_format_minute") + " : " + duration.Seconds + Language.Get("date_format_secunde");
            }
            else if (tempDuration >= 60 && tempDuration <= 3600)
            {
                timeLeft.text = duration.Minutes + Language.Get("date_format_minute") + " : " + duration.Seconds + Language.Get("date_format_secunde");
            }
            else if (tempDuration >= 0 && tempDuration <= 60)
            {
                timeLeft.text = duration.Seconds + Language.Get("date_format_secunde");
            }
            else
            {
                Failed();
                yield break;
            }
            yield return new WaitForSeconds(1);
        }
    }

    public void OnShow(int progress, bool failed, int goldCoins, bool animation)
    {
        animator.Play("Popup_template_in");
        
        amountOfGold = goldCoins;
        chestAnimation = animation;
        progressCount = progress;
        DateTime dateNow = System.DateTime.Now;
        DateTime dateExpire = myUser.TreasureChests.endDate;
        TimeSpan duration = dateExpire.Subtract(dateNow);
        double tempDuration = duration.TotalSeconds;

        // The countdown runs only while time remains and not every chest is collected; otherwise
        // "time_up" is shown, and a completed event later overwrites it with "well_done".
        if (tempDuration > 0 && progressCount < Treasures.numberOfChests)
        {
            timerCoroutine = CheckingTime();
            StartCoroutine(timerCoroutine);
        }
        else
        {
            timeLeft.text = Language.Get("time_up");
        }
        TreasureChestsProgress(failed);
    }

    private void Failed()
    {
        // Reached only from inside CheckingTime, so timerCoroutine is always set here.
        StopCoroutine(timerCoroutine);
        ClosePopup();
        Treasures.CheckTreasuresEnd();
    }

    /// <summary>
    /// Message priority is failed, then all chests collected, then a freshly opened chest, then in
    /// progress; both failure and completion set the event INACTIVE.
    /// </summary>
    private void TreasureChestsProgress(bool failed)
    {
        SetChests(progressCount);
        if (failed)
        {
            message.text = Language.Get("treasures_failed");
            myUser.TreasureChests.state = TreasureChests.State.INACTIVE;
        }
        else if (progressCount == Treasures.numberOfChests)
        {
            message.text = Language.Get("treasures_completed");
            timeLeft.text = Language.Get("well_done");
            myUser.TreasureChests.state = TreasureChests.State.INACTIVE;
            Map._instance.EndTreasureChests();
        }
        else if (chestAnimation)
        {
            message.text = Language.Get("treasures_collected");
        }
        else
        {
            message.text = Language.Get("treasures_inprogress");
        }
    }

    private void SetChests(int progress)
    {
        // The first progress chests are shown open, e.g. progress 3 opens indices 0 to 2.
        for (int i = 0; i < progress; i++)
        {
            chestsClosed[i].SetActive(false);
            chestsOpenned[i].SetActive(true);
        }

        if (chestAnimation && progress > 0)
        {
            // Only the most recently opened chest animates, e.g. progress 3 enables the animator
            // at index 2.
            chestsOpenned[progress - 1].transform.GetChild(0).GetComponent<Animator>().enabled = true;
        }

        SetLevels();
    }

    private void SetLevels()
    {
        for (int i = 0; i < Treasures.numberOfChests; i++)
        {
            // chestsClosed, chestsOpenned and levels need at least Treasures.numberOfChests
            // entries each, matching myUser.TreasureChests.chests.
            levels[i].text = Language.Get("level_name") + " " + myUser.TreasureChests.chests[i].level;
        }
    }

    public void HideTreasureChestsPopup()
    {
        SingletonePopupMain.Instance.HideTreasureChestsPopup();
        Map._instance.CheckFirstEnteringPopups();
        // Flies the gold count passed in by the reward popup.
        Map._instance.CreateFlyingCoins(amountOfGold);
    }

    public override void ClosePopup()
    {
        animator.Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        HideTreasureChestsPopup();
    }
}
