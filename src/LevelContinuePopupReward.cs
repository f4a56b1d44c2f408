/*
 * Animates one rewind reward icon. MoveIn reparents it under the popup root and flies it there
 * while it grows from scale 1 to 1.7 over 0.35 s. After a 0.5 s pause, MoveOut flies it to its
 * target while it shrinks to 0.2 over 0.37 s, then grants the reward, refreshes the HUD boosters,
 * plays the target's Animation if it has one, and destroys the icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelContinuePopupReward : MonoBehaviour
{
    public WItemLerper lerper;
    public Image rewardImage;
    public Text rewardCount;
    /// <summary>
    /// This is the target object for MoveOut. CustomRewindRewards sets it to a HUD booster button
    /// or to the popup root.
    /// </summary>
    public GameObject reward;

    public void MoveIn()
    {
        transform.parent = SingletonePopupMain.Instance.rootEl.transform;
        lerper.endPosition = SingletonePopupMain.Instance.rootEl;
        lerper._time = (0.35f);
        lerper.lerpStyle = WItemLerper.LerpStyle.EaseOut;
        lerper.lerpScale = true;
        lerper.startScale = new Vector3(1f, 1f, 1f);
        lerper.endScale = new Vector3(1.7f, 1.7f, 1.7f);
        lerper.OnLerpEnd.AddListener(() =>
        {
            StartCoroutine(lDelay());
        });
        lerper.ItemLerp();
    }

    IEnumerator lDelay()
    {
        yield return new WaitForSeconds(0.5f);
        MoveOut();
    }


    public void MoveOut()
    {
        lerper.endPosition = reward;
        lerper._time = (0.37f);
        lerper.lerpScale = true;
        lerper.lerpStyle = WItemLerper.LerpStyle.SmootherEase;
        lerper.startScale = new Vector3(1.7f, 1.7f, 1.7f);
        lerper.endScale = new Vector3(0.2f, 0.2f, 0.2f);
        lerper.OnLerpEnd.AddListener(() =>
        {
            myUser.rewindRewards.AddReward();
            HUD.instance.SetBoostersInLevelHUD();
            if (reward.GetComponent<Animation>() != null)
            {
                reward.GetComponent<Animation>().Play();
            }
            Destroy(gameObject);

        });
        lerper.ItemLerp();
    }
}
