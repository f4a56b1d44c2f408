/*
 * Sets up one segment of the level map. LoadSegment reads the current map part from Map and
 * derives the segment's level range from GameSettings.mapLevelParts. It then wires the tagged
 * level buttons and the next/previous switch buttons to Map. SetTreasureChests and
 * SetQuestionMarks match scene objects to unlock entries by how many levels the user has scored.
 * EnableMapSwithcButtons then unlocks the switch buttons. Scene objects are ordered by the number
 * that follows a fixed-length prefix in their names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MapSegment : MonoBehaviour
{
    public Button[] buttonsMap;
    public GameObject[] treasuresOnMap;
    public GameObject[] questionMarksOnMap;
    public GameObject goToPrevButton;
    public GameObject goToNextButton;
    public int currentSegmentNumber;
    public int firstLevelInSegment;
    public int lastLevelInSegment;

    public float mapXCoordinateMin;
    public float mapXCoordinateMax;

    public void LoadSegment()
    {		
        int currentSegmetNumber = Map._instance.GetCurrentMapPart();

        // Parts are numbered from 1, and each entry acts as an exclusive end level. With entries
        // 20 and 40, part 1 covers levels 0–19 and part 2 covers levels 20–39.
        firstLevelInSegment = ((currentSegmetNumber - 2) < 0) ? 0 : GameSettings.mapLevelParts[currentSegmetNumber - 2];
        lastLevelInSegment = GameSettings.mapLevelParts[currentSegmetNumber - 1] - 1;

        FindSegmentLevelButtons();
        FindChangeSegmentButtons();
    }

    private void FindSegmentLevelButtons()
    {
        string levelButtonName = string.Empty;
        // The 9-character name prefix is cut off and the rest is sorted as an integer, so 10 comes
        // after 9; Convert.ToInt32 throws if the suffix is not a number.
        GameObject[] buttonsOnMap = GameObject.FindGameObjectsWithTag("LevelButton").OrderBy(go => Convert.ToInt32(go.name.Substring(9, go.name.Length-9))).ToArray();
        buttonsMap = new Button[buttonsOnMap.Length];
        for (int i = 0; i < buttonsOnMap.Length; i++)
        {
            levelButtonName = buttonsOnMap[i].name;
            levelButtonName = levelButtonName.Substring(9, levelButtonName.Length - 9);
            // Child 3 holds the label, which shows the button's number.
            buttonsOnMap[i].transform.GetChild(3).GetComponent<Text>().text = levelButtonName;
            buttonsMap[i] = buttonsOnMap[i].GetComponent<Button>();
            // Button numbers start at 1 while LoadLevel gets a 0-based index.
            LevelButtonActionListener(Convert.ToInt32(levelButtonName) - 1, buttonsMap[i]);
            // The i-th button in sorted order is looked up as level firstLevelInSegment + i.
            if (MetaData.allLevels[i+firstLevelInSegment].levelType == (int)MetaData.LEVEL_TYPE.ONLY_RECOVERING_MARBLES)
            {				
                GameObject spring_star_in_level = UnityEngine.Object.Instantiate(Map._instance.prefabPurpleStar, buttonsMap[i].transform);
                spring_star_in_level.transform.SetParent(buttonsMap[i].transform);
                // The star goes in at index 3, which pushes later children back and leaves
                // children 0–2 as the ones hidden below.
                spring_star_in_level.transform.SetSiblingIndex(3);
                // Any exception while scaling or placing the star is swallowed.
                try
                {
                    spring_star_in_level.transform.localScale = new Vector3(1f, 1f, 1f);
                    spring_star_in_level.transform.localPosition = new Vector3(0f, -28.6f, 0f);
                }
                catch
                {
					
                }
            }
            // Every button starts non-interactable, with its first three child images hidden.
            buttonsMap[i].interactable = false;

            for (int j = 0; j < 3; j++)
            {
                buttonsMap[i].gameObject.transform.GetChild(j).transform.GetComponent<Image>().enabled = false;
            }
        }
        // Runs after the loop, once every label has been set.
        ReorderText();
    }

    private void FindChangeSegmentButtons()
    {
        // GameObject.Find returns null when no object has that name, so a segment may lack either
        // switch.
        goToNextButton = GameObject.Find("SwitchNext");
        goToPrevButton = GameObject.Find("SwitchPrev");

        if (goToNextButton != null)
        {
            // The target part is one above or below the current part; SegmentButtonActionListener
            // compares it to the current part to choose the next or previous handler.
            SegmentButtonActionListener(Map._instance.GetCurrentMapPart() + 1, goToNextButton.GetComponentInChildren<Button>());
        }

        if (goToPrevButton != null)
        {
            SegmentButtonActionListener(Map._instance.GetCurrentMapPart() - 1, goToPrevButton.GetComponentInChildren<Button>());
        }
    }

    public void SetTreasureChests()
    {
        // Chest names have a 13-character prefix before their number.
        treasuresOnMap = GameObject.FindGameObjectsWithTag("TreasureChest").OrderBy(go => Convert.ToInt32(go.name.Substring(13, go.name.Length - 13))).ToArray();
        if (treasuresOnMap.Length == 0)
        {
            return;
        }
        // This is the 0-based number of the first chest in this scene. treasureCounter counts
        // every unlock entry, so treasureCounter - firstTreasureNumber indexes treasuresOnMap. If
        // the first chest here is number 4, the value is 3, and the fourth entry maps to index 0.
        int firstTreasureNumber = Convert.ToInt32(treasuresOnMap[0].name.Substring(13, treasuresOnMap[0].name.Length - 13)) - 1;

        Debug.Log(treasuresOnMap.Length);

        int treasureCounter = 0;
        bool isFirst = false;
        foreach (var item in GameSettings.treasureUnlocks)
        {
            // An entry keyed at or below the scored-level count is a chest already reached.
            if (item.Key <= myUser.LevelsScores.Count)
            {
                // While the moving-player animation is pending, the chest for the count just
                // reached is left unchanged.
                if (item.Key == myUser.LevelsScores.Count && Map.playMovingPlayerAnimation)
                {
                    StartCoroutine(PlayTreasureLoop(treasureCounter, false));
                    treasureCounter++;
                    continue;
                }
                if (treasureCounter - firstTreasureNumber >= 0 && treasureCounter - firstTreasureNumber < treasuresOnMap.Length)
                {
                    // A reached chest swaps its child 0 image for its child 1 image; the range
                    // check skips chests that are not in this scene.
                    treasuresOnMap[treasureCounter - firstTreasureNumber].transform.GetChild(0).GetComponent<Image>().enabled = false;
                    treasuresOnMap[treasureCounter - firstTreasureNumber].transform.GetChild(1).GetComponent<Image>().enabled = true;
                }
            }
            else
            {
                // The first entry beyond the user's progress gets the shake animation, after a
                // random delay.
                if (!isFirst)
                {
                    isFirst = true;
                    if (treasureCounter - firstTreasureNumber >= 0 && treasureCounter - firstTreasureNumber < treasuresOnMap.Length)
                    {
                        StartCoroutine(PlayTreasureLoop(treasureCounter - firstTreasureNumber, true));
                    }
                    treasureCounter++;
                    continue;
                }
            }
            StartCoroutine(PlayTreasureLoop(treasureCounter, false));
            treasureCounter++;
        }
    }

    public void SetQuestionMarks()
    {
        // Question mark names have a 17-character prefix before their number.
        questionMarksOnMap = GameObject.FindGameObjectsWithTag("QuestionMark").OrderBy(go => Convert.ToInt32(go.name.Substring(17, go.name.Length - 17))).ToArray();
        if (questionMarksOnMap.Length == 0)
        {
            return;
        }
        int firstQuestionMarkNumber = Convert.ToInt32(questionMarksOnMap[0].name.Substring(17, questionMarksOnMap[0].name.Length - 17)) - 1;

        int questionMarkCounter = 0;
        foreach (var item in GameSettings.questionMarkUnlocks)
        {
            if (item.Key <= myUser.LevelsScores.Count)
            {
                if (item.Key == myUser.LevelsScores.Count && Map.playMovingPlayerAnimation)
                {
                    questionMarkCounter++;
                    continue;
                }
                // The same offset mapping as for the chests applies here, with the same range
                // check.
                if (questionMarkCounter - firstQuestionMarkNumber >= 0 && questionMarkCounter - firstQuestionMarkNumber < questionMarksOnMap.Length)
                {
                    questionMarksOnMap[questionMarkCounter - firstQuestionMarkNumber].transform.GetChild(0).GetComponent<Image>().enabled = false;
                }
            }
            questionMarkCounter++;
        }
    }

    private IEnumerator PlayTreasureLoop(int counter, bool isNext)
    {
        // The float Range gives a 0–4 second delay, so chests do not all shake together.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0, 4f));
        if (isNext)
        {
            treasuresOnMap[counter].transform.GetChild(0).GetComponent<Animator>().SetTrigger("startShake");
        }
    }

    private void LevelButtonActionListener(int levelNum, Button button)
    {
        // Each call's levelNum is captured separately, so each button loads its own level.
        button.onClick.AddListener(() => Map._instance.LoadLevel(levelNum));       
    }

    private void SegmentButtonActionListener(int partNum, Button button)
    {
        // The lambdas capture this local.
        int localPartNum = partNum;

        if (localPartNum > Map._instance.GetCurrentMapPart())
            button.onClick.AddListener(() => Map._instance.btnSwitchToNextMapPart(localPartNum));
        else
            button.onClick.AddListener(() => Map._instance.btnSwitchToPrevMapPart(localPartNum));
    }

    public void EnableMapSwithcButtons()
    {
        if (goToNextButton != null)
        {
            // The next switch unlocks once the scored count reaches this segment's end entry; with
            // entry 20 for segment 1, 20 scored levels are needed.
            if (myUser.LevelsScores.Count >= GameSettings.mapLevelParts[this.currentSegmentNumber - 1])
            {
                goToNextButton.transform.GetChild(0).GetComponent<Button>().interactable = true;

                // With a gate in this part, child 1 is shown, child 0's image is hidden, and the
                // click is also wired to the button nested under child 1's child 2.
                if (myUser.IsGateInThisPart(currentSegmentNumber))
                {
                    goToNextButton.transform.GetChild(1).gameObject.SetActive(true);
                    goToNextButton.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    SegmentButtonActionListener(Map._instance.GetCurrentMapPart() + 1, goToNextButton.transform.GetChild(1).GetChild(2).GetComponentInChildren<Button>());
                }
                else
                {
                    goToNextButton.GetComponent<Animator>().SetBool("active", true);
                }
            }
            else
            {
                // Without enough progress, the next switch is hidden entirely.
                goToNextButton.SetActive(false);
            }
        }
        if (goToPrevButton != null)
        {
            // The previous switch is always enabled.
            goToPrevButton.transform.GetChild(0).GetComponent<Button>().interactable = true;
            goToPrevButton.GetComponent<Animator>().SetBool("active", true);
        }
    }

    public void SetLevelButtonsScale()
    {
        for (int i = 0; i < this.buttonsMap.Length; i++)
        {
            buttonsMap[i].gameObject.transform.localScale = new Vector2(0.9f,0.9f);
        }
    }

    public void ReorderText()
    {
        for (int i = 0; i < this.buttonsMap.Length; i++)
        {
            // SetParent appends each label as the parent's last child while keeping its world
            // position by default, so in UI draw order it renders above the preceding buttons.
            buttonsMap[i].GetComponentInChildren<Text>().transform.SetParent(buttonsMap[i].transform.parent);
        }
    }

}
