/*
 * Shows or hides its own GameObject once in Awake, based on its type and the global seasonal
 * edition flags, so several themed art variants can sit in a scene with only the matching one
 * visible. Later changes to the flags are not reflected. The arena pair are complements, so
 * exactly one of HALLOWEEN_ARENA and NOT_HALLOWEEN_ARENA is visible.
 */
using UnityEngine;

public class SpecialSkinEdition : MonoBehaviour {


	public enum SkinType {HALLOWEEN,HALLOWEEN_ARENA,NOT_HALLOWEEN_ARENA,SUMMER,WINTER, VALENTINES, EASTER, NORMAL};    
	public bool isActiveSkin = false;
	public SkinType type;

	void Awake()
	{
        switch (type) 
		{
            case SkinType.HALLOWEEN:
                if (GameSettings.halloweenEdition == true)
                    this.gameObject.SetActive(true);
                else this.gameObject.SetActive(false);
			break;

		 case SkinType.HALLOWEEN_ARENA:
                this.gameObject.SetActive((SceneArena.inArenaFlag && myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN));
                break;

        case SkinType.NOT_HALLOWEEN_ARENA:
                this.gameObject.SetActive(!(SceneArena.inArenaFlag && myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN));
			break;

         case SkinType.SUMMER:
                        if (GameSettings.summerEdition == true)
                this.gameObject.SetActive(true);
            else this.gameObject.SetActive(false);
                        break;

         case SkinType.WINTER:
                if (GameSettings.winterEdition == true)
                    this.gameObject.SetActive(true);
                else this.gameObject.SetActive(false);
                break;

            case SkinType.VALENTINES:
                    // VALENTINES works differently from the other editions. It is hidden only when
                    // isActiveSkin is true and the edition is off, so with isActiveSkin false it
                    // always shows.
                    if (this.isActiveSkin && GameSettings.valentinesEdition == false) this.gameObject.SetActive(false);
                    else this.gameObject.SetActive(true);
                    break;

            case SkinType.EASTER:
                    if (GameSettings.easterEdition == true)
                        this.gameObject.SetActive(true);
                    else this.gameObject.SetActive(false);
                    break;

            case SkinType.NORMAL:
            // NORMAL is visible only when all five edition flags are false. The flag read by
            // HALLOWEEN is one of these five, but the Halloween arena state is not.
            if ((GameSettings.winterEdition == false && GameSettings.summerEdition == false && GameSettings.halloweenEdition == false) && GameSettings.valentinesEdition == false && GameSettings.easterEdition == false)
				this.gameObject.SetActive(true);
			else this.gameObject.SetActive(false);
			break;

        }
		
	}
}
