/*
 * Models a timed arena event and the player's current one, stored in myUser.arena. NewArena picks
 * a subclass from the ArenaMode, and the virtual hooks let each mode differ on lost lives, beaten
 * arenas, friend highscores, database sync and the rewind warning. The static helpers work on
 * myUser.arena: CheckArenaActivation decides whether an incoming version should start,
 * ActivateArena sets the end time, saves and shows the intro, and CheckArenaEnd is polled to show
 * chest rewards or close the arena once endDate passes.
 */
using System;
using System.Collections.Generic;

public class Arena
{
    /// <summary>
    /// COUNTDOWN is the state before startDate is reached; ArenaTimer counts down to startDate
    /// instead of endDate while in it.
    /// </summary>
    public enum ArenaState { INACTIVE, READY, ACTIVE, COUNTDOWN, NOT_AVAILABLE_YET };
    /// <summary>
    /// The explicit values 1 to 4 match the integer cases in GetNumberOfChests.
    /// </summary>
    public enum ArenaMode { STANDARD = 1, VALENTINE = 2, HARD = 3, HALLOWEEN = 4 };

    public int version;
    /// <summary>
    /// Kept private so writes through State are logged; SetArenaState and the static helpers write
    /// it directly, without the log line.
    /// </summary>
    ArenaState state;
    public DateTime startDate;
    public DateTime endDate;
    public int durationInMinutes;
    public ArenaMode arenaMode;
    public List<int> levels;
    /// <summary>
    /// Starts empty in every constructor path. PumpkinButton compares its Count against gate
    /// positions, and ArenaHard clears it when a life is lost.
    /// </summary>
    public Dictionary<int, int> arenaScores;
    public TreasureChests arenaChests;

    public Arena(int version, ArenaState state, DateTime startDate, DateTime endDate, int durationInMinutes, ArenaMode arenaMode, List<int> levels, TreasureChests treasureChests)
    {
        this.version = version;
        this.state = state;
        this.startDate = startDate;
        this.endDate = endDate;
        this.durationInMinutes = durationInMinutes;
        this.arenaMode = arenaMode;
        this.levels = levels;
        this.arenaChests = treasureChests;
        this.arenaScores = new Dictionary<int, int>();
    }

    public Arena(int version, ArenaState state, DateTime startDate, DateTime endDate, int durationInMinutes, ArenaMode arenaMode, List<int> levels, TreasureChests treasureChests, Dictionary<int, int> arenaScores)
    {
        this.version = version;
        this.state = state;
        this.startDate = startDate;
        this.endDate = endDate;
        this.durationInMinutes = durationInMinutes;
        this.arenaMode = arenaMode;
        this.levels = levels;
        this.arenaChests = treasureChests;
        this.arenaScores = arenaScores;
    }

    /// <summary>
    /// Keeps the version of the arena already held by myUser, or 0 when none exists, so a fresh
    /// placeholder does not lower the stored version that CheckArenaActivation compares against.
    /// The subclass constructors chain here implicitly before overwriting every field.
    /// </summary>
    public Arena()
    {
        this.version = (myUser.arena == null) ? 0 : myUser.arena.version;
        this.state = ArenaState.INACTIVE;
        this.startDate = DateTime.MinValue;
        this.endDate = DateTime.MinValue;
        this.durationInMinutes = 0;
        this.arenaMode = ArenaMode.STANDARD;
        this.levels = new List<int>();
        // The chest container gets the same empty dates and zero duration as the arena itself,
        // with no chests and the INACTIVE chest state.
        this.arenaChests = new TreasureChests(0, DateTime.MinValue, DateTime.MinValue, 
                                              this.durationInMinutes, new List<Chest>(), 
                                              TreasureChests.State.INACTIVE);
        this.arenaScores = new Dictionary<int, int>();
    }

    public ArenaState State
    {
        get
        {
            return this.state;
        }

        set
        {
            // Logs every transition with both the old and the new value before assigning.
            CylevexDebug.Log("ARENA STATE: previous: " + this.state + " - SET: " + value);
            this.state = value;
        }
    }

    /// <summary>
    /// VALENTINE and HARD both build an ArenaHard, and HALLOWEEN builds an ArenaHalloween, whose
    /// constructor fixes the mode itself. Any value outside the enum falls to a plain Arena. A null
    /// arenaScores is replaced by a new empty dictionary in every branch, so callers may omit it.
    /// </summary>
    public static Arena NewArena(int version, ArenaState state, DateTime startDate, DateTime endDate, int durationInMinutes, ArenaMode arenaMode, List<int> levels, TreasureChests treasureChests, Dictionary<int, int> arenaScores = null)
    {
        switch (arenaMode)
        {
            case ArenaMode.STANDARD:
                return new ArenaStandard(version, state, startDate, endDate, durationInMinutes, arenaMode, levels, treasureChests, (arenaScores == null) ? new Dictionary<int, int>() : arenaScores);
            case ArenaMode.VALENTINE:
            case ArenaMode.HARD:
                return new ArenaHard(version, state, startDate, endDate, durationInMinutes, arenaMode, levels, treasureChests, (arenaScores == null) ? new Dictionary<int, int>() : arenaScores);
            case ArenaMode.HALLOWEEN:
                return new ArenaHalloween(version, state, startDate, endDate, durationInMinutes, levels, treasureChests, (arenaScores == null) ? new Dictionary<int, int>() : arenaScores);
            default:
                return new Arena(version, state, startDate, endDate, durationInMinutes, arenaMode, levels, treasureChests, (arenaScores == null) ? new Dictionary<int, int>() : arenaScores);
        }
    }

