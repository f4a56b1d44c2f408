/*
 * Shows one quest card and, for a quest on hold, counts down to its expiry. StartTimer starts the
 * CheckTime coroutine, which reads the expiry date from myUser.questsOnHold at questIndex, so
 * questIndex must be set first. Each second the remaining span goes to TimeLeft, which formats it
 * by size with localized unit labels. Once the span is negative, TimeLeft asks the owning
 * QuestHandler to refresh and calls StopTimer. QuestHandler sets and shows the public UI fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuestField : MonoBehaviour {
    public Image questPicture;
    public Image rewardPicture;

    public Button doQuest;
    public Button completeQuest;
    public Button skipQuest;

    public Text questDescription;
    public Text completedCount;
    public Text rewardCount;
    public Text timeLeft;

    public QuestsPopupProgressAnim progressBar;

    public GameObject activeRoot;
    public GameObject timerRoot;
    public int questIndex;
    public QuestHandler handler;

    public bool questFinished;
    public GameObject questFinishedFx;

    /// <summary>
    /// Keeps the running enumerator so StopTimer can stop that exact instance; it stays null until
    /// StartTimer first runs.
    /// </summary>
    IEnumerator timerCoroutine;
    public void StartTimer()
    {
        CylevexDebug.Log("Start tajmer");
        timerCoroutine = CheckTime();
        StartCoroutine(timerCoroutine);
    }

    public void StopTimer()
    {
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
        }
    }

    IEnumerator CheckTime()
    {
        DateTime dateNow = DateTime.Now;

        // The clock is read once here; later ticks subtract one second from this span rather than
        // rereading the time.
        DateTime dateExpire = Convert.ToDateTime(myUser.questsOnHold[questIndex]);

        TimeSpan duration = dateExpire.Subtract(dateNow);
        while (true)
        {
            TimeLeft(duration);
            duration = duration.Subtract(new TimeSpan(0, 0, 1));
            yield return new WaitForSeconds(1f);
        }
    }

    public void TimeLeft(TimeSpan duration)
    {
        double secondsLeft = duration.TotalSeconds;
        // Picks the coarsest fitting format, e.g. 90000 seconds gives 1 day, 1 hour, 0 minutes,
        // and 3725 seconds gives 1 hour, 2 minutes, 5 seconds.
        if (secondsLeft > 24 * 60 * 60)
        {
            timeLeft.text = duration.Days + Language.Get("date_format_day") + " : " + duration.Hours + Language.Get("date_format_hour") + " : " + duration.Minutes + Language.Get("date_format_minute");
        }
        else
        {
            if (secondsLeft >= 60 * 60 && secondsLeft <= 24 * 60 * 60)
            {
                timeLeft.text = duration.Hours + Language.Get("date_format_hour") + " : " + duration.Minutes + Language.Get("date_format_minute") + " : " + duration.Seconds + Language.Get("date_format_secunde");
            }
            else if (secondsLeft >= 60 && secondsLeft <= 60 * 60)
            {
                timeLeft.text = duration.Minutes + Language.Get("date_format_minute") + " : " + duration.Seconds + Language.Get("date_format_secunde");
            }
            else if (secondsLeft >= 0 && secondsLeft <= 60)
            {
                timeLeft.text = duration.Seconds + Language.Get("date_format_secunde");
            }
            else
            {
                // Only a negative span reaches here, one tick after zero seconds has been shown.
                Debug.Log("Fill " + secondsLeft);
                Debug.Log("HOld " + Quests.Instance.QuestsOnHoldCount());
                handler.RefreshQuest();
                StopTimer();
            }
        }
    }
}
