/*
 * Makes a flower on a lane slot that the shooter's free-flying ball can hit. Each physics step
 * measures the 2D distance to that ball, and within 0.6 units the flower scores points, runs the
 * gap checks and destroys both objects. FlowerCoroutine gives the flower a lifetime instead. Both
 * ways out clear Main.instance.flowersPlace at positionIndexOnLevel so the slot can be spawned
 * into again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Flower : MonoBehaviour
{
    public int positionIndexOnLevel; // Lane Index

    private void FixedUpdate()
    {
        if (Main.isGamePaused == false && Shooter.instance.FlyingBall != null)
        {
            Ball _flyingBall = Shooter.instance.FlyingBall.GetComponent<Ball>();

            // Only a ball still in flight counts: one already in a path or already collided is
            // ignored.
            if (_flyingBall != null && _flyingBall.isInPath == false && _flyingBall.isBallCollided == false)
            {
                // z is dropped from both points, so the test is a circle in the xy plane.
                if (Vector3.Distance(new Vector3(_flyingBall.transform.position.x, _flyingBall.transform.position.y), new Vector3(transform.position.x, transform.position.y)) < 0.6f)
                {
                    TriggerBallAndFlowerCollision(_flyingBall);
                }
            }
        }
    }

    /// <summary>
    /// OnTrigger Method for Ball and Flower called from FixedUpdate()
    /// </summary>
    /// <param name="collidedBall"></param>
    private void TriggerBallAndFlowerCollision(Ball collidedBall)
    {
        int pointsEarned = 0;

        if (Main.instance.hittedFlowersCounter < 5)
        {
            // The hit counter is read before it is incremented, and the division is in floats.
            // Hits 0 to 4 add 0, 250, 500, 750 or 1000 to defaultFlowerPoints, and from the sixth
            // hit on the reward is a flat 1500.
            pointsEarned = GameSettings.defaultFlowerPoints + (int)(Main.instance.hittedFlowersCounter / 2f * 500f);
        }
        else
        {
            pointsEarned = 1500;
        }

        //Marbleween
        if (SceneArena.inArenaFlag && myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
        {
            Main.instance.pumpkinsInCurrentLevel = Main.instance.pumpkinsInCurrentLevel + GameSettings.marbleweenFlowerValue;
            GameLogic.CreateFlyingPumpkin(new Vector3(transform.position.x * 100, transform.position.y * 100, 0));
        }
        //Marbleween End
        Main.instance.hittedFlowersCounter++;
        Main.instance.flowersPlace[positionIndexOnLevel] = false; // Making the flower position free on level for spawning again.
        HUD.instance.IncreseScore(pointsEarned, transform.position, Language.Get("flower_bonus"), new Color32(), string.Empty);

        // The gap checks use the ball's state before it is destroyed at the end of this method.
        collidedBall.CheckGap();
        GameLogic.CheckGapBonus(collidedBall, transform.position);
        GameLogic.UpdateBallsCounter(new string[] { "ball_flower" }, false);

        #region FX
        SingletoneFXManager.instance.PlaySoundFX("flowerHit");
        SingletoneFXManager.instance.PlayVO("vo_excellent");

        // Firing flowers achievements.
        SingletoneAchievements.gsInstance.TriggerFlowerAch();
        #endregion

        // Destroying the ball here means it never joins a path.
        Destroy(gameObject);
        Destroy(collidedBall.gameObject);
    }

    #region Coroutine
    /// <summary>
    /// Flower Coroutine
    /// </summary>
    /// <param name="timeOfLife"></param>
    public void FlowerCoroutine(float timeOfLife)
    {
        StartCoroutine(StartFlower(timeOfLife));
    }

    IEnumerator StartFlower(float timeOfLife)
    {
        SingletoneFXManager.instance.PlaySoundFX("flowerAppear");
        
        // If the flower is hit first, destroying it also stops this coroutine, so the slot is not
        // cleared a second time.
        yield return new WaitForSeconds(timeOfLife);

        Main.instance.flowersPlace[positionIndexOnLevel] = false; // Making the flower position free on level for spawning again.
        Destroy(gameObject);
    }
    #endregion Coroutine
}
