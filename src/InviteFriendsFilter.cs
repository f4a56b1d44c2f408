/*
 * A Unity component whose constructor and invite-button handler are both empty, so it does
 * nothing.
 */
using Facebook.Unity;
using UnityEngine;

public class InviteFriendsFilter : MonoBehaviour
{
    public InviteFriendsFilter()
    {
    }

    public void InviteFriendsWithFilterButton()
    {
    }
}
