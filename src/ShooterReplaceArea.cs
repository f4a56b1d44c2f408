/*
 * When clicked while active, asks the shooter to move to this area, but only after the game has
 * started, with play unpaused and no tutorial running.
 */
using UnityEngine;

public class ShooterReplaceArea : MonoBehaviour
{
    public bool isActive;

	public void MouseUp ()
    {
        if (isActive && Main.instance.gameIsStarted && !Main.isGamePaused && !Main.instance.tutorialManager.IsTutorialActiveInLevel)
        {
            Shooter.instance.ReplaceShooter(this);
        }
    }
}
