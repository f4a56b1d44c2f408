/*
 * Builds crash reports from Unity log messages and sends them to the game's web service. The
 * handler has the Application.LogCallback shape and ignores every log type except Exception. For
 * exceptions it records the active scene name and, in SceneGame, a snapshot of level, game, path
 * and shooter state before calling SendExceptionData. m_ExceptionCount limits how many reports go
 * out and is reset in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;

public class UtilExceptionHandler : MonoBehaviour
{
    public bool setExceptionsCallback = false;
    /// <summary>
    /// Counts the exceptions reported since Start and also numbers each report sent.
    /// </summary>
    int m_ExceptionCount = 0;

    void Awake()
    {
    }

    void Start()
    {
        // Resets the limit whenever this component starts, so a new instance allows five more
        // reports.
        m_ExceptionCount = 0;
    }

    void onApplication_logMessageReceived(string condition, string stackTrace, LogType type)
    {
        // After five reports, m_ExceptionCount > 4 drops every further one. Non-exception logs
        // never advance the count.
        if (m_ExceptionCount > 4)
        {
            return;
        }
        if (type == LogType.Exception)
        {
            // Incremented before sending, so the first report carries 1 and the last allowed one
            // carries 5.
            m_ExceptionCount++;
            string ex = "Scene: ";
            ex += SceneManager.GetActiveScene().name + "\n";
            StringBuilder data = new StringBuilder();
            data.Append(ex);
            data.Append("Scene data\n");

            // SceneMap adds nothing past the scene header.
            if (SceneManager.GetActiveScene().name == "SceneMap")
            {
            }
            
            else if (SceneManager.GetActiveScene().name == "SceneGame")
            {
                // currentLevel is shown plus one, so a stored 0 appears as 1.
                data.Append("\nMetaData - CurrentLevel: " + (MetaData.currentLevel + 1));
                data.Append("\nGameMain - ballsAreInHole " + Main.ballsAreInHole);
                data.Append("\nGameMain - endGame " + Main.endGame);
                data.Append("\nGameMain - isGamePaused " + Main.isGamePaused);
                // A null value leaves its line out instead of printing an empty value.
                if (Main.instance.activePowerUpName != null)
                {
                    data.Append("\nGameMain - activePowerUpName " + Main.instance.activePowerUpName);
                }
                data.Append("\nGameMain - gameIsStarted " + Main.instance.gameIsStarted);
                data.Append("\nGameMain - globalMoving " + Main.instance.globalMoving);
                data.Append("\nGameMain - globalMovingForward " + Main.instance.globalMovingForward);
                data.Append("\nGameMain - initSpeedUp " + Main.instance.initSpeedUp);
                data.Append("\nGameMain - isFirstBallTouchEnd " + Main.instance.isFirstBallTouchEnd);
                // The report labels this value isRewindTriggered although it reads isRewindActive,
                // so search reports by the label.
                data.Append("\nGameMain - isRewindTriggered " + Main.instance.isRewindActive);
                data.Append("\nGameMain - isSomePowerUpActivated " + Main.instance.isSomePowerUpActivated);
                data.Append("\nGameMain - isTriggedFinish " + Main.instance.isTriggedFinish);
                data.Append("\nGameMain - numBallsOnSpeedUp " + Main.instance.numBallsOnSpeedUp);
                data.Append("\nGameMain - scoreInCurrentLevel " + Main.instance.scoreInCurrentLevel);
                data.Append("\nGameMain - speedForLevel " + Main.instance.speedForLevel);
                data.Append("\nGameMain - speedUpInPlayTime " + Main.instance.speedUpInPlayTime);

                // Null checks cover the arrays and lists whose Length or Count is read.
                // Main.instance, Shooter.instance and each pathsInLevel element are dereferenced
                // without a check.
                if (Main.instance.pathsInLevel != null)
                {
                    for (int i = 0; i < Main.instance.pathsInLevel.Length; i++) {
                        if(Main.instance.pathsInLevel[i].arrayOfBallsForPathCurrentLevel != null) {
                            data.Append("\nGamePath " + i + " - arrayOfBallsForPathCurrentLevel " + Main.instance.pathsInLevel[i].arrayOfBallsForPathCurrentLevel.Length);
                        }
                        if(Main.instance.pathsInLevel[i].listOfAllBallsInPath != null) {
                            data.Append("\nGamePath " + i + " - listOfAllBallsInPath " + Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count);
                        }
                        data.Append("\nGamePath " + i + " - NumberOfCreatedBalls " + Main.instance.pathsInLevel[i].NumberOfCreatedBalls);
                        if(Main.instance.pathsInLevel[i].tempListBallsToMoveBack != null) {
                            data.Append("\nGamePath " + i + " - tempListBallsToMoveBack " + Main.instance.pathsInLevel[i].tempListBallsToMoveBack.Count);
                        }
                        if(Main.instance.pathsInLevel[i].tempListBallsToMoveForward != null) {
                            data.Append("\nGamePath " + i + " - tempListBallsToMoveForward " + Main.instance.pathsInLevel[i].tempListBallsToMoveForward.Count);
                        }
                        if(Main.instance.pathsInLevel[i].tempListBounceBalls != null) {
                            data.Append("\nGamePath " + i + " - tempListBounceBalls " + Main.instance.pathsInLevel[i].tempListBounceBalls.Count);
                        }
                        data.Append("\nGamePath " + i + " - tempSpeedUpCreatedBalls " + Main.instance.pathsInLevel[i].tempSpeedUpCreatedBalls);
                    }
                }

                data.Append("\nShooter - blockShooterBooster " + Shooter.instance.blockShooterBooster);
                data.Append("\nShooter - booster4SmasherInput " + Shooter.instance.booster4SmasherInput);
                data.Append("\nShooter - booster5LaserInput " + Shooter.instance.booster5LaserInput);
                data.Append("\nShooter - canShot " + Shooter.instance.canShot);
                if (Shooter.instance.FlyingBall != null)
                {
                    data.Append("\nShooter - FlyingBall " + Shooter.instance.FlyingBall);
                }
                if (Shooter.instance.nextBallToShoot != null)
                {
                    data.Append("\nShooter - nextBallToShoot " + Shooter.instance.nextBallToShoot);
                }
                data.Append("\nShooter - numberOfShoots " + Shooter.instance.numberOfShoots);
                if (Shooter.instance.typeBallNextToShoot != null)
                {
                    data.Append("\nShooter - typeBallNextToShoot " + Shooter.instance.typeBallNextToShoot);
                }
                if (Shooter.instance.typeBallToShoot != null)
                {
                    data.Append("\nShooter - typeBallToShoot " + Shooter.instance.typeBallToShoot);
                }
            }

            // Final layout: "Exception: <message>", the stack trace, a blank line, the scene
            // header and dumped state, then two newlines.
            string dataSend = type + ": " + condition + "\n" + stackTrace + "\n\n" + data + "\n\n";

            //DATABASE SEND DATA ABOUT INTERNAL CRASH
            SingletoneDBWebService.Instance.SendExceptionData(dataSend, m_ExceptionCount);
        }
    }
}
