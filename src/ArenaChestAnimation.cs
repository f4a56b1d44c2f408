/*
 * Sets the open and closed chest images for a reward chest from the current arena mode and the
 * chest's number. Standard and Halloween arenas pick bronze, silver or gold by number, while
 * valentine and hard arenas always use the hard gold set. The gold chests also move the shine
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

class ArenaChestAnimation : MonoBehaviour
{

    public List<Sprite> standardBronze;
    public List<Sprite> standardSilver;
    public List<Sprite> standardGold;
    public List<Sprite> hardGold;
    public RectTransform treasureShine;

    public Image chestOpen;
    public Image chestClosed;

    /// <summary>
    /// Chest numbers run from 1 to 3; any other number gets bronze. For example, GetSprites(3) in a
    /// standard arena shows gold and repositions treasureShine.
    /// </summary>
    public void GetSprites(int chest)
    {
        switch (myUser.arena.arenaMode)
        {
            case Arena.ArenaMode.STANDARD:
                switch (chest)
                {
                    case 1:
                        SetSprites(standardBronze);
                        break;
                    case 2:
                        SetSprites(standardSilver);
                        break;
                    case 3:
                        SetSprites(standardGold);
                        treasureShine.anchoredPosition = new Vector3(6.1f, 8.5f, -1);
                        break;
                    default:
                        SetSprites(standardBronze);
                        break;
                }
                break;
            case Arena.ArenaMode.VALENTINE:
            case Arena.ArenaMode.HARD:
                
                SetSprites(hardGold);
                treasureShine.anchoredPosition = new Vector3(6.1f, 8.5f, -1);
                break;

            case Arena.ArenaMode.HALLOWEEN:
                switch (chest)
                {
                    case 1:
                        SetSprites(standardBronze);
                        break;
                    case 2:
                        SetSprites(standardSilver);
                        break;
                    case 3:
                        SetSprites(standardGold);
                        treasureShine.anchoredPosition = new Vector3(6.1f, 8.5f, -1);
                        break;
                    default:
                        SetSprites(standardBronze);
                        break;
                }
                break;

            default:
                SetSprites(standardBronze);
                break;
        }
    }

    private void SetSprites(List<Sprite> sprites)
    {
        // Each list holds the open sprite at index 0 and the closed sprite at index 1.
        chestOpen.sprite = sprites[0];
        chestClosed.sprite = sprites[1];

        if (SceneArena.inArenaFlag)
        {
            if (myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
            {
                // A Halloween arena inside the arena scene uses indices 2 and 3 instead, so the
                // lists it uses need four sprites.
                chestOpen.sprite = sprites[2];
                chestClosed.sprite = sprites[3];
            } 
        }
    }
}
