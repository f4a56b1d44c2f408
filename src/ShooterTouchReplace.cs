/*
 * Touch-only control that swaps the shooter's current and next balls when the first touch ends,
 * unless play is paused, no next ball is set or a tutorial is active.
 */
using UnityEngine;

public class ShooterTouchReplace : MonoBehaviour
{
    public Shooter shooter;

    void Start()
    {
        // Devices without touch hide this object; on those, ShooterInputCatch handles the swap by
        // right-click.
        if (!Input.touchSupported)
        {
            gameObject.SetActive(false);
        }
    }

	public void MouseUp ()
    {
        if (!Main.isGamePaused && Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (shooter.typeBallNextToShoot != string.Empty)
                {
                    if (!Main.instance.tutorialManager.IsTutorialActiveInLevel)
                        shooter.ReplaceBallForShootAndCurrentBall();
                }
            }
        }
    }
}
