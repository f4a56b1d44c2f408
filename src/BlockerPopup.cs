using UnityEngine;

/// <summary>
/// Invisible layer over the screen that takes every touch while the game runs a flow by itself
/// (the avatar walking on the map, the end of a level, a package flying to the inbox). Only the
/// flow that showed it hides it.
/// </summary>
public class BlockerPopup : Popup
{
    public void OnShow()
    {
        canBeClosed = false;
    }

    public override void ClosePopup()
    {
    }

    public override void OnClosePopup()
    {
    }
}
