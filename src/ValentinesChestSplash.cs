/*
 * Splash that moves a chest onto the map. When enabled, it finds the tagged map chest, resets it
 * to EmptyState and makes it the lerper's target. After the lerp, it plays the chest's in clip,
 * hides the gold chest, and half a second later loads level 0 and hides the splash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ValentinesChestSplash : MonoBehaviour
{
    public WItemLerper lerper;
    public Animator animator;
    public GameObject endChest;
    public GameObject goldChestRoot;

    private void OnEnable()
    {
        // An active object with this tag must exist, or endChest is null and the next line throws.
        endChest = GameObject.FindGameObjectWithTag("valentinesMapChest");
        endChest.GetComponent<Animator>().Play("EmptyState");
        lerper.endPosition = endChest;
    }

    public void MoveChestToMap()
    {
        lerper.ItemLerp();
    }

    public void OnLerpEnded()
    {
        endChest.GetComponent<Animator>().Play("VMapChest_In");
        goldChestRoot.SetActive(false);
        StartCoroutine(ShowTreasurePopup());
    }

    IEnumerator ShowTreasurePopup()
    {
        yield return new WaitForSeconds(0.5f);
        SceneArena._instance.LoadLevel(0);
        SingletonePopupMain.Instance.HideHardArenaSplash();
    }
}