    /// <summary>
    /// Takes the mode as an int matching ArenaMode's values; for example HARD (3) gives 1 chest and
    /// HALLOWEEN (4) gives 3. Unknown values fall back to 3.
    /// </summary>
    public static int GetNumberOfChests(int mode)
    {
        switch (mode)
        {
            case 1:
                return 3;
            case 2:
                return 1;
            case 3:
                return 1;
            case 4:
                return 3;
            default:
                return 3;
        }
    }

    /// <summary>
    /// Checks if the arena has ended. If it has, the state is changed and the arena is closed.
    /// </summary>
    /// <returns>true if the arena ended, false otherwise</returns>
    public static bool CheckArenaEnd()
    {
    	// The reward branch runs only inside the arena scene, with a non-inactive arena, when
    	// ArenaTreasures reports treasures to open; it always returns false, even when it shows a
    	// popup.
    	if (SceneArena.inArenaFlag && myUser.arena.state != Arena.ArenaState.INACTIVE && ArenaTreasures.CheckTreasuresOppened())
    	{
            // The popup is held back while the player-moving animation plays, so a later poll
            // shows it.
            if (!SceneArena.playMovingPlayerAnimation)
            {
                // The count of chests already opened also serves as the index of the next chest.
                // For example, with 1 opened the popup shows chests[1].
                int numberOfOppenedTreasureChests = ArenaTreasures.GetNumberOfOppenedTreasureChests();

                Chest currentChest = myUser.arena.arenaChests.chests[numberOfOppenedTreasureChests];

                SingletonePopupMain.Instance.ShowArenaChestRewardPopup(currentChest.rewards, currentChest.rewardAmounts, numberOfOppenedTreasureChests);
            }  
    	}
    	else if (myUser.arena.state == Arena.ArenaState.ACTIVE && DateTime.Now > myUser.arena.endDate)
        {
        	// Set on the field, so this transition skips the State setter's log.
        	myUser.arena.state = Arena.ArenaState.INACTIVE;

            // The arena is ended through whichever scene is loaded: the arena scene when inside
            // it, otherwise the map.
            if (SceneArena.inArenaFlag)
            {
                SceneArena._instance.EndArena();
            }
            else
            {
                Map._instance.EndArena();
            }

            return true;
        }

        return false;
    }

    public static bool CheckArenaActivation(int arenaVersion)
    {
        // Both conditions must hold: the incoming version is newer than the stored one, and the
        // player has scores for at least the unlock number of levels. For example, stored version
        // 4, incoming 5, 20 scored levels and an unlock level of 15 gives true.
        if (arenaVersion > myUser.arena.version && myUser.LevelsScores.Count >= GameSettings.arenaUnlockLevel)
        {
            return true;
        }
        return false;
    }

    public static void ActivateArena()
    {
        myUser.arena.state = ArenaState.ACTIVE;
        // The end time is counted from activation, not from startDate. For example, a duration of
        // 1440 minutes ends the arena 24 hours after this call.
        myUser.arena.endDate = DateTime.Now.AddMinutes(myUser.arena.durationInMinutes);
        myUser.PumpkinCounter = 0;
        // MaxValue keeps the pumpkin timer from counting as started until PumpkinButton sets a
        // real start time.
        myUser.PumpkinTimerStart = DateTime.MaxValue;
        // The activation is saved before any intro popup is shown.
        SaveLoadData.Instance.SaveUserDataInstance("Arena_Activated!", false);

        StartArenaAnimation();

    }

    public static void StartArenaAnimation()
    {
        switch (myUser.arena.arenaMode)
        {
            case ArenaMode.STANDARD:
                {
                    SingletonePopupMain.Instance.ShowArenaIntroductionPopup();

                    // Only the standard mode loads friends' arena levels, which fits
                    // HighscoreFriends returning false for ArenaHard.
                    SingletoneFacebook.fbInstance.LoadArenaFriendLevels(myUser.arena.arenaMode);

                    break;
                }
            case ArenaMode.VALENTINE:
                {
                    SingletonePopupMain.Instance.ShowValentineArenaIntroductionPopup();

                    break;
                }
            case ArenaMode.HARD:
                {
                    SingletonePopupMain.Instance.ShowHardArenaIntroductionPopup();

                    break;
                }
            case ArenaMode.HALLOWEEN:
                {
                    // Halloween shows the sidebar entry and the treasures popup instead of an
                    // introduction popup.
                    Map._instance.SidebarEnableArena();
                    SingletonePopupMain.Instance.ShowArenaTreasuresPopup(ArenaTreasuresPopup.ArenaState.ACTIVE);

                    break;
                }
        }

    }

