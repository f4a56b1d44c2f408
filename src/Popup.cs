using UnityEngine;

/// <summary>
/// Base of every popup. SingletonePopupMain shows a popup by making a fresh copy of it and calling the
/// copy's own show method, and hides it by removing that copy. ClosePopup starts a close (the
/// generic close and the Android back key); OnClosePopup runs when the out clip ends, called by
/// the clip's animation event. A popup that keeps the base close is simply switched off, which
/// SingletonePopupMain counts as closed.
/// </summary>
public class Popup : MonoBehaviour
{
    /// <summary>
    /// False while the popup must stay until its own flow ends (loading, tutorial pointer).
    /// </summary>
    public bool canBeClosed = true;

    public virtual void ClosePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public virtual void OnClosePopup()
    {
        gameObject.SetActive(false);
    }
}
