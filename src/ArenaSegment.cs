/*
 * Collects every object tagged LevelButton and sorts them by the number in their names. It labels
 * each button with that number, wires its click to load the matching zero-based level, and leaves
 * it locked with its first three child images hidden. The scale and label methods work on
 * buttonsMap, so LoadSegment must run before them.
 */
using System;
using System.Collections;
using System.Linq;
using SkaterSounds;
using TheNextFlow.UnityPlugins;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class ArenaSegment : MonoBehaviour
{
    public Button[] buttonsMap;
    public GameObject[] treasuresOnMap;
    public GameObject[] questionMarksOnMap;
    
    [Space, SerializeField] public GameObject goToPrevButton, goToNextButton;
    

    public int currentSegment, firstLevelInSegment, lastLevelInSegment;

    public void LoadSegment()
    {

        firstLevelInSegment = 0;
            
        
        FindSegmentLevelButtons();
    }
    
    
    private void FindSegmentLevelButtons()
    {
        string levelNumText = string.Empty;
        
        // Sorts numerically on the name text after its first nine characters, so a suffix of 10
        // lands after 9 rather than after 1. A shorter name or a non-numeric suffix throws.
        GameObject[] allLevelButtons = (from go in GameObject.FindGameObjectsWithTag("LevelButton") orderby Convert.ToInt32(go.name.Substring(9,go.name.Length-9)) select go).ToArray();
        buttonsMap = new Button[allLevelButtons.Length];
          

          for (int i = 0; i < allLevelButtons.Length; i++)
        {
            levelNumText = allLevelButtons[i].name;
        
            levelNumText = levelNumText.Substring(9, levelNumText.Length-9);
            
            allLevelButtons[i].transform.GetChild(3).GetComponent<Text>().text = levelNumText;

            buttonsMap[i] = allLevelButtons[i].GetComponent<Button>();
            // A button whose suffix is 1 loads level 0, so the numbers shown are one-based and the
            // LoadLevel indices are zero-based.
            LevelButtonActionListener(Convert.ToInt32(levelNumText)-1, buttonsMap[i]);
            buttonsMap[i].interactable = false;

            for (int j = 0; j < 3; j++)
            {
                buttonsMap[i].gameObject.transform.GetChild(j).transform.GetComponent<Image>().enabled = false;
            }
        }
    }

    private IEnumerator PlayTreasureLoop(int counter, bool isNext)
    {
        // A random delay of up to four seconds staggers the shakes. When isNext is false the wait
        // still runs but nothing shakes.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f,4.0f));
        if (isNext)
        {
            treasuresOnMap[counter].transform.GetChild(0).GetComponent<Animator>().SetTrigger("startShake");
        }
    }

    private void LevelButtonActionListener(int levelNum, Button button)
    {
        int level = levelNum;
        
        button.onClick.AddListener(() => {
            SceneArena._instance.LoadLevel(level);           
        });
    }

    public void SetLevelButtonsScale()
    {
        for (int i = 0; i < buttonsMap.Length; i++)
        {
            buttonsMap[i].gameObject.transform.localScale = new Vector2(0.9f, 0.9f);
        }
    }

    public void ReorderText()
    {
        for (int i = 0; i < buttonsMap.Length; i++)
        {
            // Moving the first active Text under the button's parent keeps the label out of later
            // changes to the button's own transform, such as the 0.9 scale.
            buttonsMap[i].GetComponentInChildren<Text>().transform.SetParent(buttonsMap[i].transform.parent);
        }
    }

}
