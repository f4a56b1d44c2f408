using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Skripta koja sadrzi svu logiku za arenu.
/// </summary>
public class SceneArena : MonoBehaviour
{
    public static SceneArena _instance;

    [Header("Scene Setting")]
    /// <summary>
    /// Canvas koji se standardno prikazuje ovde(koji sadrzi hud)
    /// </summary>
    public GameObject canvasHUD;
    /// <summary>
    /// Holder za background arene
    /// </summary>
    public GameObject backgroundRoot;
    /// <summary>
    /// Prikaz trenutnog dogadjaja
    /// </summary>
    public PumpkinButton pumpkinButton;
    /// <summary>
    /// Avatar igraca.
    /// </summary>
    public GameObject playerBox;
    /// <summary>
    /// Prikaz zlatnika
    /// </summary>
    public Text goldsTxt;
    /// <summary>
    /// Prikaz života
    /// </summary>
    public Text lifesTxt;
    /// <summary>
    /// Prikaz vremena za dobijanje života
    /// </summary>
    public Text timeLifeTxt;
    /// <summary>
    /// Simbol simbol za beskonačne živote
    /// </summary>
    public GameObject lifesInfinity;
    /// <summary>
    /// Dugme za kupovina života
    /// </summary>
    public Button buyLivesButton;
    /// <summary>
    /// Letece monete kada se dobije zlato
    /// </summary>
    public GameObject flyCoin;
    /// <summary>
    /// Sjap preko prikaza broja zlatnika
    /// </summary>
    public Image hudGoldShine;
    /// <summary>
    /// Avatar prijatelja
    /// </summary>
    public GameObject prefabFriendAvatar;
    /// <summary>
    /// Koren za avatar prijatelja
    /// </summary>
    public Transform friendAvatarRoot;

    /// <summary>
    /// Da li treba pustiti animaciju pomeranja igraca.
    /// </summary>
    public static bool playMovingPlayerAnimation = false;
    /// <summary>
    /// Da li je prikazan pop up za dopunu života
    /// </summary>
    public static bool showingMoreLivesPopup = false;
    /// <summary>
    /// Da li je prikazana specijalna ponuda
    /// </summary>
    public static bool showingSpecialOfferPopup = false;

    /// <summary>
    /// Flag da pokazuje da li ja arena prvi put prvi put otvorena.
    /// </summary>
    public static bool firstEnterInArena = false;

    public static bool isLastLevelPassed = false;

    // Mapa.
    /// <summary>
    /// Dugmici nivoa u areni.
    /// </summary>
    public Button[] buttonsArena;
    /// <summary>
    /// Sprajtovi u zavisnosti od areene
    /// </summary>
    public Sprite[] mapIconsButtons;
    /// <summary>
    /// Sprajt poklon za specijalne levele
    /// </summary>
    public GameObject[] treasuresOnMap;
    /// <summary>
    /// Root na kom se nalazi arena
    /// </summary>
    public GameObject mapScrollContainer;
    /// <summary>
    /// Pozicija viewport-a(scroll view)
    /// </summary>
    public Transform scrolViewPosition;

    //TreasureChest
    public GameObject chestsRoot, chestSplash;
    /// <summary>
    /// Sanduci za arenu(standardni)
    /// </summary>
    public GameObject[] chestsStandard;
    /// <summary>
    /// Sanduci za arenu(sa cijim tematika)
    /// </summary>
    public GameObject[] chestsHalloween;
    /// <summary>
    /// Sanduci za arenu(sa cijim tematika)
    /// </summary>
    public GameObject[] chestsValentine;
    /// <summary>
    /// Roditelj za sve sanduce
    /// </summary>
    public GameObject treasureChestsRoot;
    public Button treasureChestsButton;
    public Text treasureChestsTime;
    /// <summary>
    /// Korutina za proverava vreme za otvaranje blaga
    /// </summary>
    IEnumerator checkingTreasureChestsTime;
    /// <summary>
    /// Lista sanduka
    /// </summary>
    public List<GameObject> chestsList;
    public GameObject animationChest;

    //Arena countDown
    public GameObject arenaRoot;
    /// <summary>
    /// Korutina za proveru vremena do isteka arene
    /// </summary>
    IEnumerator checkingArenaTime;
    /// <summary>
    /// Tekst za prikaz vremena do isteka arene
    /// </summary>
    public Text arenaTime;
    /// <summary>
    /// Lista score prikaza(prikazuju prijatelje)
    /// </summary>
    public List<ArenaFriendScore> scorePrefabs;
    /// <summary>
    /// Sortirana lista rezultata
    /// </summary>
    public List<FBUser> sortedHighscoreList;
    /// <summary>
    /// Root za prikaz score-ova
    /// </summary>
    public GameObject highscoreRoot1, highscoreRoot2, highscoreDots;

    /// <summary>
    /// Polovina ekrana po x osi
    /// </summary>
    public float halfScreen;
    /// <summary>
    /// Pokazuje da li je igrac sada u areni
    /// </summary>
    public static bool inArenaFlag;
    /// <summary>
    /// Skripta segmenta trenutne arene
    /// </summary>
    public ArenaSegment currentMapSegment;

    /// <summary>
    /// Time used for the notification system
    /// </summary>
    public static double livesNotificationTime = 0;

    /// <summary>
    /// Poslednji igrani nivo
    /// </summary>
    public static int lastPlayedLevel = -1;

    private bool friendSet;
    private delegate bool CheckPopup();

    private static Queue<CheckPopup> firstEnteringCheckPopups;


    /// <summary>
    /// Inicijalizuje skriptu
    /// </summary>
    void Awake()
    {
        // zatvaramo popape ako otvoreni
        SingletonePopupMain.Instance.CloseAllPopups();

        // Only the first instance is kept in the static field.
        if (_instance == null)
        {
            _instance = this;
        }

        inArenaFlag = true;

        // Mod band issues on android with resolution 4:3
        if (Maths.GetAspectRatio() < GameSettings.aspectRatioMin)
        {
            // Below about 4:3 (4/3 ≈ 1.333), the HUD scales to width so it fits the narrower
            // screen.
            canvasHUD.GetComponent<CanvasScaler>().matchWidthOrHeight =  0f;
        }

        LoadMapBackgroundAndAddons();
        SetPlayerBoxToCurrentLevel();
        EnableLevelsForCurrentUser();
        SetFBButtons();
        StartEverySecondCoroutine();
        // The enumerator is only created here. ActivateArena starts it, and ArenaTimeLeft stops it
        // through this same reference, so the field must not be replaced in between.
        checkingArenaTime = CheckArenaTimeLeft();
        
        //TreasureChest
        SetTreasureChestsList();
        SetTreasureChests();

        // proverava da li je treba da se prikaze showMoreLivesPopup ili special offer
        CheckShowMoreLivesOrSpecialOfferPopup();
        // The flag is static and is set in Start, so the popup queue runs only on the first arena
        // entry in a session. Later entries call CheckArenaActivation directly.
        if (!firstEnterInArena)
        {
            FirstEntering();
        }
        else if (CheckArenaActivation())
        {
        }
        CheckLastLevelPassed();
    }

