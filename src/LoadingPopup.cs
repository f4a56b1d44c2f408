using UnityEngine;

/// <summary>
/// Blocking overlay. When asked to, it closes itself after 10 seconds, not counting time spent
/// while an ad video plays.
/// </summary>
public class LoadingPopup : Popup
{
    private float timer;
    private bool timerIsStarted;
    private float endTimer = 10f;

    /// <summary>
    /// The timer is reset here, so elapsed time does not carry over from an earlier show of this same
    /// instance.
    /// </summary>
    public void OnShow(bool closeTimer)
    {
        canBeClosed = false;
        timer = 0f;
        timerIsStarted = closeTimer;
    }

    private void Update()
    {
        if(timerIsStarted && !UnityAds.Instance.videoIsPlaying)
        {
            timer += Time.deltaTime;

            if(timer > endTimer)
            {
                SingletonePopupMain.Instance.HideLoadingPopup();
            }
        }
    }

    public override void ClosePopup()
    {
        
    }

    public override void OnClosePopup()
    {
        
    }
}
