/*
 * Shows the time left in the arena, or in the countdown to its start, and reacts when that time
 * runs out. Each time the object is enabled it sets the title and mode icons and starts a
 * coroutine that refreshes the display every second. On expiry it either readies and activates the
 * arena or runs the arena end check, routed through the map's first-entering popup queue, and then
 * stops the coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class ArenaTimer : MonoBehaviour {
    public Text[] arenaTime;
    public Text arenaTitle;
    public Button goButton;
    public GameObject[] arenaIcons;
    bool countdown = false;

    /// <summary>
    /// Kept so ArenaTimeLeft can stop this same coroutine once the time is over.
    /// </summary>
    IEnumerator checkingArenaTime;

    void OnEnable()
    {
        checkingArenaTime = CheckArenaTimeLeft();
        StartCoroutine(checkingArenaTime);
    }

    IEnumerator CheckArenaTimeLeft()
    {
        string title = GetTitle();

        SetArenaicon();

        arenaTitle.text = title;

        countdown = false;

        DateTime dateExpire = myUser.arena.endDate;

    	if(myUser.arena.State == Arena.ArenaState.COUNTDOWN)
    	{
    		countdown = true;

    		// In countdown the target is startDate, and Go stays disabled until EnableGoButton
    		// runs on expiry.
    		dateExpire = myUser.arena.startDate;

    		if(goButton != null)
    		{
    			goButton.interactable = false;
    		}
    	}

        DateTime dateNow = DateTime.Now;

        // The remaining time is measured once and then reduced by one second per tick, rather than
        // read from the clock again.
        TimeSpan duration = dateExpire.Subtract(dateNow);

        while (true)
        {
            ArenaTimeLeft(duration, arenaTime);

            duration = duration.Subtract(new TimeSpan(0, 0, 1));

            yield return new WaitForSeconds(1);
        }
    }

    private void SetArenaicon()
    {
        //set all to false
        foreach (GameObject icon in arenaIcons)
        {  
	        if(icon != null)
	        {
	            icon.SetActive(false);
	        }
        }

        //set only the corresponding one to true
        switch (myUser.arena.arenaMode)
        {
            case Arena.ArenaMode.STANDARD:
                {
                    // Each mode owns a fixed pair of icons: 0 and 1 for standard, 2 and 3 for
                    // hard, 4 and 5 for Halloween. The length checks skip a pair the array is too
                    // short to hold, and valentine shows no icon.
                    if (arenaIcons.Length >= 2)
                    {
                        if (arenaIcons[0] != null)
                        {
                            arenaIcons[0].SetActive(true);
                        }

                        if (arenaIcons[1] != null)
                        {
                            arenaIcons[1].SetActive(true);
                        }

                    }
                    break;
                }
            case Arena.ArenaMode.VALENTINE:
                {
                    break;
                }
            case Arena.ArenaMode.HARD:
                {
                    if (arenaIcons.Length >= 4)
                    {
                        if (arenaIcons[2] != null)
                        {
                            arenaIcons[2].SetActive(true);
                        }

                        if (arenaIcons[3] != null)
                        {
                            arenaIcons[3].SetActive(true);
                        }
                    }
                    break;
                }
            case Arena.ArenaMode.HALLOWEEN:
                {
                    if (arenaIcons.Length >= 6)
                    {
                        if (arenaIcons[4] != null)
                        {
                            arenaIcons[4].SetActive(true);
                        }

                        if (arenaIcons[5] != null)
                        {
                            arenaIcons[5].SetActive(true);
                        }
                    }
                }
                break;
        }
    }

    public void ArenaTimeLeft(TimeSpan duration, Text[] timerText)
    {
        double totalSeconds = duration.TotalSeconds;

        string timeString = string.Empty;

        /* format strings */
        if (totalSeconds > (24 * 3600))
        {
            timeString = duration.Days + Language.Get("date_format_day") + " : " + duration.Hours + Language.Get("date_format_hour");
        }
        else if (totalSeconds >= 3600 && totalSeconds <= (24 * 3600))
        {
            timeString = duration.Hours + Language.Get("date_format_hour") + " : " + duration.Minutes + Language.Get("date_format_minute");
        }
        else if (totalSeconds >= 60 && totalSeconds <= 3600)
        {
            timeString = duration.Minutes + Language.Get("date_format_minute") + " : " + duration.Seconds + Language.Get("date_format_secunde");
        }
        else if (totalSeconds >= 0 && totalSeconds <= 60)
        {
            timeString = duration.Seconds + Language.Get("date_format_secunde");
        }
        else
        {
            // Below zero the time is over, and timeString stays empty, which blanks every timer
            // label below.
            if(countdown == true)
    		{
                // With no popup queue yet, the map's first-entering flow runs; a queue with
                // pending entries gets CheckArena added to its end; otherwise the arena is
                // activated at once unless the player-moving animation is playing.
                if (Map.firstEnteringCheckPopups == null)
                {
                    myUser.arena.State = Arena.ArenaState.READY;

                    Map._instance.FirstEntering();
                }
                else if (Map.firstEnteringCheckPopups.Count != 0)
                {
                    myUser.arena.State = Arena.ArenaState.READY;

                    Map.firstEnteringCheckPopups.Enqueue(new Map.CheckPopup(Map._instance.CheckArena));
                }
                else if (!Map.playMovingPlayerAnimation)
                {
                    Map._instance.ActivateArena();
                }

                EnableGoButton();
            }
            else
            {
                if (Map.firstEnteringCheckPopups == null)
                {
                    Map._instance.FirstEntering();
                }
                else if (Map.firstEnteringCheckPopups.Count != 0)
                {
                    Map.firstEnteringCheckPopups.Enqueue(new Map.CheckPopup(Map._instance.CheckArena));
                }
                else if (!Map.playMovingPlayerAnimation)
                {
                    Arena.CheckArenaEnd();

                }
            }


            StopCoroutine(checkingArenaTime);
        }   

        foreach (Text t in timerText)
            t.text = timeString;
    }

    private string GetTitle()
    {
        string title = string.Empty;

        // The countdown title takes priority over every mode title.
        if (myUser.arena.State == Arena.ArenaState.COUNTDOWN)
        {
            return Language.Get("event_countdown");
        }

        // VALENTINE has no case of its own and uses the standard title.
        switch (myUser.arena.arenaMode)
        {
            case Arena.ArenaMode.STANDARD:
                title = Language.Get("arena_title");
                break;
            case Arena.ArenaMode.HARD:
                title = Language.Get("arena_title_hard");
                break;
            case Arena.ArenaMode.HALLOWEEN:
                title = Language.Get("arena_title_halloween");
                break;
            default:
                title = Language.Get("arena_title");
                break;
        }

        return title;
    }

    private void EnableGoButton()
    {

        if (goButton != null)
        {
            goButton.interactable = true;
        }

        // The title is rebuilt because the state has left COUNTDOWN.
        arenaTitle.text = GetTitle();
    }
}
