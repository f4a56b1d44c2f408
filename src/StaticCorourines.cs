/*
 * Singleton host for the timers that end power-ups. Each Return…Coroutune method stores its
 * enumerators in static fields and starts them on the instance. When they expire, the reverse,
 * slow and stop timers raise one of Main's backFrom… flags, while the speedy timer clears its
 * power-up directly. The reverse and slow power-ups also run a second coroutine that changes
 * MetaData.speedOfBallInPath by 1 every 0.05 seconds. The Stop…Cors methods cancel what was
 * started and raise the end flag at once, and StopAllActiveCoroutines chooses which one to call
 * from Main's active power-up name.
 */
using UnityEngine;
using System.Collections;

public class StaticCorourines : MonoBehaviour
{
    public static StaticCorourines instance;
    /// <summary>
    /// Enumerators are kept in statics so the Stop methods can cancel the exact instances that were
    /// started; they stay null until first started.
    /// </summary>
    public static IEnumerator reverseCoroutine = null;
    public static IEnumerator reverseCoroutineIncreasingSpeed;
    public static IEnumerator slowCoroutine = null;
    public static IEnumerator slowCoroutineDecreasingSpeed;
    public static IEnumerator stopCoroutine = null;
    public static IEnumerator speedyCoroutine = null;

    void Awake()
    {
        // Set in Awake so other scripts can use the instance from their Start calls.
        instance = this;
    }

    IEnumerator ReturnFromReversePower(float timeOfMovingBackward)
    {
        yield return new WaitForSeconds(timeOfMovingBackward);
        // When the reverse time is up, the end flag is raised and the speed ramp is stopped in
        // case it has not reached its target yet.
        ExecuteEndReverceCoroutine();
        StopCoroutine(reverseCoroutineIncreasingSpeed);
    }

    IEnumerator IncreasingSpeedReverse()
    {
        // Example: starting from 0 with level speed 10, the loop runs 24 times, about 1.2 seconds,
        // to reach 24.
        while (MetaData.speedOfBallInPath < Main.instance.speedForLevel + 14)
        {
            yield return new WaitForSeconds(0.05f);
            MetaData.speedOfBallInPath += 1;
        }
    }

    public void ExecuteEndReverceCoroutine()
    {
        Main.instance.backFromReversePower = true;        
    }

    public void ReturnFromReversePowerCoroutune(float timeOfMovingBackward)
    {
        // Both enumerators exist before either starts, so the timer can later stop the ramp by
        // reference.
        reverseCoroutineIncreasingSpeed = IncreasingSpeedReverse();
        reverseCoroutine = ReturnFromReversePower(timeOfMovingBackward);
        instance.StartCoroutine(reverseCoroutine);
        instance.StartCoroutine(reverseCoroutineIncreasingSpeed);
    }

    public void StopReverseCors()
    {
        // The null checks cover a cancel that comes before any reverse was started; the end flag
        // is raised either way.
        if (reverseCoroutine != null)
        {
            StopCoroutine(reverseCoroutine);
        }
        if (reverseCoroutineIncreasingSpeed != null)
        {
            StopCoroutine(reverseCoroutineIncreasingSpeed);
        }
        ExecuteEndReverceCoroutine();
    }

    IEnumerator ReturnFromSlowPower()
    {
        yield return new WaitForSeconds(GameSettings.timeOfSlowPowerUp);
        // The ramp-down is stopped first so it cannot keep lowering speed after the slow period
        // ends.
        StopCoroutine(slowCoroutineDecreasingSpeed);
        ExecuteEndSlowCoroutine();
    }

    IEnumerator DecreasingSpeedSlow()
    {
        // Example: from speed 20 down to a slow speed of 8 takes 12 decrements, 0.6 seconds.
        while (true)
        {
            if (MetaData.speedOfBallInPath > GameSettings.speedInSlowPowerUp)
            {
                yield return new WaitForSeconds(0.05f);
                MetaData.speedOfBallInPath -= 1;
            }
            else
            {
                break;
            }
        }
    }

