/*
 * Moves a hole object backward along the level path, from the last coordinate toward the first, by
 * a fixed number of indices on each physics step. Each step, it removes every ball that lies
 * further along the path than the hole, plays one batch of particles for those balls, and snaps
 * the hole to its new coordinate. On reaching the start, the hole runs the end-of-level check if
 * no other hole is still moving, then destroys itself.
 */
using System;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class FlyingHoleAnimation : MonoBehaviour
{
    public int stepsOfMoving;
    public int positionInPath;
    public LevelPath levelPath;
    List<Vector3> arrayForParticleVectors = new List<Vector3>();
    List<string> arrayForParticleTypes = new List<string>();
    void Start()
    {
        // The hole starts at the path's final coordinate and counts down toward index 0.
        positionInPath = levelPath.pathCordinatesArray.Length - 1;
        stepsOfMoving = GameSettings.speedOfHoleAnim;
    }

    void FixedUpdate()
    {
        if (positionInPath > 0)
        {
            // For example, at index 3 with a step of 5 this gives -2, which is clamped to 0 so the
            // array lookup below stays valid.
            positionInPath = positionInPath + (-stepsOfMoving);
            if (positionInPath < 0)
            {
                positionInPath = 0;
            }
            // The loop runs backward so that removing index i does not shift the indices still to
            // be visited.
            for (int i = levelPath.listOfAllBallsInPath.Count - 1; i >= 0; i--)
            {
                if (levelPath.listOfAllBallsInPath[i].positionInPath > positionInPath)
                {
                    arrayForParticleTypes.Add(levelPath.listOfAllBallsInPath[i].ballType);
                    arrayForParticleVectors.Add(levelPath.listOfAllBallsInPath[i].positionOfBall);
                    levelPath.RemoveBallFromPath(i, true);
                }
            }
            // All balls swept this step go into one particle call, and the buffers are cleared so
            // the next step starts empty.
            if (arrayForParticleTypes.Count > 0)
            {
                string[] particleColorsArray = arrayForParticleTypes.ToArray();
                Vector3[] particleVectorsArray = arrayForParticleVectors.ToArray();
                GameLogic.PlayParticlesOnDestroyedBalls(particleVectorsArray, particleColorsArray, "regular");
                arrayForParticleTypes.Clear();
                arrayForParticleVectors.Clear();
            }
            transform.position = new Vector3(levelPath.pathCordinatesArray[positionInPath][0], levelPath.pathCordinatesArray[positionInPath][1]);
        }
        else
        {
            CheckAreHoleAnimationOnEnd();
        }
    }
    public void CheckAreHoleAnimationOnEnd()
    {
        bool result = true;
        // The end-of-level check runs only when no hole in the scene still has positionInPath
        // above 0.
        FlyingHoleAnimation[] allInstances = UnityEngine.Object.FindObjectsOfType<FlyingHoleAnimation>();
        for (int i=0; i< allInstances.Length; i++)
        {
            if(allInstances[i].positionInPath > 0)
            {
                result = false;
            }
        }
        if (result)
        {
            Main.instance.CheckStatusOnEndLevel();
        }
        // The hole is destroyed whether or not the check ran.
        Destroy(gameObject);
    }
}
