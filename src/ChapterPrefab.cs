/*
 * Drives one chapter card in the chapter popup. A click on the card that is already focused opens
 * its chapter, while a click on any other card asks the popup to scroll to it. Start marks locked
 * chapters as not openable, so after that a focused locked card ignores clicks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChapterPrefab : MonoBehaviour
{

    public Text chapterNumber;
    public Text levelsText;
    public Text starsCount;
    public Text locked;
    public Image chapterImage;

    public RectTransform chapterCardPrefab;
    public RectTransform scrollPanel;
    public ScrollRect panel;

    public GameObject unlockedPrefab;
    public GameObject lockedPrefab;

    //locked
    public Image starProgressFill;

    public Chapter chapter;
    public float cardDistance;
    public GameObject ChaptersPopupPrefab;
    public Image lockedImageRayCast;
    public Image unlockedImageRayCast;

    private bool chapterOpenable = true;

    // Use this for initialization
    void Start()
    {
        if (chapter.locked)
            chapterOpenable = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LerpToCurrentCard() 
    {
        // Each call moves the panel deltaTime*4 of the remaining gap toward chapterNumber *
        // -cardDistance, easing in. At 60 fps roughly 6.7% of the gap closes per call, so it must
        // run every frame to settle.
        float newX = Mathf.Lerp(scrollPanel.position.x, chapter.chapterNumber*-cardDistance, Time.deltaTime * 4f);
        Vector3 newPosition = new Vector3(newX, scrollPanel.position.y, scrollPanel.position.z);
	    chapter.isFocused = true;
        scrollPanel.position = newPosition;
    }
    
    private IEnumerator SetNewFocusedChapter()
    {
        while (true)
        {
            CylevexDebug.Log("bla");
            LerpToCurrentCard();
            yield return null;
        }
    }

    public void StopClickedLerping()
    { 
    }

    

    public void GoToChapter()
    {
        CylevexDebug.Log("GoToChapter");
        if (chapter.isFocused)
        {
            if (chapterOpenable)
            {
                SingletoneFXManager.instance.PlaySoundFX("btn_click");
                // chapterNumber is one-based and currentChapterIndex is zero-based, so chapter 3
                // compares against index 2. The map switches only when a different chapter is
                // picked.
                if (chapter.chapterNumber-1 != ChaptersPopupPrefab.GetComponent<ChaptersPopup>().currentChapterIndex)
                    Map._instance.btnSwitchToNextMapPart(chapter.chapterNumber);
                SingletonePopupMain.Instance.HideChaptersPopup();

                CylevexDebug.Log("WOOHOO " + chapter.chapterNumber);
            }
        }
        else
        {
            CylevexDebug.Log("Nije focused");
            // Hands the popup the zero-based index of this card, then lets the popup run the
            // scroll.
            ChaptersPopupPrefab.GetComponent<ChaptersPopup>().lerpSpecific = chapter.chapterNumber-1;
            ChaptersPopupPrefab.GetComponent<ChaptersPopup>().SetLerpCoroutine();
        }
    }

}
