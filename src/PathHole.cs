/*
 * Places the hole at the end of its parent LevelPath and, once per second of unpaused time, turns
 * the hole's eye and nose toward how close the leading ball is to the end. On levels whose
 * MetaData gives hole timings, it also fires a snow-freeze or gummy effect at a random eligible
 * ball after a random interval. Start must run first: it caches the LevelPath and picks the mode
 * that the timer in FixedUpdate relies on. Public animation hooks trigger Animator states and a
 * position shake.
 */
using System;
using System.Collections; 
using UnityEngine;
using System.Collections.Generic;

public class PathHole : MonoBehaviour
{
    public Animator animator;

    public GameObject snowEff;
    public GameObject gummyEff;

    private bool isSnowLevel;
    private bool isGummyLevel;
    /// <summary>
    /// Seconds between checks in FixedUpdate.
    /// </summary>
    private float waitTime = 1.0f;
    /// <summary>
    /// timeFrom and timeTo bound the random gap between hole effects; Start may overwrite them with
    /// MetaData values.
    /// </summary>
    private float timeFrom = 2.0f;
    private float timeTo = 5.0f;
    private float accumulator;
    private float triggerTime = 5.0f;
    private int frozzenCounter = 1;

    private bool checkingHole;
    private LevelPath pathLevel;
    private float timeSinceLevelStarted;

    private void Start()
    {
        pathLevel = gameObject.transform.parent.GetComponent<LevelPath>();
        SetHolePositionAndRotation();
        // Snow takes priority, so a level with both snow and gummy timings runs only the snow
        // effect.
        if (SetSnowFrozzing())
        {
            return;
        }
        if (SetGummyHole())
        {
            return;
        }
    }

    private void FixedUpdate()
    {
        if (!Main.isGamePaused)
        {
            timeSinceLevelStarted += Time.fixedDeltaTime;
            accumulator += Time.fixedDeltaTime;
            if (accumulator >= waitTime)
            {
                // Subtracting waitTime instead of zeroing keeps the leftover time, so checks stay
                // on a one-second grid. timeSinceLevelStarted also stops while paused, so effect
                // timing ignores pauses.
                CheckLastBallPosition();
                CheckFreezingTime();
                accumulator -= waitTime;
            }
        }
    }

    private void CheckLastBallPosition()
    {
        if (pathLevel.listOfAllBallsInPath.Count != 0)
        {
            // Element 0 is read as the ball furthest along the path; reactions start only past 80%
            // of the path coordinates.
            if (((float)pathLevel.listOfAllBallsInPath[0].positionInPath / (float)pathLevel.pathCordinatesArray.Length) > 0.8f)
            {
                PlayHoleGlowingEye();

                float eyeY = 0.0f;
                float snotNoseY = 0.0f;
                float lastPos = pathLevel.listOfAllBallsInPath[0].positionInPath;
                float maxPos = pathLevel.pathCordinatesArray.Length * 0.9f;
                float minPos = pathLevel.pathCordinatesArray.Length * 0.8f;
                if (lastPos > maxPos)
                {
                    lastPos = maxPos;
                }

                // The position between 80% and 90% maps to 0..1; e.g. with 1000 coordinates and
                // position 850 the factor is 0.5, giving eyeY -0.075 and snotNoseY 0.2195.
                // Positions past 900 are clamped, so the factor tops out at 1 (eyeY -0.15,
                // snotNoseY 0.279).
                eyeY = 0.15f * ((lastPos - minPos) / (maxPos - minPos)) * -1f;
                snotNoseY = 0.16f + 0.119f * ((lastPos - minPos) / (maxPos - minPos));

                // eye
                transform.GetChild(5).GetChild(0).transform.localPosition = new Vector3(-0f, eyeY, 0);

                // snot nose
                transform.GetChild(4).transform.localPosition = new Vector3(-0f, snotNoseY, 0);
            }
            else
            {
                // Back under 80%, the eye and nose return to rest. With no balls in the path,
                // neither branch runs and the last pose stays.
                StopHoleGlowingEye();
                transform.GetChild(5).GetChild(0).transform.localPosition = new Vector3(0f, 0f, 0);
                transform.GetChild(4).transform.localPosition = new Vector3(0f, 0.16f, 0);
            }
        }
    }

