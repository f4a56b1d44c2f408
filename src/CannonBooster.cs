/*
 * Once checkStart is set, this watches every ball on every path in each physics step. When a ball
 * named "ballInPath" comes within 0.6 units of one of up to three cannon objects in the XY plane,
 * it collects the balls that GameLogic.GetCannonBoosterBalls returns for that ball. The collected
 * indices are grouped by path index, deduplicated, and handed to GameLogic.DoBooster2Cannon at the
 * end of the same step. When all three cannon references read as null, the booster reports
 * tutorial condition 1 and destroys itself.
 */
using UnityEngine;

public class CannonBooster : MonoBehaviour
{
    public GameObject cannon1;
    public GameObject cannon2;
    public GameObject cannon3;

    /// <summary>
    /// Each flag stops its cannon from triggering more than once in one physics step; ResetFlags
    /// clears all three at the end of every step, so a cannon can trigger again in the next step.
    /// </summary>
    bool cannonFlag1 = false;
    bool cannonFlag2 = false;
    bool cannonFlag3 = false;

    public bool checkStart = false;

    /// <summary>
    /// Keyed by path index 0..n-1 and filled in Start; ResetFlags reads it by integer index from 0
    /// to Count-1, so the keys must stay contiguous from zero.
    /// </summary>
    System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> ballsToDestroy = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>();

    void Start()
    {
        for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
        {
            ballsToDestroy.Add(i, new System.Collections.Generic.List<int>());
        }
    }

    void FixedUpdate()
    {
        // Until checkStart is true, nothing is collected, fired or checked for the end condition.
        if (!checkStart)
        {
            return;
        }
        for (int j = 0; j < Main.instance.pathsInLevel.Length; j++)
        {
            int count = Main.instance.pathsInLevel[j].listOfAllBallsInPath.Count;
            for (int i = 0; i < count; i++)
            {
                if (i > -1 && i < count)
                {
                    var ball = Main.instance.pathsInLevel[j].listOfAllBallsInPath[i];

                    // All three cannons ignore balls with any other object name.
                    if (ball.gameObject.name != "ballInPath")
                    {
                        continue;
                    }

                    if (cannon1 != null && !cannonFlag1)
                    {
                        // Z is dropped from both points, so only distance in the screen plane
                        // counts.
                        if (Vector3.Distance(new Vector3(ball.transform.position.x, ball.transform.position.y), new Vector3(cannon1.transform.position.x, cannon1.transform.position.y)) < 0.6f)
                        {
                            cannonFlag1 = true;
                            AddBallsToLsit(j, GameLogic.GetCannonBoosterBalls(ball));
                        }
                    }
                    if (cannon2 != null && !cannonFlag2)
                    {
                        if (Vector3.Distance(new Vector3(ball.transform.position.x, ball.transform.position.y), new Vector3(cannon2.transform.position.x, cannon2.transform.position.y)) < 0.6f)
                        {
                            cannonFlag2 = true;
                            AddBallsToLsit(j, GameLogic.GetCannonBoosterBalls(ball));
                        }
                    }
                    if (cannon3 != null && !cannonFlag3)
                    {
                        if (Vector3.Distance(new Vector3(ball.transform.position.x, ball.transform.position.y), new Vector3(cannon3.transform.position.x, cannon3.transform.position.y)) < 0.6f)
                        {
                            cannonFlag3 = true;
                            AddBallsToLsit(j, GameLogic.GetCannonBoosterBalls(ball));
                        }
                    }
                }
            }
        }

        // Flushes the collected balls and clears the flags before the end check, so balls
        // collected in this step are still destroyed even if the booster then removes itself.
        ResetFlags();
        CheckEndCannon();
    }

    void AddBallsToLsit(int pathIndex, System.Collections.Generic.List<int> potencialBallsToDestroy)
    {
        for (int i = 0; i < potencialBallsToDestroy.Count; i++)
        {
            // Contains keeps one entry per index when two cannons hit overlapping sets on the same
            // path; it is a linear scan for each item.
            if (!ballsToDestroy[pathIndex].Contains(potencialBallsToDestroy[i]))
            {
                ballsToDestroy[pathIndex].Add(potencialBallsToDestroy[i]);
            }
        }
    }

    void CheckEndCannon()
    {
        // Destroyed Unity objects compare equal to null, so this also holds once the cannon
        // objects have been destroyed elsewhere.
        if (cannon1 == null && cannon2 == null && cannon3 == null)
        {
            Main.instance.tutorialManager.ActivateConditionBooster(1);
            Destroy(gameObject);
        }
    }

    void ResetFlags()
    {
        cannonFlag1 = false;
        cannonFlag2 = false;
        cannonFlag3 = false;
        for (int i = 0; i < ballsToDestroy.Count; i++)
        {
            // Paths that collected nothing skip the GameLogic call but are still cleared.
            if (ballsToDestroy[i].Count != 0)
            {
                GameLogic.DoBooster2Cannon(i, ballsToDestroy[i]);
            }
            ballsToDestroy[i].Clear();
        }
    }

    void CheckIsSomeCannonLeft()
    {
        if (FindObjectsOfType(typeof(CannonBooster)).Length == 1)
        {
            Main.instance.tutorialManager.ActivateConditionBooster(1);
        }
    }
}