    /// <summary>
    /// Postavljanje FB prikaza
    /// </summary>
    private void SetFBButtons()
    {
        CheckFbLogin();        
    }


    /// <summary>
    /// Initializuje skriptu sa pozivanjem korutina.
    /// </summary>
    void Start()
    {
        SingletoneFXManager.instance.PlayMusic("musicMap");
        
        SetMapBackground();

        // Find center of x axis of map.
        halfScreen = scrolViewPosition.transform.GetComponent<RectTransform>().rect.width / 2f;

        firstEnterInArena = true;

		fixWideScreen();
    }

	private void fixWideScreen() {
		//mora prvo da se desi ovaj naslov rezolucije jer menja skalu celog kanvasa.
		if (myUser.arena.arenaMode == Arena.ArenaMode.HARD && Screen.width/Screen.height > 1) {
			gameObject.transform.parent.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
		}
	}

	/// <summary>
    /// Skalira dugmice na mapi
    /// </summary>
    private void SetLevelButtonsScale()
    {
        currentMapSegment.SetLevelButtonsScale();
    }

    /// <summary>
    /// Učitavamo background za odabranu temu.
    /// </summary>
    private void LoadMapBackgroundAndAddons()
    {
        // The prefab path is built from the arena mode's integer value, so each mode needs a
        // matching ArenaSegment prefab under Resources/ArenaParts/Segments with that number as its
        // suffix.
        GameObject arenaSegmentPrefab = Instantiate(Resources.Load<GameObject>("ArenaParts/Segments/ArenaSegment" + (int) myUser.arena.arenaMode));        
        SetMapSegment(arenaSegmentPrefab);
    }

    public void SetMapSegment(GameObject mapSegmentPrefab)
    {
        currentMapSegment = mapSegmentPrefab.GetComponent<ArenaSegment>();
        currentMapSegment.transform.SetParent(mapScrollContainer.transform);
        currentMapSegment.transform.localScale = Vector3.one;
        currentMapSegment.transform.localPosition = Vector3.zero;
        currentMapSegment.transform.SetAsFirstSibling();
        currentMapSegment.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        currentMapSegment.currentSegment = (int) (myUser.arena.arenaMode);
        // The segment covers levels up to the arena's last level, so lastLevelInSegment is always
        // the index of the final level.
        currentMapSegment.lastLevelInSegment = myUser.arena.levels.Count() - 1;
        currentMapSegment.LoadSegment();

        mapScrollContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(mapSegmentPrefab.transform.GetComponent<RectTransform>().rect.width,
                                                                                 mapScrollContainer.transform.GetComponent<RectTransform>().rect.height);
        
        // This array is sized to the full level count and filled at the segment's first-level
        // offset. Indexes outside the segment's buttons stay null.
        buttonsArena = new Button[myUser.arena.levels.Count()];
        
        for (int i = 0; i < currentMapSegment.buttonsMap.Length; i++)
        {
            buttonsArena[currentMapSegment.firstLevelInSegment + i] = currentMapSegment.buttonsMap[i];
        }
    }