    private void CheckFreezingTime()
    {
        if (isSnowLevel)
        {
            if (triggerTime < timeSinceLevelStarted)
            {
                if (pathLevel.listOfAllBallsInPath.Count > 0)
                {
                    int freezingBallIndex = GetIndexForFrozzingBall();
                    if (freezingBallIndex >= 0)
                    {
                        GameLogic.StartFreezingSnowEff(this.transform.position, pathLevel.listOfAllBallsInPath[freezingBallIndex], frozzenCounter);
                    }
                }
                // The next trigger is scheduled even when no ball qualified, so a failed pick
                // waits a full random interval before trying again.
                triggerTime = timeSinceLevelStarted + UnityEngine.Random.Range(timeFrom, timeTo);
            }
        }
        else
        {
            if (isGummyLevel)
            {
                if (triggerTime < timeSinceLevelStarted)
                {
                    if (pathLevel.listOfAllBallsInPath.Count > 0)
                    {
                        int gummyBallIndex = GetIndexForGummyBall();
                        if (gummyBallIndex >= 0)
                        {
                            GameLogic.StartGummyEff(this.transform.position, pathLevel.listOfAllBallsInPath[gummyBallIndex]);
                        }
                    }
                    triggerTime = timeSinceLevelStarted + UnityEngine.Random.Range(timeFrom, timeTo);
                }
            }
        }
    }

    private int GetIndexForFrozzingBall()
    {
        // The caller checks that the list is not empty before calling; Random.Range with ints
        // excludes the upper bound, so the index is valid.
        int initRandom = UnityEngine.Random.Range(0, pathLevel.listOfAllBallsInPath.Count);
        int maxTries = 5;
        string specBallType = pathLevel.listOfAllBallsInPath[initRandom].specialBallType;
        string ballType = pathLevel.listOfAllBallsInPath[initRandom].ballType;
        List<string> ignoreParticles = new List<string> { "ball_sticky", "ball_gold",
                                                      "ball_silver", "ball_glass",
                                                      "ball_pearl", "ball_skull",
                                                      "ball_lava", "ball_firework",
                                                      "ball_gummy_remover"};
        try
        {
            // Five candidates are tested in total: the first pick, then one new pick after each
            // rejection. A ball qualifies if it has no special type or is already frozen, and its
            // ballType is not in the ignore list.
            while (maxTries > 0)
            {
                if (string.IsNullOrEmpty(specBallType) || specBallType == "frozen")
                {
                    if (!ignoreParticles.Contains(ballType))
                    {
                        return initRandom;
                    }
                }
                if (pathLevel.listOfAllBallsInPath.Count > 0)
                {
                    initRandom = UnityEngine.Random.Range(0, pathLevel.listOfAllBallsInPath.Count);
                    specBallType = pathLevel.listOfAllBallsInPath[initRandom].specialBallType;
                    ballType = pathLevel.listOfAllBallsInPath[initRandom].ballType;
                }
                else
                {
                    break;
                }
                maxTries--;
            }
        }
        catch { }

        // Reached when all tries fail or the loop throws, for example if the list shrinks between
        // count and index. Callers treat -1 as no target.
        return -1;
    }

    private int GetIndexForGummyBall()
    {
        int initRandom = UnityEngine.Random.Range(0, pathLevel.listOfAllBallsInPath.Count);
        int maxTries = 5;
        string specBallType = pathLevel.listOfAllBallsInPath[initRandom].specialBallType;
        string ballType = pathLevel.listOfAllBallsInPath[initRandom].ballType;
        List<string> ignoreParticles = new List<string> { "ball_sticky", "ball_gold",
                                                      "ball_silver", "ball_glass",
                                                      "ball_pearl", "ball_skull",
                                                      "ball_lava", "ball_firework",
                                                      "ball_gummy_remover"};
        try
        {
            while (maxTries > 0)
            {
                // The same search as GetIndexForFrozzingBall, except a ball that is already gummy
                // counts as eligible instead of a frozen one.
                if (string.IsNullOrEmpty(specBallType) || specBallType == "gummy")
                {
                    if (!ignoreParticles.Contains(ballType))
                    {
                        return initRandom;
                    }
                }
                if (pathLevel.listOfAllBallsInPath.Count > 0)
                {
                    initRandom = UnityEngine.Random.Range(0, pathLevel.listOfAllBallsInPath.Count);
                    specBallType = pathLevel.listOfAllBallsInPath[initRandom].specialBallType;
                    ballType = pathLevel.listOfAllBallsInPath[initRandom].ballType;
                }
                else
                {
                    break;
                }
                maxTries--;
            }
        }
        catch { }
        return -1;
    }

