/*
 * Builds a horizontal carousel of chapter cards from GameSettings.mapLevelParts and the player's
 * recorded level scores, then keeps the card nearest a center marker in focus. OnShow fills
 * chapters through CreateChapters, AddChaptersToList instantiates one card per chapter, and a
 * frame later AlignChapter centers the current chapter and InitScrollItems measures card spacing.
 * ScrollCards does nothing until cardInitiationComplete is set; it then rescales cards by distance
 * from center, holds the panel at the first and last card, and eases the panel onto a card once
 * motion slows. ClosePopup destroys the cards and clears the flags so the next OnShow rebuilds
 * everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Priverio.WokaDB;
using Michsky.UI.ModernUIPack;
using ScratcherPrefab;
using UnityEngine.SceneManagement;

public class ChaptersPopup : Popup
{
    public GameObject ChapterImagePrefab;
    
    /// <summary>
    /// Zero-based index of the chapter the map is on; CreateChapters marks it focused and
    /// AddChaptersToList centers its card.
    /// </summary>
    public int currentChapterIndex;
    
    /// <summary>
    /// Keyed by zero-based chapter index 0 to n-1, which AddChaptersToList relies on when it reads
    /// chapters[i] in order.
    /// </summary>
    public Dictionary<int, Chapter> chapters;
    
    public RectTransform scrollPanel;
    public RectTransform center;

    /// <summary>
    /// Cards in chapter order, so index i matches chapters[i], distances[i] and chaptersSprtes[i].
    /// </summary>
    List<GameObject> chapterCards = new List<GameObject>();

    /// <summary>
    /// World-space horizontal distance of each card from the center marker, refreshed on every
    /// ScrollCards pass.
    /// </summary>
    private float[] distances;

    public bool dragging = false;

    [Range(0, 800)]
    public float cardInitialdistance = 400;
    /// <summary>
    /// World-space gap between neighbouring cards, measured in InitScrollItems; it is also the step
    /// used for snap targets.
    /// </summary>
    private float cardDistance = 0f;

    private GameObject closestCardToCenter;

    private bool cardInitiationComplete = false;

    /// <summary>
    /// Card nearest the center after the last ScrollCards pass; on a tie the later card wins.
    /// </summary>
    private int minDistanceCardIndex;

    private Coroutine lerpCoroutine;

    /// <summary>
    /// At -1 snapping goes to the nearest card; any other value is a card index that snapping
    /// targets instead. EndDragging resets it to -1.
    /// </summary>
    public int lerpSpecific = -1;

    public float cardInitialScale;

    public Animator animator;

    public Sprite[] chaptersSprtes;

    private bool popupOpened;

    private bool dontScale = false;

    private float startScrollPanelPosition;

    void Start()
    {
        lerpSpecific = -1;
    }

    #region Scale Scrolling

    /// <summary>
    /// Only cards within two card gaps of center are rescaled, by cardInitialScale + 0.25 *
    /// (cardDistance - d) / cardDistance. With cardInitialScale 1, a centered card gets 1.25, a
    /// card one gap away 1, and two gaps away 0.75; farther cards keep their last scale.
    /// </summary>
    public void SetScalingForCards()
    {
        for (int i = 0; i < chapterCards.Count; i++)
        {
            if((cardDistance*2 - distances[i]) >= 0)
            {
            float _scaleSize = cardInitialScale + ((cardDistance - distances[i]) / cardDistance) *.25f;           
            
                chapterCards[i].GetComponent<RectTransform>().localScale = new Vector3(_scaleSize, _scaleSize, 1f);
            }
        }
    }

    #endregion

    #region Scrolling Cards

    /// <summary>
    /// ScrollCards stops the coroutine stored in lerpCoroutine, so once the cards are ready this
    /// loop ends after its current pass.
    /// </summary>
    private IEnumerator LerpCardCoroutine()
    {
        while (true)
        {
            ScrollCards();
            yield return null;
        }
    }

    public void SetLerpCoroutine()
    {
        lerpCoroutine = StartCoroutine(LerpCardCoroutine());
    }

    public void ScrollCards()
    {
       
        // Nothing runs until AlignChapter and InitScrollItems have set up distances and
        // cardDistance.
        if (this.cardInitiationComplete)
        {
            if (lerpCoroutine != null)
            {
                StopCoroutine(lerpCoroutine);
            }

            for (int i = 0; i < chapterCards.Count; i++)
            {
                distances[i] = Mathf.Abs(center.transform.position.x - chapterCards[i].transform.position.x);
            }

            float minDistance = Mathf.Min(distances);

            // Clears focus on every chapter and picks the card at the minimum distance; focus is
            // set again only in the snapping step below.
            for (int i = 0; i < chapterCards.Count; i++)
            {
                chapterCards[i].GetComponent<ChapterPrefab>().chapter.isFocused = false;

                if (minDistance == distances[i])
                {
                    minDistanceCardIndex = i;
                }
            }

            // While dragging past the first card, with its world x above 0, the panel is pinned to
            // the center marker and the ScrollRect stopped, skipping scaling and snapping for this
            // pass.
            if (minDistanceCardIndex == 0 && dragging)
            {
                if (chapterCards[0].transform.position.x > 0)
                {
                    this.scrollPanel.transform.position = new Vector3(this.center.transform.position.x, this.center.transform.position.y, this.center.transform.position.z);

                    this.scrollPanel.transform.parent.GetComponent<ScrollRect>().StopMovement();
                    return;
                }
            }
            // Same hold at the far end: once the last card is left of world x 0, the panel x is
            // set from that card's local x and movement stops.
            if (minDistanceCardIndex == chapterCards.Count - 1 && dragging)
            {

                if (chapterCards[chapterCards.Count - 1].transform.position.x < 0)
                {
                    this.scrollPanel.transform.position = new Vector3(-(chapterCards[chapterCards.Count - 1].transform.localPosition.x) / 100, this.scrollPanel.transform.position.y, this.scrollPanel.transform.position.z);

                    this.scrollPanel.transform.parent.GetComponent<ScrollRect>().StopMovement();
                    return;
                }
            }

            // At either end a fling faster than 2000 on x is stopped outright instead of
            // rescaling; in the middle, cards are always rescaled.
            if (minDistanceCardIndex == 0)
            {
                if (Mathf.Abs(this.scrollPanel.transform.parent.GetComponent<ScrollRect>().velocity.x) > 2000)
                {
                    this.scrollPanel.transform.parent.GetComponent<ScrollRect>().StopMovement();
                    dontScale = true;
                }
                else
                {
                    SetScalingForCards();
                }
            }
            else if (minDistanceCardIndex == chapterCards.Count - 1)
            {
                if (Mathf.Abs(this.scrollPanel.transform.parent.GetComponent<ScrollRect>().velocity.x) > 2000)
                {
                    this.scrollPanel.transform.parent.GetComponent<ScrollRect>().StopMovement();
                    dontScale = true;
                }
                else
                {
                    SetScalingForCards();
                }
            }
            else
            {
                SetScalingForCards();
            }

            // Snapping starts only after release and once x speed falls under 1000; the remaining
            // x velocity is zeroed so only LerpToCard moves the panel.
            if (!dragging)
            {
                if (Mathf.Abs(this.scrollPanel.transform.parent.GetComponent<ScrollRect>().velocity.x) < 1000)
                {
                    this.scrollPanel.transform.parent.GetComponent<ScrollRect>().velocity = new Vector2(0f, this.scrollPanel.transform.parent.GetComponent<ScrollRect>().velocity.y);
                    if (lerpSpecific == -1)
                    {
                        // Target x is the index times -cardDistance, e.g. index 2 with
                        // cardDistance 4 gives -8.
                        LerpToCard(minDistanceCardIndex * -cardDistance);

                        chapterCards[minDistanceCardIndex].GetComponent<ChapterPrefab>().chapter.isFocused = true;
                    }
                    else
                    {
                        LerpToCard(lerpSpecific * -cardDistance);

                        chapterCards[lerpSpecific].GetComponent<ChapterPrefab>().chapter.isFocused = true;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Moves the panel by Time.deltaTime * 2 of the remaining x gap per call, so repeated calls
    /// ease in toward the target without a fixed end; at 60 frames per second that is about 3.3%
    /// per call.
    /// </summary>
    public void LerpToCard(float position)
    {

        float newX = Mathf.Lerp(this.scrollPanel.position.x, position, Time.deltaTime * 2f);
        Vector3 newPosition = new Vector3(newX, this.scrollPanel.position.y, this.scrollPanel.position.z);
        this.scrollPanel.position = newPosition;
    }

    

    public void StartDragging()
    {
        this.dragging = true;
    }

    /// <summary>
    /// Re-enables the ScrollRect if it was disabled, clears any specific target and starts the snap
    /// coroutine so the carousel settles on a card after release.
    /// </summary>
    public void EndDragging()
    {
        if (this.scrollPanel.parent.GetComponent<ScrollRect>().enabled == false)
            this.scrollPanel.parent.GetComponent<ScrollRect>().enabled = true;

        this.dragging = false;

        lerpSpecific = -1;

        SetLerpCoroutine();
    }

    #endregion
    public void OnShow()
    {
        // Chapters and cards are built once per opening, and ClosePopup resets popupOpened.
        // currentChapterIndex must be set before CreateChapters, which focuses that chapter, and
        // CreateChapters must run before AddChaptersToList, which reads chapters.
        if (!popupOpened)
        {
            chapters = new Dictionary<int, Chapter>();
            currentChapterIndex = Map._instance.currentMapSegment.currentSegmentNumber - 1;
            CreateChapters();
            AddChaptersToList();
            popupOpened = true;
        }
        animator.Play("Chapters_in");
        
        scrollPanel.parent.GetComponent<ScrollRect>().scrollSensitivity = 75;
    }

    /// <summary>
    /// Needs at least two cards, because spacing comes from the world x gap between cards 0 and 1;
    /// each ChapterPrefab gets the same cardDistance.
    /// </summary>
    public void InitScrollItems()
    {
        int _numberOfCards = chapters.Count;
        distances = new float[_numberOfCards];

        cardDistance = Mathf.Abs(chapterCards[1].transform.position.x - chapterCards[0].transform.position.x);
        cardInitiationComplete = true;

        for (int j = 0; j < chapterCards.Count; j++)
        {
            chapterCards[j].GetComponent<ChapterPrefab>().cardDistance = this.cardDistance;
        }
    }

    public void AddChaptersToList()
    {
        GameObject currentChapterCard = null;
        // Cards are placed cardInitialdistance apart in local x, e.g. 0, 400 and 800 with the
        // default 400. Each card takes the sprite of the same index, so chaptersSprtes needs one
        // entry per chapter.
        for (int i = 0; i < chapters.Count; i++)
        {
            GameObject chapterCard = Instantiate(ChapterImagePrefab, scrollPanel);
            chapterCard.GetComponent<RectTransform>().localScale = new Vector3(cardInitialScale, cardInitialScale, 1);

            if (chapters[i].locked)
            {             
                chapterCard.GetComponent<ChapterPrefab>().lockedPrefab.SetActive(true);
            }
            else
            {
                chapterCard.GetComponent<ChapterPrefab>().unlockedPrefab.SetActive(true);
            }
            if (i == currentChapterIndex)
            {
                currentChapterCard = chapterCard;
            }

            chapterCard.GetComponent<ChapterPrefab>().chapterImage.sprite = chaptersSprtes[i];
            // The fill is stars over three per level in the chapter: levels 21 to 40 give 60
            // possible stars, so 30 stars fills 0.5.
            chapterCard.GetComponent<ChapterPrefab>().starProgressFill.fillAmount = (float)(chapters[i].starsCount) / (float)((chapters[i].lvlCapTop - chapters[i].lvlCapBottom + 1) * 3);
            chapterCard.GetComponent<ChapterPrefab>().chapter = chapters[i];
            chapterCard.GetComponent<ChapterPrefab>().levelsText.text = chapters[i].chapterDescription;
            string all = "/" +((chapters[i].lvlCapTop - chapters[i].lvlCapBottom + 1) * 3);
      
            // Locked cards show no star count text.
            if (!chapters[i].locked)
            {
                chapterCard.GetComponent<ChapterPrefab>().starsCount.text = chapters[i].starsCount + all;
            }
            chapterCard.GetComponent<ChapterPrefab>().chapterNumber.text = "Chapter " + chapters[i].chapterNumber;
            chapterCard.transform.localPosition = new Vector3(i * cardInitialdistance, 0, 0);
            chapterCard.SetActive(true);          
            chapterCards.Add(chapterCard);
        }

        // The current chapter's card is centered only after the frame ends, once the new cards
        // have world positions to read.
        StartCoroutine(AlignChapter(currentChapterCard));
    }
    IEnumerator AlignChapter(GameObject temp) {
        yield return new WaitForEndOfFrame();
        startScrollPanelPosition = -temp.transform.position.x;
        this.scrollPanel.transform.position = new Vector3(-temp.transform.position.x, center.transform.position.y, center.transform.position.z);
       
        // InitScrollItems runs only after this alignment, so spacing is measured at the aligned
        // positions.
        InitScrollItems();
        cardInitiationComplete = true;
    }
    /// <summary>
    /// Destroys every card and clears the list and flags so ScrollCards goes idle and the next
    /// OnShow rebuilds from scratch.
    /// </summary>
    public override void ClosePopup()
    {
        chapters = null;
        cardInitiationComplete = false;
        for (int i = 0; i < chapterCards.Count; i++)
        {
            Destroy(chapterCards[i]);
        }
        chapterCards.Clear();
        SingletonePopupMain.Instance.HideChaptersPopup();
        popupOpened = false;
    }

    public void CreateChapters()
    {
        // One chapter per entry of GameSettings.mapLevelParts, each entry being that chapter's
        // last level number; e.g. [20, 40] gives "Levels 1 - 20" and "Levels 21 - 40".
        for (int i = 0; i < GameSettings.mapLevelParts.Count; ++i)
        {
            Chapter chapterN;
            chapterN = new Chapter();
            chapterN.starsCount = 0;
            chapterN.chapterNumber = i + 1;
            chapterN.isFocused = false;
            // The first chapter is never locked, so the locked branch below always has an i - 1 to
            // read.
            if (i == 0)
            {
                chapterN.locked = false;
            }
            else
                chapterN.locked = CheckIfChapterLocked(i);
            chapterN.chapterDescription = "Levels " + (i == 0 ? 1 : (GameSettings.mapLevelParts[i - 1] + 1)) + " - " + GameSettings.mapLevelParts[i];

            // Locked chapters keep zero stars; their level range is still set for the card's star
            // fill.
            if (chapterN.locked)
            {
                chapterN.lvlCapBottom = GameSettings.mapLevelParts[i - 1] + 1;
                chapterN.lvlCapTop = GameSettings.mapLevelParts[i];
                chapters.Add(i, chapterN);
                continue;
            }
            else
            {
                if (i == 0)
                {
                    chapterN.lvlCapBottom = 1;
                    chapterN.lvlCapTop = GameSettings.mapLevelParts[i];

                    chapterN.starsCount += CalcStarsForChapter(0, GameSettings.mapLevelParts[i]);
                }
                else
                { 
                    chapterN.lvlCapBottom = GameSettings.mapLevelParts[i - 1] + 1;
                    chapterN.lvlCapTop = GameSettings.mapLevelParts[i];

                    // Passes the previous chapter's last level as the zero-based start index,
                    // which is this chapter's first level; for [20, 40], chapter 2 counts indices
                    // 20 to 39, i.e. levels 21 to 40.
                    chapterN.starsCount = CalcStarsForChapter(GameSettings.mapLevelParts[i - 1], GameSettings.mapLevelParts[i]);               

                }

                chapters.Add(i, chapterN);



            }

        }
        // Reads the entry, sets isFocused and writes it back so the flag is stored in the
        // dictionary.
        Chapter tempChapter = chapters[currentChapterIndex];
        tempChapter.isFocused = true;
        chapters[currentChapterIndex] = tempChapter;
    }

    /// <summary>
    /// A chapter is locked while the count of scored levels is below the previous chapter's last
    /// level; e.g. with [20, 40] and 15 scores, chapter 2 is locked.
    /// </summary>
    public bool CheckIfChapterLocked(int chapterNumber)
    {
        if (myUser.LevelsScores.Count < GameSettings.mapLevelParts[chapterNumber - 1])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks zero-based indices from levelsBottomCap to levelsTopCap - 1, looks up the score for
    /// level j + 1 and compares it with that level's three scoreStars thresholds for 1, 2 or 3
    /// stars.
    /// </summary>
    public int CalcStarsForChapter(int levelsBottomCap, int levelsTopCap)
    {
        int starCount = 0;

        for (int j = levelsBottomCap; j < levelsTopCap; ++j)
        {
            int[] thresholds = MetaData.allLevels[j].scoreStars;
            // Add check if level score exists in the users dictionary
            if (myUser.LevelsScores.ContainsKey(j + 1))
            {
                int levelScore = myUser.LevelsScores[j + 1];
                if (levelScore < thresholds[0])
                {
                    starCount = starCount;
                }
                if (levelScore > thresholds[0] && levelScore < thresholds[1])
                {
                    starCount++;

                }

                if (levelScore > thresholds[1] && levelScore < thresholds[2])
                {
                    starCount += 2;
                }

                if (levelScore > thresholds[2])
                {
                    starCount += 3;
                }
            }
            else
            {
                starCount = starCount;
                break;
            }
        }

        return starCount;


    }

    /// <summary>
    /// Closing through the base hook runs the same cleanup as ClosePopup.
    /// </summary>
    public override void OnClosePopup()
    {
        ClosePopup();

    }
}