    public void SetArenaState(ArenaState state)
    {
        this.state = state;
    }

	/// <summary>
	/// Default hooks: no action on life loss or deactivation, with friend highscores, database sync
	/// and the rewind warning all enabled. Subclasses override these per mode.
	/// </summary>
	public virtual void LifeLostAction()
	{
		
	}

	public virtual bool HighscoreFriends()
	{
		return true;
	}

	public virtual bool DBSync()
	{
		return true;
	}

	public virtual void ArenaBeatenAction()
	{
			
	}

	public virtual void DeactiveArenaAction()
	{

	}

	public virtual bool RewindWarningPopup()
	{
		return true;
	}


}

class ArenaStandard : Arena
{
    public ArenaStandard(int version, ArenaState state, DateTime startDate, DateTime endDate, int durationInMinutes, ArenaMode arenaMode, List<int> levels, TreasureChests treasureChests, Dictionary<int, int> arenaScores)
    {
        this.version = version;
        // Goes through the State setter, so building a standard or Halloween arena logs its
        // initial state.
        this.State = state;
        this.startDate = startDate;
        this.endDate = endDate;
        this.durationInMinutes = durationInMinutes;
        this.arenaMode = arenaMode;
        this.levels = levels;
        this.arenaChests = treasureChests;
        this.arenaScores = arenaScores;
    }

    public override void ArenaBeatenAction()
    {
        // Leaves the arena scene for the map only when the arena has already become inactive; an
        // arena still running keeps the player in the arena scene.
        if (myUser.arena.State == ArenaState.INACTIVE && SceneArena.inArenaFlag)
        {
            LoadingScene.LoadScene("SceneMap");
        }
        
    }

    public override void DeactiveArenaAction()
    {

    }

    public override void LifeLostAction()
    {
        // no action needed
    }

    public override bool RewindWarningPopup()
    {
        // Standard arenas turn off the rewind warning that the base class enables.
        return false;
    }

    public override bool HighscoreFriends()
    {
        return true;
    }

    public override bool DBSync()
    {
        return true;
    }
}

internal class ArenaHalloween : ArenaStandard
{
    /// <summary>
    /// Passes HALLOWEEN to the standard constructor, so this type always reports that mode and
    /// inherits all the standard hooks.
    /// </summary>
    public ArenaHalloween(int version, ArenaState state, DateTime startDate, DateTime endDate, int durationInMinutes, List<int> levels, TreasureChests treasureChests, Dictionary<int, int> arenaScores)
        : base(version, state, startDate, endDate, durationInMinutes, ArenaMode.HALLOWEEN, levels, treasureChests, arenaScores)
    {
    }
}

public class ArenaHard : Arena
{
    public ArenaHard(int version, ArenaState state, DateTime startDate, DateTime endDate, int durationInMinutes, ArenaMode arenaMode, List<int> levels, TreasureChests treasureChests, Dictionary<int, int> arenaScores)
    {
        this.version = version;
        this.State = state;
        this.startDate = startDate;
        this.endDate = endDate;
        this.durationInMinutes = durationInMinutes;
        this.arenaMode = arenaMode;
        this.levels = levels;
        this.arenaChests = treasureChests;
        this.arenaScores = arenaScores;
    }

    public override void LifeLostAction()
    {
        // Losing a life inside the arena scene wipes all arena scores and saves at once, so
        // hard-mode progress restarts from nothing.
        if (SceneArena.inArenaFlag)
        {
            myUser.arena.arenaScores = new Dictionary<int, int>();

            SaveLoadData.Instance.SaveUserDataInstance(string.Empty, true);
        }
    }

    /// <summary>
    /// Hard and valentine arenas take part in neither friend highscores nor database sync.
    /// </summary>
    public override bool HighscoreFriends()
    {
        return false;
    }

    public override bool DBSync()
    {
        return false;
    }

    public override void ArenaBeatenAction()
    {

        // Beating the arena deactivates it and saves at once, then loads the map only when it is
        // not already loaded.
        myUser.arena.State = ArenaState.INACTIVE;

        SaveLoadData.Instance.SaveUserDataInstance("Valentines_Arena_Completed", true);

        if (!LoadingScene.IsSceneLoaded("SceneMap"))
        {
            LoadingScene.LoadScene("SceneMap");
        }
    }

    public override void DeactiveArenaAction()
    {
        // Deactivation does the same state change and save as ArenaBeatenAction, with no scene
        // change.
        myUser.arena.State = ArenaState.INACTIVE;

        SaveLoadData.Instance.SaveUserDataInstance("Valentines_Arena_Completed", true);
    }

    public override bool RewindWarningPopup()
    {
        return true;
    }
}