    private bool SetSnowFrozzing()
    {
        // An empty array means no freezing on this level. Otherwise entries 0 and 1 are the
        // interval bounds in seconds, and entry 2 is the count passed to StartFreezingSnowEff.
        if (MetaData.holeFrozzingTime.Length > 0)
        {
            isSnowLevel = true;
            snowEff.SetActive(true);
            timeFrom = MetaData.holeFrozzingTime[0];
            timeTo = MetaData.holeFrozzingTime[1];
            frozzenCounter = Convert.ToInt32(MetaData.holeFrozzingTime[2]);
            // The first trigger is measured from level start, because timeSinceLevelStarted begins
            // at zero.
            triggerTime = UnityEngine.Random.Range(timeFrom, timeTo);
            return true;
        }
        return false;
    }

    private bool SetGummyHole()
    {
        // Only entries 0 and 1 are read here; gummy effects take no count.
        if (MetaData.holeGummyTime.Length > 0)
        {
            isGummyLevel = true;
            gummyEff.SetActive(true);
            timeFrom = MetaData.holeGummyTime[0];
            timeTo = MetaData.holeGummyTime[1];
            triggerTime = UnityEngine.Random.Range(timeFrom, timeTo);
            return true;
        }
        return false;
    }

    private void SetHolePositionAndRotation()
    {
        // The hole sits at the x,y of the last path point. The rotation uses the angle stored in
        // the second-to-last point, minus 90 degrees, to face along the path.
        this.transform.localPosition = new Vector3(pathLevel.pathCordinatesArray[pathLevel.pathCordinatesArray.Length - 1][0],
                                                   pathLevel.pathCordinatesArray[pathLevel.pathCordinatesArray.Length - 1][1],
                                                   0f);
        this.transform.rotation = Quaternion.AngleAxis(pathLevel.pathCordinatesArray[pathLevel.pathCordinatesArray.Length - 2][2] - 90f, Vector3.forward);
    }

    public void PlayHoleAnimationOnStart()
    {
        animator.SetTrigger("playOnStart");
    }

    private void PlayHoleGlowingEye()
    {
        animator.SetBool("eyeGlowing", true);
    }

    private void StopHoleGlowingEye()
    {
        animator.SetBool("eyeGlowing", false);
    }

    public void AnimTriggerStoneBallIn()
    {
        animator.SetTrigger("triggerStoneIn");
        StartCoroutine(ShakeHole(0.75f));
    }

    public void AnimOnEndLevel()
    {
        animator.SetTrigger("triggerEnd");
        StartCoroutine(ShakeHole(2f));
    }

    public void SoundHoleExplode()
    {
        SingletoneFXManager.instance.PlaySoundFX("hole_explode");
    }

    IEnumerator ShakeHole(float shakeTime)
    {
        // For example, 2 seconds gives about 40 steps. Each step lerps at rate 20, so it lasts
        // roughly 0.05 s plus frame granularity.
        int shakeIteration = (int)(shakeTime / 0.05f);
        Vector3 initPosition = this.transform.position;
        for (int i = 0; i < shakeIteration; i++)
        {
            float t = 0f;
            float rate = 20f;
            Vector3 startPos = this.transform.position;
            // Targets are always drawn around the starting position, not the current one, so the
            // hole jitters within 0.08 units of where it began instead of drifting.
            Vector3 endPos = GetRndCloseVector(initPosition, 0.08f);
            while (t <= 1)
            {
                this.transform.position = Vector3.Lerp(startPos, endPos, t);
                t += Time.deltaTime * rate;
                yield return null;
            }
        }
        // Snaps back exactly, because the last lerp may stop short of its target.
        this.transform.position = initPosition;
    }

    Vector3 GetRndCloseVector(Vector3 startPoint, float factor)
    {
        float xoff = UnityEngine.Random.Range(-1.0f, 1.0f) * factor;
        float yoff = UnityEngine.Random.Range(-1.0f, 1.0f) * factor;
        // Only x and y are offset; z is kept so the hole keeps its depth.
        Vector3 outVec = new Vector3(startPoint.x + xoff, startPoint.y + yoff, startPoint.z);
        return outVec;
    }
}