    public void ExecuteEndSlowCoroutine()
    {
        Main.instance.backFromSlowPower = true;        
    }

    public void ReturnFromSpeedyPowerCoroutune()
    {
        speedyCoroutine = ReturnFromSpeedyPower();
        instance.StartCoroutine(speedyCoroutine);
    }

    public void ReturnFromSlowPowerCoroutune()
    {
        slowCoroutine = ReturnFromSlowPower();
        slowCoroutineDecreasingSpeed = DecreasingSpeedSlow();
        instance.StartCoroutine(slowCoroutine);
        instance.StartCoroutine(slowCoroutineDecreasingSpeed);
    }

    public void StopSlowCors()
    {
        if (slowCoroutine != null)
        {
            StopCoroutine(slowCoroutine);
        }
        if (slowCoroutineDecreasingSpeed != null)
        {
            StopCoroutine(slowCoroutineDecreasingSpeed);
        }
        ExecuteEndSlowCoroutine();
    }
    IEnumerator ReturnFromStopPower(string powerUpName)
    {
        // The plain stop power-up and the sticky bomb share this timer and flag and differ only in
        // duration.
        if (powerUpName == "stop")
        {
            yield return new WaitForSeconds(GameSettings.timeOfStopPowerUp);
        }
        else
        {
            yield return new WaitForSeconds(GameSettings.timeOfStickySuperBombStop);
        }
        
        ExecuteEndStopCoroutine();
    }

    public void ExecuteEndStopCoroutine()
    {
        Main.instance.backFromStopPower = true;        
    }

    public void ReturnFromStopPowerCoroutune(string powerUpName)
    {
        stopCoroutine = ReturnFromStopPower(powerUpName);
        instance.StartCoroutine(stopCoroutine);
    }

    public void StopStopCors()
    {
        if (stopCoroutine != null)
        {
            StopCoroutine(stopCoroutine);
        }
        ExecuteEndStopCoroutine();
    }

    public void StopSpeedyCors()
    {
        if (speedyCoroutine != null)
        {
            StopCoroutine(speedyCoroutine);
        }
        ExecuteEndSpeeedyCoroutine();
    }

    public void ExecuteEndSpeeedyCoroutine()
    {
        Main.instance.backFromSpeedyPower = true;
    }

    IEnumerator ReturnFromSpeedyPower()
    {
        yield return new WaitForSeconds(GameSettings.timeOfSpeedyPowerUp);
        // Unlike the other timers, this one raises no flag: it clears the active power-up, hides
        // the highlighter line and restores the default shot speed itself.
        Main.instance.isSomePowerUpActivated = false;
        Shooter.instance.highlighterLine.SetActive(false);
        MetaData.speedOfBallShot = GameSettings.defaultSpeedOfShootedBall;
    }

    public void ExecuteEndFreezeCoroutine()
    {
        Main.instance.backFromFreezePower = true;
    }

    /// <summary>
    /// Freeze has no timer here, so stopping it only raises its end flag.
    /// </summary>
    public void StopFreezeCors()
    {
        ExecuteEndFreezeCoroutine();
    }

    public void StopAllActiveCoroutines()
    {
        // Acts only while a power-up is active; names not listed fall through to no action.
        if (Main.instance.isSomePowerUpActivated)
        {
            switch (Main.instance.activePowerUpName)
            {
                case "reverse":
                    {
                        CylevexDebug.Log("reverse");
                        StopReverseCors();
                        break;
                    }
                case "stop":
                    CylevexDebug.Log("stop");
                    StopStopCors();
                    break;
                case "slow":
                    CylevexDebug.Log("slow");
                    StopSlowCors();
                    break;
                // Sticky shares the stop timer, so it is cancelled the same way.
                case "sticky":
                    CylevexDebug.Log("sticky");
                    StopStopCors();
                    break;
                case "freeze":
                    CylevexDebug.Log("freeze");
                    StopFreezeCors();
                    break;
                case "speed-shot":
                    CylevexDebug.Log("speed-shot");
                    StopSpeedyCors();
                    break;
                default:
                    break;
            }
        }
    }
}
