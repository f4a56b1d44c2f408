/*
 * Runs a tornado booster. One second after spawning, UnlatchesBalls pulls the listed balls out of
 * their paths, gives each a TornadoBooster that points back here, and stops every other path ball.
 * Update then shrinks the tornado and waits until flyingTornadoBallsGO is empty. It then unblocks
 * the shooter and ends the booster. After that it either counts a shot under an active freeze, or
 * sets the paths moving again and closes one matching gap per path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TornadoEffect : MonoBehaviour
{
    private float counterDegree = 0.0f;

    private float initialLifetime, speed;

    public List<Ball> flyingTornadoBalls;

    public List<GameObject> flyingTornadoBallsGO;

    bool playingAnim;

    float localScale;

    bool isEndOfAnim;

    bool startChecking = false;

    private void Start() {
        localScale = 1;
        // Invoked by name, so renaming UnlatchesBalls would silently break this call.
        Invoke("UnlatchesBalls", 1);
    }

    private void Update() {

        

        // Update does nothing until UnlatchesBalls has filled flyingTornadoBallsGO. Without this
        // check the list would start out empty and the booster would end at once.
        if (!startChecking)
            return;

        if (playingAnim) {
            // The scale falls 0.6 per second from 1 and stops after about 1.5 s, once it reaches
            // 0.1.
            localScale -= Time.deltaTime * 0.6f;
            transform.localScale = new Vector3(localScale, localScale, 1);

            if (localScale <= 0.1f) {
                playingAnim = false;
            }
        }

        // isEndOfAnim makes this block run once, because the object lives on for another 2.5 s
        // after it.
        if (!isEndOfAnim && flyingTornadoBallsGO.Count == 0) {
            Shooter.instance.blockShooterBooster = false;
            GameLogic.BoosterUsingFinished();
            Main.instance.tutorialManager.ActivateConditionBooster(2);
            isEndOfAnim = true;

            transform.GetChild(0).GetComponent<ParticleSystem>().Stop(true);

            Destroy(gameObject, 2.5f);

            // With freeze active, the paths stay stopped and the tornado only adds one shot to the
            // freeze counter.
            if (Main.instance.activePowerUpName == "freeze") {
                Shooter.instance.numberOfShootsFreezeEff++;
                HUD.instance.UpdateFreezeEffectCounter();
            } else {
                Main.instance.isSomePowerUpActivated = false;

                Main.instance.globalMoving = true;
                Main.instance.globalMovingForward = true;

                for (int i = 0; i < Main.instance.pathsInLevel.Length; i++) {
                    if (Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count != 0) {
                        // Only the last ball in each path's list is set moving forward again.
                        Main.instance.pathsInLevel[i].listOfAllBallsInPath[Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count - 1].isBallMoving = true;
                        Main.instance.pathsInLevel[i].listOfAllBallsInPath[Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count - 1].isMovingForward = true;
                    }

                    if (Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count != 0)
                        Shooter.instance.CheckIsBallsInShooterExistInGame();

                    // Each gap comes back as "lead|separated", for example "3|7". The first one
                    // that CheckCombo accepts has its separated balls moved to the lead, and the
                    // break limits this to one merge per path.
                    if (GameLogic.CheckAllGaps(Main.instance.pathsInLevel[i]).Count != 0) {
                        List<string> gapList = GameLogic.CheckAllGaps(Main.instance.pathsInLevel[i]);
                        for (int p = 0; p < gapList.Count; p++) {
                            string[] parts = gapList[p].Split('|');
                            int leadBallIndex = Convert.ToInt32(parts[0]);
                            int separatedBallIndex = Convert.ToInt32(parts[1]);
                            if (GameLogic.CheckCombo(Main.instance.pathsInLevel[i], leadBallIndex, separatedBallIndex)) {
                                GameLogic.MoveSeparatedBallsToLeading(Main.instance.pathsInLevel[i], separatedBallIndex);
                                break;
                            }
                        }
                    }
                }
            }
        }

    }

    private void UnlatchesBalls() {

        int startingIndexForMovingBack = 0;
        playingAnim = true;

        for (int j = flyingTornadoBalls.Count-1; j > -1; j--) {

            if (flyingTornadoBalls[j] != null) {

                // The Ball component is read here, before it is destroyed further down.
                if(flyingTornadoBalls[j].pathLevel.listOfAllBallsInPath.IndexOf(flyingTornadoBalls[j]) > startingIndexForMovingBack)
                    startingIndexForMovingBack = flyingTornadoBalls[j].pathLevel.listOfAllBallsInPath.IndexOf(flyingTornadoBalls[j]);

                flyingTornadoBalls[j].gameObject.AddComponent<TornadoBooster>();
                flyingTornadoBalls[j].gameObject.GetComponent<TornadoBooster>().ballType = flyingTornadoBalls[j].ballType;
                flyingTornadoBalls[j].gameObject.GetComponent<TornadoBooster>().rootTornado = this;

                // The ball leaves its path first, and then only its Ball component is destroyed.
                // The GameObject stays and flies under TornadoBooster, and Destroy is deferred, so
                // the name and gameObject are still readable below.
                flyingTornadoBalls[j].pathLevel.RemoveBallFromPath(flyingTornadoBalls[j],false);
                Destroy(flyingTornadoBalls[j]);
                
                flyingTornadoBalls[j].name = "tornadoBall";
                flyingTornadoBallsGO.Add(flyingTornadoBalls[j].gameObject);
            }
            else
            {
                // Entries whose Ball is already gone are dropped and never fly.
                flyingTornadoBalls.Remove(flyingTornadoBalls[j]);
            }
        }

        for(int q = 0; q < Main.instance.pathsInLevel.Length; q++)
        {
            for (int z = 0; z < Main.instance.pathsInLevel[q].listOfAllBallsInPath.Count; z++)
            {
                // Every path ball not queued in tempListBallsToMoveBack or
                // tempListBallsToMoveForward is stopped, so the chains wait while the tornado
                // runs.
                if (z != -1 && z != Main.instance.pathsInLevel[q].listOfAllBallsInPath.Count
                        && !Main.instance.pathsInLevel[q].tempListBallsToMoveBack.Contains(Main.instance.pathsInLevel[q].listOfAllBallsInPath[z])
                        && !Main.instance.pathsInLevel[q].tempListBallsToMoveForward.Contains(Main.instance.pathsInLevel[q].listOfAllBallsInPath[z]))
                {
                    Main.instance.pathsInLevel[q].listOfAllBallsInPath[z].isBallMoving = false;
                    Main.instance.pathsInLevel[q].listOfAllBallsInPath[z].isMovingForward = false;
                }
            }
        }

        // Set last, so Update starts its end-of-booster check only once flyingTornadoBallsGO is
        // filled.
        startChecking = true;

    }
}
