using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts a time span down to zero on a text as hours:minutes:seconds, then calls the end action
/// once.
/// </summary>
public class TimerTextCountdown : MonoBehaviour
{
    public Text timerText;

    private DateTime endTime;
    private Action onEnd;
    private bool counting;

    public void Set(TimeSpan time, Action onEnd)
    {
        endTime = DateTime.Now.Add(time);
        this.onEnd = onEnd;
        counting = true;
        ShowTime();
    }

    void Update()
    {
        if (counting)
            ShowTime();
    }

    private void ShowTime()
    {
        if (timerText == null)
            timerText = GetComponent<Text>();

        // Whole seconds, rounded up: 00:00:00 shows only at the end.
        TimeSpan left = TimeSpan.FromSeconds(Math.Ceiling((endTime - DateTime.Now).TotalSeconds));
        if (left.TotalSeconds <= 0)
        {
            left = TimeSpan.Zero;
            counting = false;
        }

        if (timerText != null)
            timerText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);

        if (!counting && onEnd != null)
        {
            Action end = onEnd;
            onEnd = null;
            end();
        }
    }
}
