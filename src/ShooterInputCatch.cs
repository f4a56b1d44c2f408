/*
 * Routes pointer input to the Shooter. Every frame, while play runs and no booster blocks it, the
 * shooter is aimed at the first touch or, if there is no touch, at the mouse. MouseUp, called from
 * elsewhere, turns a finished touch or a left-button release into a shot followed by loading a new
 * ball. It also fires the laser booster when that input mode is on. A right-button release swaps
 * the current and next balls outside tutorials.
 */
using UnityEngine;

public class ShooterInputCatch : MonoBehaviour
{
    public Shooter shooter;
	// Update is called once per frame
	void Update ()
    {
        if (!Main.isGamePaused && !shooter.blockShooterBooster)
        {
            // Touch takes priority over the mouse, and only the first touch is read.
            if (Input.touchCount > 0)
            {
                shooter.SetRotationOfShooter(Input.GetTouch(0).position);
            }
            else if (Input.mousePresent)
            {
                shooter.SetRotationOfShooter(Input.mousePosition);
            }
        }
    }

    /// <summary>
    /// Must run in the same frame as the release, since the Ended touch phase and GetMouseButtonUp
    /// are only reported for that frame.
    /// </summary>
    public void MouseUp()
    {
        if (!Main.isGamePaused)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    // A shot needs either the normal shot allowance or an active shooting booster,
                    // plus a loaded ball and a passing forward-movement check.
                    if (shooter.canShot || Shooter.instance.boosterToShootActive)
                    {
                        if (shooter.currentBallToShoot != null && shooter.CheckMovingBallForwardCondition())
                        {
                            shooter.ShotCurentBall();
                            shooter.CreateBallForShooter();
                        }
                    }
                }

                // Checked apart from the shot above, so one release can both shoot and fire the
                // laser when both conditions hold.
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    if (shooter.booster5LaserInput)
                        shooter.DoBooster5LaserBoosterShot();
                }
            }
            else if (Input.mousePresent)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    if (shooter.canShot || Shooter.instance.boosterToShootActive)
                    {
                        if (shooter.currentBallToShoot != null && shooter.CheckMovingBallForwardCondition())
                        {
                            shooter.ShotCurentBall();
                            shooter.CreateBallForShooter();
                        }
                    }
                }
                // -------------------- need for booster5
                if (Input.GetMouseButtonUp(0))
                {
                    if (shooter.booster5LaserInput)
                        shooter.DoBooster5LaserBoosterShot();
                }
                // Right-click swaps balls only when a next ball type is set and no tutorial runs
                // in the level.
                if (Input.GetMouseButtonUp(1))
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
}
