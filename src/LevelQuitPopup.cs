/*
 * Confirms leaving a level in progress. Start chooses what the player is told they will lose:
 * pumpkins in a Halloween arena, an egg in other arena modes, a heart outside the arena.
 * GoToBackToMainMenu takes a life, logs a failed level, plays the out animation and stores a scene
 * change in closeAction. OnClosePopup runs that action and then HideLevelQuitPopup, so the popup
 * is hidden whether the player quit or dismissed it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelQuitPopup : Popup
{
    /// <summary>
    /// Stays null unless GoToBackToMainMenu ran, so a plain dismiss only hides the popup.
    /// </summary>
    private System.Action closeAction;

    public GameObject brokenhearth;
    public GameObject brokenEgg;
    public GameObject brokenPumpkin;

    public Text brokenPumpkinText;
    public Text youWillLoseText;

	// Use this for initialization
	void Start ()
    {
		// Start runs once per instance, so these texts reflect the mode at the moment the popup is
		// first activated.
		if(SceneArena.inArenaFlag)
        {
            if(myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
            {
                youWillLoseText.text = Language.Get("arena_halloween_leave");
                // Shows the pumpkins collected so far in the current level.
                brokenPumpkinText.text = "x " + Main.instance.pumpkinsInCurrentLevel;
                brokenEgg.SetActive(false);
                brokenhearth.SetActive(false);
                brokenPumpkin.SetActive(true);
            }
            else
            {
                youWillLoseText.text = Language.Get("popup_lvl_quit_txt_egg");
                brokenEgg.SetActive(true);
                brokenhearth.SetActive(false);
                brokenPumpkin.SetActive(false);
            }
            
        }
        else
        {
            youWillLoseText.text = Language.Get("popup_lvl_quit_txt");
            brokenhearth.SetActive(true);
            brokenEgg.SetActive(false);
            brokenPumpkin.SetActive(false);
        }
        GetComponent<Animator>().Play("Popup_template_in");
    } 

    /// <summary>
    /// Unlike the level play popup, this resets the beginner lives state to 1 in any scene, as long
    /// as the flag is nonzero and the state is not 2.
    /// </summary>
    public void HideLevelQuitPopup()
    {
        // ako korisnik zatvori popup, resetuje se two hours flag.
        if (myUser.twoHoursFlagFromDBWebService != 0)
        {
            if (myUser.BeginnerInfinityLifesState != 2)
            {
                myUser.SetBeginnerInfinityLifesState(1);
            }
        }

        SingletonePopupMain.Instance.HideLevelQuitPopup();
    }

    public void GoToBackToMainMenu()
    {
        int currentLevelIndex = SceneArena.inArenaFlag ? MetaData.currentArenaLevel : MetaData.currentLevel; // level index from 0 to n

        if (SceneArena.inArenaFlag)
        {
            // The reason tag uses the one-based level, so index 4 is logged as "LevelQuit5".
            myUser.RemoveUserArenaLives(0, "LevelQuit"+(currentLevelIndex+1).ToString());// 0 za expert mod
        }
        else
        {
            myUser.RemoveUserLives(0, "LevelQuit" + (currentLevelIndex + 1).ToString());
        }
        // Runs in both modes, after the life has been taken.
        myUser.arena.LifeLostAction();
        SingletoneAnalytics.Instance.EvFbLevelPlayed(currentLevelIndex+1,false,Main.instance.scoreInCurrentLevel, Main.instance.pumpkinsInCurrentLevel);
        SingletoneAnalytics.Instance.AFWLevelStat(SingletoneAnalytics.EnumEventLevelAction.Fail, currentLevelIndex+1);
        GetComponent<Animator>().Play("Popup_template_out");
        // The scene change waits until the out animation ends; outside the game scene nothing
        // loads.
        closeAction = () => 
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneGame")
            {
                if(SceneArena.inArenaFlag)
                {
                    LoadingScene.LoadScene("SceneArena");
                }
                else
                {
                    LoadingScene.LoadScene("SceneMap");
                }
            }
        };
    }

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
    }

    /// <summary>
    /// Hiding follows the action, so a pending scene load is requested first.
    /// </summary>
    public override void OnClosePopup()
    {
        if (closeAction != null)
            closeAction();
        HideLevelQuitPopup();
    }
}
