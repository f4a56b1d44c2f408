/*
 * Message popup that plays its entry animation on Start. Collecting the reward or closing the
 * popup starts the same hide coroutine: it shrinks the popup away, blocks input for two seconds,
 * runs the map's first-entry popup checks and asks the manager to remove the popup. Outside the
 * arena, collecting first detaches the package and sends it flying toward the object named
 * MsgButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WokaMessagePopup : Popup
{
    public GameObject package;

    public void ShowWokaMessagePopup()
    {
      
    }

    void Start ()
    {
        gameObject.GetComponent<Animator>().Play("Popup_template_in");
    }

    public IEnumerator HideWokaMessagePopup()
    {
        // A zero scale hides the popup while leaving it active, so this coroutine keeps running.
        transform.localScale = new Vector3(0f, 0f, 0f);

        SingletonePopupMain.Instance.ShowBlockerPopup();

        yield return new WaitForSeconds(2f);

        SingletonePopupMain.Instance.HideBlockerPopup();

        Map._instance.CheckFirstEnteringPopups();

        SingletonePopupMain.Instance.HideWokaMessagePopup();
    }

    public void CollectReward()
    {
        if (!SceneArena.inArenaFlag)
        {
            package.transform.SetParent(SingletonePopupMain.Instance.transform);

            package.AddComponent<FlyToObject>();
            package.GetComponent<FlyToObject>().SetUpTargetPosition(GameObject.Find("MsgButton").transform);
            package.GetComponent<FlyToObject>().SetUpSpeed(0.3f);
            package.GetComponent<FlyToObject>().StartFlying();
        }

        StartCoroutine(HideWokaMessagePopup());
    }

    public override void ClosePopup()
    {
        StartCoroutine(HideWokaMessagePopup());
    }

    public override void OnClosePopup()
    {
        StartCoroutine(HideWokaMessagePopup());
    }
}