    /// <summary>
    /// Poziva se na startu skipte
    /// </summary>
    private void SetPlayerBoxToCurrentLevel()
    {
        // The number of scored levels is also the index of the next level to play. For example, 4
        // scores put the box on button 4, the fifth level.
        int lastLevelDone = myUser.arena.arenaScores.Count;

        if(lastLevelDone < myUser.arena.levels.Count())
        {
            var position = buttonsArena[lastLevelDone].gameObject;
            var isPlayerBoxAlreadySet = false;
            // The box sits 4 units left of and 115 units above the level button. Friend avatars
            // use the same offset, so both line up over the button.
            var x = position.transform.localPosition.x - 4f;
            var y = position.transform.localPosition.y + 115f;

            if (myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
            {
                var pumpkinState = myUser.PumpkinState;
                // When the next level is the gate for the current pumpkin state, the player stays
                // on the previous level and no move animation plays. This reads
                // buttonsArena[lastLevelDone - 1], so it assumes no gate position is 0.
                if (pumpkinState != PumpkinState.Complete && lastLevelDone == GameSettings.marbleweenGatePositions[(int)pumpkinState])
                {
                    position = buttonsArena[lastLevelDone - 1].gameObject;
                    x = position.transform.localPosition.x - 4f;
                    y = position.transform.localPosition.y + 115f;
                    playerBox.transform.localPosition = new Vector3(x, y);
                    isPlayerBoxAlreadySet = true;
                    playMovingPlayerAnimation = false;
                }
            }

            if (!isPlayerBoxAlreadySet)
            {
                // The move animation starts at the previously finished level and ends at the next
                // one. It needs at least one score, and the blocker popup keeps input out while
                // the box moves.
                if (playMovingPlayerAnimation)
                {
                    position = buttonsArena[lastLevelDone - 1].gameObject;
                    var startX = position.transform.localPosition.x;
                    var startY = position.transform.localPosition.y;
                    playerBox.transform.localPosition = new Vector3(startX - 4f, startY + 115f);

                    var avatar = playerBox.GetComponent<PlayerAvatar>();

                    avatar.endPosition = new Vector3(x, y);
                    avatar.startPositon = playerBox.transform.localPosition;
                    avatar.playerBoxMoving = true;
                    SingletonePopupMain.Instance.ShowBlockerPopup();
                }
                else
                {
                    playerBox.transform.localPosition = new Vector3(x, y);
                }
            }
        }
        else //to je za poslednji igrani nivo koji je iza poslednjeg nivoa
        {
            // Every level is scored, so there is no next button. The box stays on the last level
            // instead.
            var position = buttonsArena[lastLevelDone - 1].gameObject;
            float x = position.transform.localPosition.x - 4f;
            float y = position.transform.localPosition.y + 115f;
            playerBox.transform.localPosition = new Vector3(x, y);
        }

        SetUserImageInPlayerBox();
    }

    /// <summary>
    /// Enabluje levele za korisnika.
    /// </summary>
    public void EnableLevelsForCurrentUser()
    {
        goldsTxt.text = myUser.Gold.ToString();
        lifesTxt.text = myUser.GetUserArenaLives().ToString();

        for (int i = currentMapSegment.firstLevelInSegment; i <= currentMapSegment.lastLevelInSegment; i++)
        {//trebam poziciju u nizu pa on ne ide kao sto je u exelu zato krece od 0
            SpriteState buttonSpriteSwaps = new SpriteState();
            switch(myUser.arena.arenaMode)
            {
                case Arena.ArenaMode.STANDARD:
                case Arena.ArenaMode.HARD:
                    buttonsArena[i].gameObject.GetComponent<Image>().sprite = mapIconsButtons[0];
                    buttonSpriteSwaps.pressedSprite = mapIconsButtons[1];
                    buttonSpriteSwaps.disabledSprite = mapIconsButtons[2];
                    buttonsArena[i].spriteState = buttonSpriteSwaps;
                break;
                case Arena.ArenaMode.VALENTINE:
                    buttonsArena[i].gameObject.GetComponent<Image>().sprite = mapIconsButtons[6];
                    buttonSpriteSwaps.pressedSprite = mapIconsButtons[7];
                    buttonSpriteSwaps.disabledSprite = mapIconsButtons[8];
                    buttonsArena[i].spriteState = buttonSpriteSwaps;
                break;
                case Arena.ArenaMode.HALLOWEEN:
                    buttonsArena[i].gameObject.GetComponent<Image>().sprite = mapIconsButtons[0];
                    buttonSpriteSwaps.pressedSprite = mapIconsButtons[1];
                    buttonSpriteSwaps.disabledSprite = mapIconsButtons[2];
                    buttonsArena[i].spriteState = buttonSpriteSwaps;
                break;
                default:
                    buttonsArena[i].gameObject.GetComponent<Image>().sprite = mapIconsButtons[0];
                    buttonSpriteSwaps.pressedSprite = mapIconsButtons[1];
                    buttonSpriteSwaps.disabledSprite = mapIconsButtons[2];
                    buttonsArena[i].spriteState = buttonSpriteSwaps;
                break;
            }
        }

        ReloadMap();
    }

    /// <summary>
    /// Ponovno učitavanje mape.
    /// </summary>
    public void ReloadMap()
    {
        int starsCounter = 0;

        Dictionary<int, int> scores = myUser.arena.arenaScores;
        
        if (scores.Count == 0)
        {
            buttonsArena[0].interactable = true;
        }
        else
        {
            // One more than the score count, so the loop reaches the next playable level. For
            // example, 3 scores unlock buttons 0 to 3 and draw stars on buttons 0 to 2.
            int lastLevel = scores.Count + 1;

            if (myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
            {             
                var pumpkinState = myUser.PumpkinState;                
                if (pumpkinState != PumpkinState.Complete)
                {
                    // In Halloween mode the unlocked range stops at the current gate until the
                    // pumpkin is complete.
                    lastLevel = GameSettings.marbleweenGatePositions[(int)pumpkinState];
                }
            }

            for (int i = currentMapSegment.firstLevelInSegment; i < lastLevel; i++)
            {
                if(i > currentMapSegment.lastLevelInSegment)
                {
                    break;
                }
				// Buttons from index 25 on are never unlocked by this loop.
				if (i == 25) {
					break;
				}
                var buttonToSet = buttonsArena[i];

                buttonToSet.interactable = true;

                // The next playable level is made interactable but has no score, so no stars are
                // set for it.
                if (i == scores.Count)
                {
                    break;
                }

                // Score keys start at 1 and level ids in MetaData start at 1, hence the +1 and -1.
                // Stars are checked in threshold order and stop at the first one missed, so lit
                // stars are always contiguous from the first.
                for (int j = 0; j < 3; j++)
                {                   
                    if (scores[i + 1] >= MetaData.allLevels[myUser.arena.levels[i]-1].scoreStars[j])
                    {
                        buttonToSet.gameObject.transform.GetChild(j).transform.GetComponent<Image>().enabled = true;
                        starsCounter++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Pokrecemo korutinu da se svake sekunde poziva metoda.
    /// </summary>
    public void StartEverySecondCoroutine()
    {
        StartCoroutine(CheckEverySecond());
    }

    /// <summary>
    /// Ako je arena prvi put otvorena, sravnjujemo od čega je sve popup dobro pozivamo to
    /// metodu samo prvi put
    /// </summary>
    public void FirstEntering() //samo se poziva na startu skripte.
    {
        // The queue is static and built once. Items that are dequeued are gone for good, so each
        // check runs at most once per session.
        if (firstEnteringCheckPopups == null)
        {
            firstEnteringCheckPopups = new Queue<CheckPopup>();
            //stavljamo prioritet u redosled, prvo proveravamo da li je arena aktivna
            firstEnteringCheckPopups.Enqueue(CheckArenaActivation);
        }

        CheckFirstEnteringPopups();
    }

    /// <summary>
    /// Metoda koja aktivira arenu sa zakazaivanjem korutine za odbrojavanje
    /// </summary>
    public void ActivateArena()
    {
        arenaRoot.SetActive(true);
        StartCoroutine(checkingArenaTime);
    }

    /// <summary>
    /// Proveravamo da li je arena aktivna
    /// </summary>
    /// <returns></returns>
    bool CheckArenaActivation()
    {
        switch (myUser.arena.State)
        {
            case Arena.ArenaState.READY:
            case Arena.ArenaState.ACTIVE:
                ActivateArena();
                break;
            case Arena.ArenaState.INACTIVE:
                EndArena(); // obavestavmo igraca da je arena zavrsena
                break;
        }
        // Chests are checked only when no move animation is playing and the arena has not reached
        // its end date.
        if (!playMovingPlayerAnimation && DateTime.Now < myUser.arena.endDate)
        {
            //proveravamo sandusug
            CheckTreasureChests();
        }
        return true;
    }

    /// <summary>
    /// Prikazujemo Arenu sa zakasnjenjem od pola sekunde
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowArenaTreasuresPopupCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        SingletonePopupMain.Instance.ShowArenaTreasuresPopup(ArenaTreasuresPopup.ArenaState.ACTIVE);
    }

    /// <summary>
    /// Obavestavamo igraca da je arena zavrsena
    /// </summary>
    public void EndArena()
    {
        if (!playMovingPlayerAnimation)
	        ShowArenaEndPopup(ArenaTreasuresPopup.ArenaState.FAILED);
    }

    /// <summary>
    /// Prikazuje prozor za zavrsetak arene
    /// </summary>
    /// <param name="state"></param>
    public void ShowArenaEndPopup(ArenaTreasuresPopup.ArenaState state = ArenaTreasuresPopup.ArenaState.FAILED)
    {
        SingletonePopupMain.Instance.ShowArenaTreasuresPopup(state);
      
        SaveLoadData.Instance.SaveUserDataInstance("arena_end", true);
    }

    /// <summary>
    /// Zatvaramo potenijalne sanduke
    /// </summary>
    public void EndTreasureChests()
    {
        foreach (var chest in chestsList)
        {
            chest.SetActive(false);
            Destroy(chest);
        }
        StopCoroutine(checkingTreasureChestsTime);
        treasureChestsRoot.SetActive(false);
        SaveLoadData.Instance.SaveUserDataInstance("Arena_Chest_Completed!", true);
    }

    /// <summary>
    /// Prvo proveravamo status da li je treba da otvorimo splash ili prikze rezultata
    /// </summary>
    /// <returns></returns>
    bool CheckTreasureChests()
    {
        if (myUser.arena.arenaChests.state == TreasureChests.State.INACTIVE)
        {
            ActivateTreasureChests();
            return true;
        }

        if (myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
        {
            // In Halloween mode the pumpkin button decides about chest unlocks, and the
            // opened-chest reward check below is skipped.
            return pumpkinButton.CheckUnlockChests();
        }

        if (myUser.arena.arenaChests.state != TreasureChests.State.INACTIVE && ArenaTreasures.CheckTreasuresOppened())
        {
            // The number of chests already opened is used as the index of the chest whose rewards
            // are shown.
            var numOfChest = ArenaTreasures.GetNumberOfOppenedTreasureChests();
            Chest chestInScreen = myUser.arena.arenaChests.chests[numOfChest];
            SingletonePopupMain.Instance.ShowArenaChestRewardPopup(chestInScreen.rewards, chestInScreen.rewardAmounts, numOfChest);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Dodajemo u listu kutije kao objekti
    /// </summary>
    private void SetTreasureChestsList()
    {
        int arenaModeIndex = (int)myUser.arena.arenaMode;
        switch (myUser.arena.arenaMode)
        {
            case Arena.ArenaMode.STANDARD:
                for (int i = 0; i < Arena.GetNumberOfChests(arenaModeIndex); i++)
                {
                    chestsList.Add(chestsStandard[i]);
                }
                break;
            case Arena.ArenaMode.HALLOWEEN:
                for (int i = 0; i < Arena.GetNumberOfChests(arenaModeIndex); i++)
                {
                    chestsList.Add(chestsHalloween[i]);
                }
                break;
            case Arena.ArenaMode.VALENTINE:
            case Arena.ArenaMode.HARD:
                for (int i = 0; i < Arena.GetNumberOfChests(arenaModeIndex); i++)
                {
                    chestsList.Add(chestsValentine[i]);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Kreiramo dugmice za otvaranje  sandukova
    /// </summary>
    private void SetTreasureChests()
    {
        if (myUser.arena.arenaChests.state == TreasureChests.State.ACTIVE)
        {
            ArenaTreasures.SetTreasureChests(false);// da li je prozor za rezultat vec prikazan
        }
    }

    /// <summary>
    /// Kreiramo sandukove o poziciji
    /// </summary>
    public void CreateChests()
    {
        // This needs chestsList and the chest coordinates to hold at least numberOfChests entries.
        // Opened chests show their second child instead of the first.
        for (int i = 0; i < ArenaTreasures.numberOfChests; i++)
        {
            var chest = chestsList[i];
            if (myUser.arena.arenaChests.chests[i].opened)
            {
                chest.transform.GetChild(0).gameObject.SetActive(false);
                chest.transform.GetChild(1).gameObject.SetActive(true);
            }

            chest.transform.SetParent(chestsRoot.transform);
            chest.transform.localPosition = ArenaTreasures.chestCoordinates[i];
            StartCoroutine(CreateChestsCoroutine(chest));
        }
    }

    /// <summary>
    /// Otvaranje sanduka sa random pauzom izmedju izmedju
    /// </summary>
    /// <param name="chest"></param>
    /// <returns></returns>
    public IEnumerator CreateChestsCoroutine(GameObject chest)
    {
        // A random start delay between 0 and 1 second keeps the chests' idle animations out of
        // step.
        yield return new WaitForSeconds(Random.Range(0f, 1f));
        chest.transform.GetChild(0).GetComponent<Animator>().Play("IdleTreasureChestMapAnimation");
    }

    /// <summary>
    /// Postavljanje mogucnosti daobijanja blaga
    /// </summary>
    public void ActivateTreasureChests()
    {
        ArenaTreasures.ActivateTreasures();
    }

    /// <summary>
    /// Provera redosleda prikazivanja prozora
    /// </summary>
    public void CheckFirstEnteringPopups()
    {
        while (firstEnteringCheckPopups.Count != 0)
        {
            // This stops at the first check that returns true. Checks still in the queue wait for
            // a later call.
            if (firstEnteringCheckPopups.Dequeue().Invoke()) return;
        }
    }

    /// <summary>
    /// Proverava da je arena prazna i nema potrebe da se vide poslednji nivoi
    /// </summary>
    private void CheckLastLevelPassed()
    {
        if (isLastLevelPassed)
        {
            isLastLevelPassed = false;
        }
    }

    /// <summary>
    /// Provera da li je treba da se prikaze jedan od popupova MoreLives ili SpecijalnaPonuda
    /// </summary>
    void CheckShowMoreLivesOrSpecialOfferPopup()
    {
        if (showingMoreLivesPopup)
        {
            SingletonePopupMain.Instance.ShowMoreLivesPopup("Pop_lvlFailed");
        }
        else if (showingMoreLivesPopup && showingSpecialOfferPopup)
        {
            SingletonePopupMain.Instance.ShowMoreLivesPopup("Pop_lvlFailed");
        }
        else if (showingSpecialOfferPopup)
        {
            SingletonePopupMain.Instance.ShowSpecialOfferPopup();
        }
    }

    /// <summary>
    /// Postavljanje background mape.
    /// </summary>
    private void SetMapBackground()
    {
        var lastPlayedLvl = GetLastPlayedLevel();

        SetBackgroundChildsPos();

        try
        {
            // If lastPlayedLvl is outside the button array, the exception is swallowed and the map
            // keeps its current position.
            if (playMovingPlayerAnimation || buttonsArena[lastPlayedLvl] == null)
            {
                var xCordinate = playerBox.transform.localPosition.x;
                SetMapBkgXPosition(xCordinate);
            }
            else
            {
                var xCordinate = buttonsArena[lastPlayedLvl].gameObject.transform.localPosition.x;
                SetMapBkgXPosition(xCordinate);
            }
        }
        catch { }
    }

    public static int GetLastPlayedLevel()
    {
        // -1 means not yet known, so the value is filled from the score count on first use.
        if (lastPlayedLevel == -1)
        {
            lastPlayedLevel = myUser.arena.arenaScores.Count;
        }

        var lastPlayedLvl = lastPlayedLevel;
        // With every level done, the count points one past the end, so it is clamped to the last
        // index.
        if (lastPlayedLvl == myUser.arena.levels.Count)
        {
            lastPlayedLvl--;
        }

        return lastPlayedLvl;
    }





    #region TIME -------------------------------------

    /// <summary>
    /// Provera prijava
    /// </summary>
    public void CheckFbLogin()
    {
        if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
        {
            SetUserImageInPlayerBox();
            SetUserNameInPlayerBox();
            SetFriendsAvatar();
        }
    }

    /// <summary>
    /// Svake sekunde poziva metodu.
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckEverySecond()
    {
        while(true)
        {
            CheckingTimeOfLives();

            if(!friendSet && SetFriendHighScoreList())
            {
                friendSet = true;
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Proveranje isteka arene.
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckArenaTimeLeft()
    {
        arenaRoot.SetActive(true);

        DateTime dateNow = DateTime.Now;
        DateTime dateExpire = myUser.arena.endDate;

        // The remaining time is computed once and then reduced by one second per tick. A late
        // frame or a paused app makes it drift from the real clock until the scene reloads.
        TimeSpan duration = dateExpire.Subtract(dateNow);

        while(true)
        {
            ArenaTimeLeft(duration);
            duration = duration.Subtract(new TimeSpan(0, 0, 1));

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Prikazujemo tekst za koje vreme se arena zavrsava
    /// </summary>
    /// <param name="duration"></param>
    public void ArenaTimeLeft(TimeSpan duration)
    {
        var seconds = duration.TotalSeconds;

        // At 86400 seconds (1 day) and above, days, hours and minutes are shown. From 3600
        // seconds, hours, minutes and seconds. From 60 seconds, minutes and seconds. Below that,
        // only seconds.
        if (seconds > 86400) // more then 1 day
        {
            arenaTime.text = duration.Days + Language.Get("date_format_day") + " : " + duration.Hours + Language.Get("date_format_hour") + " : " + duration.Minutes + Language.Get("date_format_minute");
        }
        else if (seconds >= 3600 && seconds <= 86400) // less then one day, but more then one hour
        {
            arenaTime.text = duration.Hours + Language.Get("date_format_hour") + " : " + duration.Minutes + Language.Get("date_format_minute") + " : " + duration.Seconds + Language.Get("date_format_secunde");
        }
        else if (seconds >= 60 && seconds <= 3600) // less then one hour, but more than one minute
        {
            arenaTime.text = duration.Minutes + Language.Get("date_format_minute") + " : " + duration.Seconds + Language.Get("date_format_secunde"); 
        }
        else if (seconds >= 0 && seconds <= 60) // 60 seconds left
        {
            arenaTime.text = duration.Seconds.ToString() + Language.Get("date_format_secunde"); 
        }
        else // time over
        {
            if (!playMovingPlayerAnimation)
                Arena.CheckArenaEnd();

            StopCoroutine(checkingArenaTime);
            arenaRoot.SetActive(false);
        }
    }

    /// <summary>
    /// Određuje segment mape na kom bi se trenutni igrač mogao naći.
    /// </summary>
    /// <returns></returns>
    public int GetCurrentMapPart(int level = 0)
    {
        int partNumber = 1;
        int lastPlayedLvl = 0;

        if(level == 0)
        {
            lastPlayedLvl = GetLastPlayedLevel();
        }
        else
        {
            lastPlayedLvl = level;
        }

        // The thresholds are searched from the last one down. The first one reached gives part i +
        // 2, and a level below every threshold gives part 1.
        for(int i = GameSettings.mapLevelParts.Count - 1; i >= 0; i--)
        {
            if(lastPlayedLvl >= GameSettings.mapLevelParts[i])
            {
                partNumber = i + 2;
                break;
            }
        }

        return partNumber;
    }

    /// <summary>
    /// Proverava koliko vremena je protekljo da bi se dodao ziivot.
    /// </summary>
    public void CheckingTimeOfLives()
    {
		bool saveUserDataInstance = false;

        // Infinite lives replace the count and the timer text, and skip the refill logic
        // completely.
        if (myUser.InfinityArenaLivesPlayON())
        {
            buyLivesButton.interactable = false;
            timeLifeTxt.text = myUser.InfinityArenaLivesTimeLeft();
            lifesTxt.text = string.Empty;
            lifesInfinity.SetActive(true);
            return;
        }

        //  Diff between now and last time auto adding one live
        TimeSpan timeSpanOne = (DateTime.Parse(DateTime.Now.ToString()) - DateTime.Parse(myUser.Last5ArenaLivesTime));

        // Time in seconds from last auto adding live
        double timeInSeconds = timeSpanOne.TotalSeconds;
        // One life is added for each full 1800 seconds (30 minutes), up to 5. For example, 4000 s
        // elapsed with 3 lives adds 2 lives and moves the stored time forward by 3600 s.
        if (timeInSeconds > 1800 && myUser.GetUserArenaLives() < 5)
        {
            while (timeInSeconds > 1800)
            {
                timeInSeconds -= 1800;
                if(myUser.GetUserArenaLives() < 5)
                {
                    // The stored time moves forward by whole intervals instead of being reset to
                    // now, so the part of an interval already waited carries over to the next
                    // life.
                    myUser.Last5ArenaLivesTime = DateTime.Parse(myUser.Last5ArenaLivesTime).AddSeconds(1800).ToString();
                    myUser.AddUserArenaLives(SingletoneAnalytics.EnumEventLifeGet.Time, 1);
                    saveUserDataInstance = true;
                }
                else
                {
                    break;
                }
            }
            showingMoreLivesPopup = false;
        }

        if (myUser.GetUserArenaLives() < 5)
        {
            // This uses the original elapsed time, not the reduced value. For example, 4000 s
            // leaves 400 s, and the display shows 1400 s, which is 23:20.
            timeInSeconds = timeSpanOne.TotalSeconds;
            while (timeInSeconds > 1800)
            {
                timeInSeconds -= 1800;
            }
            timeInSeconds = 1800 - timeInSeconds;
            TimeSpan myTime = TimeSpan.FromSeconds(timeInSeconds);
            // Ticks are turned into a DateTime only to format mm:ss. The value is always at most
            // 1800 s, so no hours are lost.
            timeLifeTxt.text = (new DateTime(myTime.Ticks)).ToString("mm:ss");

			// The seconds until lives are full: the current countdown plus 1800 for each further
			// missing life. For example, 3 lives with 1400 s left gives 1400 + 1800 = 3200.
			livesNotificationTime = timeInSeconds + 1800 * (4 - myUser.GetUserArenaLives());
        }
        else
        {
            timeLifeTxt.text = Language.Get("lives_full");
			livesNotificationTime = 0;
        }

        // Buying lives is offered only at exactly zero lives.
        if (myUser.GetUserArenaLives() == 0)
        {
            buyLivesButton.interactable = true;
        }
        else
        {
            buyLivesButton.interactable = false;
        }

        lifesTxt.text = myUser.GetUserArenaLives().ToString();
        lifesInfinity.SetActive(false);

		if (saveUserDataInstance)
			SaveLoadData.Instance.SaveUserDataInstance("LifeAddedOnStart");
    }

    /// <summary>
    /// Cekanjem svaki nivo poklona, uvecava i dopusta click za idg level
    /// </summary>
    /// <param name="counter">trenutni poklon koji se upravo otvara</param>
    /// <param name="isNext">da li je sledeci poklon u liniji za otvaranje, ima pravo da pulsira</param>
    /// <returns></returns>
    IEnumerator PlayTreasureLoop(int counter, bool isNext)
    {
        yield return new WaitForSeconds(Random.Range(0f,4.0f));
        if(isNext) //pokaze click za idg nivo
            treasuresOnMap[counter].transform.GetChild(0).GetComponent<Animator>().SetTrigger("startShake");
    }

    #endregion TIME ----------------------------------

    //-----------------------------------------------------------------------------------

    /// <summary>
    /// Otvaranje levela. (Proverava da li trenutno može da se otvori nivo)
    /// </summary>
    /// <param name="level"></param>
    public void LoadLevel(int level)
    {
        SingletoneAnalytics.Instance.EvFbSelectLevel();
        // At zero lives, the lives popup opens instead of the level.
        if (myUser.GetUserArenaLives() == 0)
        {
            SingletonePopupMain.Instance.ShowMoreLivesPopup("SelectLevel");
        }
        else
        {
            SingletonePopupMain.Instance.ShowLevelPlayPopup(level, "SelectLevel");
        }
    }

    //-----------------------------------------------------------------------------------

    /// <summary>
    /// Metoda koja setuje igracevo ime u playerBox-u.
    /// </summary>
    void SetUserNameInPlayerBox()
    {
        playerBox.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = myUser.FBName;
    }

    /// <summary>
    /// Metoda koja setuje igracevu sliku ili avatar u playerBox-u.
    /// </summary>
    void SetUserImageInPlayerBox()
    {
        playerBox.transform.GetChild(0).GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = myUser.FBProfileImage;
    }

    //-----------------------------------------------------------------------------------

    public void SetFriendsAvatar()
    {
        if (!myUser.arena.HighscoreFriends())
        {
            return;
        }

        for (int i = 0; i < myUser.ListFBUFrindsUsingApp.Count; i++)
        {
            var lastPlayedLevelFriend = myUser.ListFBUFrindsUsingApp[i].ArenaScores.Count ;
            // Friends whose progress falls outside this segment are skipped. The +1 still allows a
            // friend who has scored every level.
            if (lastPlayedLevelFriend > currentMapSegment.lastLevelInSegment+1 || lastPlayedLevelFriend < currentMapSegment.firstLevelInSegment)
            {
                continue;
            }

            // The object name acts as a key. When the friends-loaded event fires again, avatars
            // that already exist are not created twice.
            if (GameObject.Find("FrinedAvatar" + myUser.ListFBUFrindsUsingApp[i].FBID))
            {
                continue;
            }

            int sameLevel = 0;
            int prethodni = 0;
            // This counts earlier friends on the same level and remembers the last one found. Only
            // the first two friends on a level get avatars; a third or later one is not placed.
            for (int j = 0; j < myUser.ListFBUFrindsUsingApp.Count; j++)
            {
                if (i == j)
                {
                    break;
                }
                if (myUser.ListFBUFrindsUsingApp[j].ArenaScores.Count == lastPlayedLevelFriend)
                {
                    prethodni = j;
                    sameLevel++;
                }
            }

            float x, y;

            if (lastPlayedLevelFriend < myUser.arena.levels.Count)
            {
                x = buttonsArena[lastPlayedLevelFriend].transform.localPosition.x - 4f;
                y = buttonsArena[lastPlayedLevelFriend].transform.localPosition.y + 115f;
            }
            else
            {
                x = buttonsArena[lastPlayedLevelFriend - 1].transform.localPosition.x - 4f;
                y = buttonsArena[lastPlayedLevelFriend - 1].transform.localPosition.y + 115f;
            }

            switch (sameLevel)
            {
                case 0:
                    GameObject friend = Instantiate<GameObject>(prefabFriendAvatar);
                    friend.name = "FrinedAvatar" + myUser.ListFBUFrindsUsingApp[i].FBID;
                    friend.transform.SetParent(friendAvatarRoot);
                    friend.transform.localScale = new Vector3(1, 1, 1);
                    friend.transform.localPosition = new Vector3(x, y);
                    friend.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = myUser.ListFBUFrindsUsingApp[i].ProfilePictureSprite;
                    break;
                case 1:
                    GameObject frind = Instantiate<GameObject>(prefabFriendAvatar);
                    frind.name = "FrinedAvatar" + myUser.ListFBUFrindsUsingApp[i].FBID;
                    frind.transform.SetParent(friendAvatarRoot);
                    frind.transform.localScale = new Vector3(1, 1, 1);
                    frind.transform.localPosition = new Vector3(x, y);
                    frind.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = myUser.ListFBUFrindsUsingApp[i].ProfilePictureSprite;
                    GameObject prev = GameObject.Find("FrinedAvatar" + myUser.ListFBUFrindsUsingApp[prethodni].FBID);
                    // The second avatar on a level pushes the earlier one 28 units up and right,
                    // so both stay visible.
                    prev.transform.localPosition += new Vector3(28f, 28f);
                    break;
            }

        }
    }

    //-----------------------------------------------------------------------------------

    /// <summary>
    /// Dodajemo scene u listu i sortiramo
    /// </summary>
    void  SortHighScoreList()
    {
        sortedHighscoreList = new List<FBUser>(myUser.ListFBUFrindsUsingApp);
        int ukupnoScenaMene = 0;
        foreach(KeyValuePair<int,int> kvp in myUser.arena.arenaScores)
        {
            ukupnoScenaMene += kvp.Value;
        }

        // The player is added under the id "me", which FindIndex uses below. The player's total is
        // the sum of all their arena scores.
        sortedHighscoreList.Insert(0, new FBUser("me", myUser.FBName.Equals(String.Empty) ? "me" : myUser.FBName, string.Empty, true, myUser.FBProfileImage, new Dictionary<int, int>(),new Dictionary<int, int>(), ukupnoScenaMene));
        sortedHighscoreList = sortedHighscoreList.OrderByDescending(o => o.ArenaTotalScore).ToList();                           
	}

    /// <summary>
    /// Podesavanja strane sa rezultatima
    /// </summary>
    /// <returns></returns>
    bool SetFriendHighScoreList()
    {
        
        if (!myUser.arena.HighscoreFriends() || (SingletoneFacebook.fbInstance.IsFbLoggedIn() && !SingletoneFacebook.fbInstance.cylevexFriendsLoaded))
        {
            highscoreDots.SetActive(false);
            highscoreRoot1.SetActive(false);
            highscoreRoot2.SetActive(false);
            return false;
        }
        highscoreDots.SetActive(true);
        highscoreRoot1.SetActive(true);
        highscoreRoot2.SetActive(true);

        var numOfScenes = scorePrefabs.Count;

        // When there are fewer friends than slots minus the player's own, random friends fill the
        // list.
        if (myUser.ListFBUFrindsUsingApp.Count < numOfScenes - 1)
        {
            SingletoneFacebook.fbInstance.SetRandomFriends();
        }

        SortHighScoreList();

        var currentPlayerIndex = sortedHighscoreList.FindIndex(p => p.FBID == "me");
        // When the player ranks in the top 8, the first numOfScenes entries are shown directly.
        // This needs the sorted list to be at least as long as scorePrefabs.
        switch (currentPlayerIndex)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
                highscoreRoot2.transform.localPosition = new Vector2(highscoreRoot1.transform.localPosition.x + highscoreRoot1.GetComponent<RectTransform>().rect.width, highscoreRoot2.transform.localPosition.y);
                highscoreDots.SetActive(false);
                for (int i = 0; i < numOfScenes; i++)
                {
                    scorePrefabs[i].user = sortedHighscoreList[i];
                    scorePrefabs[i].rank = i + 1;
                    scorePrefabs[i].SetData();
                }
                break;
            case -1:
                CylevexDebug.Log("nije me nasao u listi?!?!?");
                break;
            default:
                // Otherwise the top 3 are shown first, followed by a window around the player.
                for (int i = 0; i < 3; i++)
                {
                    scorePrefabs[i].user = sortedHighscoreList[i];
                    scorePrefabs[i].rank = i + 1;
                    scorePrefabs[i].SetData();
                }

                // The window covers two places on each side of the player and shifts up near the
                // end of the list. For example, with 20 entries and the player at index 19, it
                // shows indexes 15 to 19.
                int tempI = currentPlayerIndex - 2;
                int maxI = currentPlayerIndex + 2;

                if(currentPlayerIndex == sortedHighscoreList.Count - 1)
                {
                    tempI = currentPlayerIndex - 4;
                    maxI = currentPlayerIndex - 0;
                }
                else if (currentPlayerIndex == sortedHighscoreList.Count - 2) 
                {
                    tempI = currentPlayerIndex - 3;
                    maxI = currentPlayerIndex + 1;
                }


                for (int i = tempI, j = 3; i <= maxI && j < numOfScenes; j++, i++)
                {
                    scorePrefabs[j].user = sortedHighscoreList[i];
                    // Rank is the list index plus 1, so it counts from 1.
                    scorePrefabs[j].rank = i + 1;
                    scorePrefabs[j].SetData();
                }
                break;
        }

        return true;
    }

    //-----------------------------------------------------------------------------------
    //-----------------------------------------------------------------------------------

    /// <summary>
    /// Resetujemo pozicije child-ova.
    /// </summary>
    void SetBackgroundChildsPos()
    {
        foreach (Transform mapsBkg in mapScrollContainer.transform)
        {
            // GetMapDifferenceByLevel always returns 0, so every child ends up at x = 0.
            mapsBkg.transform.localPosition = new Vector3(-1.0f * GetMapDifferenceByLevel(GetLastPlayedLevel()), mapsBkg.transform.localPosition.y);
        }
    }

    /// <summary>
    /// Dobavljjanje payera poslednjeg pogodjenog polja.
    /// </summary>
    /// <param name="levelNum"></param>
    /// <returns></returns>
    private float GetMapDifferenceByLevel(int levelNum)
    {
        return 0f;
    }
        
    /// <summary>
    /// Pomera mapu tako da zadata x koordinata bude vidljiva na ekranu.
    /// </summary>
    /// <param name="xCordinate"></param>
    public void SetMapBkgXPosition(float xCordinate)
    {
		if (myUser.arena.arenaMode == Arena.ArenaMode.HARD) {
			// In HARD mode the view always centers on the second level button, whatever position
			// is passed in.
			xCordinate = buttonsArena[1].gameObject.transform.localPosition.x;
		}
		
		float mapXPosition = xCordinate - GetMapDifferenceByLevel(GetLastPlayedLevel());

        float screenWidht = scrolViewPosition.GetComponent<RectTransform>().rect.width;
        Vector3 newPosition = new Vector3(-screenWidht / 2f , mapScrollContainer.transform.localPosition.y, 0);

        // The map scrolls only when the target is past half a screen. Past the far end it clamps
        // so the right edge of the map meets the right edge of the screen.
        if (mapXPosition > screenWidht / 2f)
        {
            float xPos;
            // krajnja polja
            if (mapXPosition < mapScrollContainer.GetComponent<RectTransform>().rect.width - screenWidht/2f)
            {
                // The target is centered with a further 13-unit shift.
                xPos = mapXPosition - 13f - screenWidht / 2f;
            }
            else
            {
                xPos = mapScrollContainer.GetComponent<RectTransform>().rect.width - screenWidht;
            }
            Vector3 offset = new Vector3(xPos, 0, 0); 
            mapScrollContainer.transform.localPosition =  newPosition - offset;
        }
    }

    public void CreateFlyingCoins(int goldAdded)
    {
        int numOfCoins = goldAdded;
        // No more than 7 coins fly. For example, 20 gold gives 7 coins of 3 each, and the 21 that
        // adds up to is capped at the user's real gold.
        if (goldAdded > 7)
        {
            numOfCoins = 7;
        }

        object[] obj = {goldAdded, numOfCoins};
        
        for (int i = 0; i < numOfCoins;i++ )
        {
            // The coroutine is started by name so it can be passed the object array.
            StartCoroutine("CreateFlyingCoinsAnim", obj);
        }
    }

    private IEnumerator CreateFlyingCoinsAnim(object[] parms)
    {
        int goldAdded = Convert.ToInt32(parms[0]);
        int numOfCoins = Convert.ToInt32(parms[1]);

        yield return new WaitForSeconds(Random.Range(0.1f, 1f));

        // Each coin waits a random delay between 0.1 and 1 second, so the coins do not appear
        // together.
        Instantiate(flyCoin);

        // nakon sto se monetice raspadnu uvecaj goldsTxt za toliko monete do ukupnog broja
        yield return new WaitForSeconds(3);


        // The running total is read back from the label text, so the label must hold a plain
        // integer.
        int goldOnMap =  Convert.ToInt32(goldsTxt.text);
        int addingPart = (int)Math.Round((goldAdded * 1.0f) / (numOfCoins * 1.0f));
        int newValue = goldOnMap + addingPart;

        // This keeps the display from going past the real balance because of rounding.
        if (newValue > myUser.Gold)
        {
            goldsTxt.text = myUser.Gold.ToString();
        }
        else
        {
            goldsTxt.text = newValue.ToString();
            
        }
	}

    //-----------------------------------------------------------------------------------

    /// <summary>
    /// Prikaz send zivota u zavisnosti od uslova.
    /// </summary>
    /// <param name="showAllFriends">Pokazuje sve prijatelje.</param>
    /// <param name="showCylevexFriends">Pokazuje cylevex prijatelje.</param>
    /// <param name="sendLives">Posalji po drustvenoj mrezi opciji.</param>
    /// <param name="isInviteTabActive">aktivan je invite tab</param>
    /// <param name="automaticOpen">automatski otvaranje nakon pobede u levelu, da je false standardno se prikazuje u zavisnosti od prethodnog uslova</param>
    public void ShowSendLives(bool showAllFriends ,bool showCylevexFriends ,bool sendLives, bool isInviteTabActive, bool automaticOpen = false)
    {
        if(automaticOpen)
        {
            if(myUser.IsHaveAnyFriendToSendLives())
            {
                SingletonePopupMain.Instance.ShowSendLivesPopup(showAllFriends,showCylevexFriends,sendLives, isInviteTabActive);
            }
        }
        else
        {
            SingletonePopupMain.Instance.ShowSendLivesPopup(showAllFriends, showCylevexFriends, sendLives, isInviteTabActive);
        }
        
    }

    //-----------------------------------------------------------------------------------

    /// <summary>
    /// Resetuje arena zivote na maksimum.
    /// </summary>
    public void ResetArenaLives()
    {
        // Lives refill to 5, the refill timer restarts from now, and infinite lives are cleared.
        myUser.SetUserArenaLives(5);
        myUser.Last5ArenaLivesTime = DateTime.Now.ToString();
        myUser.InfinityArenaLivesPlayTimeEnd = DateTime.MinValue;
    }

    /// <summary>
    /// Event handler za dugme Pošalji živote.
    /// </summary>
    public void BtnSendLives()
    {
        // Sending lives needs both a Facebook login and a connection. Otherwise an info popup is
        // shown.
        if (SingletoneFacebook.fbInstance.IsFbLoggedIn() && Loading.CheckInternetConnectivity())
        {
            ShowSendLives(false, true, true, false,false);
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"));
        }
    }

    /// <summary>
    ///Provera konektivnosti.
    /// </summary>
    public void BtnConnectToFb()
    {
        SingletoneFacebook.fbInstance.CallFBLoginAndroid();
    }

    /// <summary>
    /// Provera drustvene mreze(fb).
    /// </summary>
    public void BtnShowInviteFriendsPopup()
    {
        if (Loading.CheckInternetConnectivity())
        {
            SingletoneFacebook.fbInstance.MobileInviteFriends();
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"));
        }
    }

    /// <summary>
    /// Pokazuje shop za vise zlata
    /// </summary>
    public void BtnBuyGold()
    {
        SingletonePopupMain.Instance.ShowShopPopupNew();
        SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_buyGold, null, "arena");

    }

    public void BtnShowMoreLives()
    {
        SingletonePopupMain.Instance.ShowMoreLivesPopup("Pop_play");
    }

    /// <summary>
    /// Prikazuje rangiranje
    /// </summary>
    public void BtnOpenLBPopup()
    {
        SingletonePopupMain.Instance.ShowLeaderbordPopup();
    }  

    /// <summary>
    /// Opciju za prikaz shopa
    /// </summary>
    public void BtnShowShopNew()
    {
        SingletonePopupMain.Instance.ShowShopPopupNew();
    }

    /// <summary>
    /// Opcija za ponovno prikazivanje u slucaju pauze
    /// </summary>
    public void btnShowTreasureChestsPopup()
    {
        SingletonePopupMain.Instance.ShowTreasureChestsPopup(ArenaTreasures.GetNumberOfOppenedTreasureChests());
    }

    //-----------------------------------------------------------------------------------

    #region Methods for showing popups 2.0

    /// <summary>
    /// Pokazuje Arene
    /// </summary>
    public void OpenArenaTreasuresPopup()
    {
        SingletonePopupMain.Instance.ShowArenaTreasuresPopup(ArenaTreasuresPopup.ArenaState.ACTIVE);
    }

    #endregion

    public void BackButton()
    {
        LoadingScene.LoadScene("SceneMap");
    }

    //-----------------------------------------------------------------------------------
    void OnEnable()
    {
        // These handlers are removed in OnDisable, so scene reloads do not stack duplicate
        // subscriptions.
        SingletoneFacebook.fbInstance.delegateLogIn += CheckFbLogin;
        SingletoneFacebook.fbInstance.delegateCylevexFriendsLoaded += SetFriendsAvatar;
        SingletoneFacebook.fbInstance.delegateAvatarLoaded += SetUserImageInPlayerBox;
    }

    void OnDisable()
    {
        // The Facebook singleton can already be gone during teardown, so unsubscribing is skipped
        // then.
        if(SingletoneFacebook.fbInstance != null)
        {
            SingletoneFacebook.fbInstance.delegateLogIn -= CheckFbLogin;
            SingletoneFacebook.fbInstance.delegateCylevexFriendsLoaded -= SetFriendsAvatar;
            SingletoneFacebook.fbInstance.delegateAvatarLoaded -= SetUserImageInPlayerBox;
        }
    }
}
