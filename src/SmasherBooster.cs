/*
 * Smashes a given list of balls in up to two groups of
 * GameSettings.booster3SmasherHalfOfNumBallsToDestroy balls each, with one "smash" animation per
 * group. StartSmasherBooster stores the list, places the smasher over the first group and triggers
 * the animation. AnimDestroySetOfBalls sends the current group to GameLogic.DoBooster4SmasherHit.
 * AnimCheckIsEnd either moves the smasher to the second group and triggers the animation again or,
 * after the last group, marks this smasher finished and destroys it. The booster as a whole ends
 * only when every SmasherBooster in the scene has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmasherBooster : MonoBehaviour
{
    public Animator anim;

    List<Ball> listBallsToSmash;
    /// <summary>
    /// The 1-based number of the group being smashed; it never exceeds numOfParts.
    /// </summary>
    int currentActivePartOfArray;
    int numOfParts;

    bool smashingIsFinished = false;

    public void StartSmasherBooster(List<Ball> ballsToSmash)
    {
        listBallsToSmash = ballsToSmash;
        currentActivePartOfArray = 1;

        // Uses one group when the list fits in a single group and two otherwise; with a group size
        // of 5, 8 balls give two groups, and balls beyond index 9 are never touched.
        if (listBallsToSmash.Count <= GameSettings.booster3SmasherHalfOfNumBallsToDestroy)
        {
            numOfParts = 1;
        }
        else
        {
            numOfParts = 2;
        }

         SetSmasherPosition(1);
         anim.SetTrigger("smash");
    }
    
	public void AnimCheckIsEnd()
	{
        if (numOfParts != currentActivePartOfArray)
        {
            currentActivePartOfArray++;
            SetSmasherPosition(currentActivePartOfArray);
            anim.SetTrigger("smash");
        }
        else
        {
            CheckIsSmashingFinished();
            Destroy(gameObject);
        }
    }

    public void AnimDestroySetOfBalls()
    {
        var listToDelete = new List<Ball>();
        var startIndex = 0;
        var finalIndex = 0;
        // Group n covers indices (n-1)*size up to n*size-1, cut short at the end of the list; with
        // size 5 and 8 balls, group 1 is 0..4 and group 2 is 5..7. Null entries are skipped.
        finalIndex = currentActivePartOfArray * GameSettings.booster3SmasherHalfOfNumBallsToDestroy;
        startIndex = finalIndex - GameSettings.booster3SmasherHalfOfNumBallsToDestroy;
        for (var i = startIndex; i < finalIndex; ++i)
        {
            if (listBallsToSmash.Count - i > 0)
            {
                if (listBallsToSmash[i] != null)
                {
                    listToDelete.Add(listBallsToSmash[i]);
                }
            }
            else
            {
                break;
            }
        }
        
        if (listToDelete.Count > 0)
        {
            GameLogic.DoBooster4SmasherHit(listToDelete);
        }
    }

    void SetSmasherPosition(int partNum)
    {
        int ballIndex = 0;
        int ballPosOnPath = 0;
        float xPosGO = 0f;
        float yPosGO = 0f;

        if (partNum == 1)
        {
            // The first group is the whole list when the list is shorter than one group, and a
            // full group otherwise; 8 balls with size 5 give 5.
            int firstGroupSize = listBallsToSmash.Count - GameSettings.booster3SmasherHalfOfNumBallsToDestroy;
            if (firstGroupSize < 0)
            {
                firstGroupSize = listBallsToSmash.Count;
            }
            else
            {
                firstGroupSize = GameSettings.booster3SmasherHalfOfNumBallsToDestroy;
            }

            // Places the smasher over the middle ball of the group. For an odd size, that is index
            // (size-1)/2, which is index 2 for a size of 5, and it uses the ball's own position.
            // For an even size, it takes the lower of the two middle balls and reads its point
            // from the path coordinate table offset by 320.
            if (firstGroupSize % 2 == 0)
            {
                ballIndex = firstGroupSize / 2 - 1;
                ballPosOnPath = listBallsToSmash[ballIndex].positionInPath;
                xPosGO = listBallsToSmash[ballIndex].pathLevel.pathCordinatesArray[ballPosOnPath - 320][0];
                yPosGO = listBallsToSmash[ballIndex].pathLevel.pathCordinatesArray[ballPosOnPath - 320][1];
            }
            else
            {
                ballIndex = (firstGroupSize - 1) / 2;
                ballPosOnPath = listBallsToSmash[ballIndex].positionInPath;
                xPosGO = listBallsToSmash[ballIndex].positionOfBall.x;
                yPosGO = listBallsToSmash[ballIndex].positionOfBall.y;
            }

            // Mirrors the smasher horizontally when the first target lies right of x = 0; only the
            // first group sets the scale.
            if (xPosGO > 0)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        else if (listBallsToSmash.Count - 1 == 0)
        {
            ballIndex = (listBallsToSmash.Count - GameSettings.booster3SmasherHalfOfNumBallsToDestroy) / 2 - 1;
            ballIndex = ballIndex + GameSettings.booster3SmasherHalfOfNumBallsToDestroy;
            ballPosOnPath = listBallsToSmash[ballIndex].positionInPath;
            xPosGO = listBallsToSmash[ballIndex].pathLevel.pathCordinatesArray[ballPosOnPath - 320][0];
            yPosGO = listBallsToSmash[ballIndex].pathLevel.pathCordinatesArray[ballPosOnPath - 320][1];
        }
        else
        {
            // Finds the middle of the second group; with 8 balls and size 5, (8-5-1)/2 = 1, plus 5
            // gives index 6, the center of 5..7.
            ballIndex = (listBallsToSmash.Count - GameSettings.booster3SmasherHalfOfNumBallsToDestroy - 1) / 2;
            ballIndex = ballIndex + GameSettings.booster3SmasherHalfOfNumBallsToDestroy;
            ballPosOnPath = listBallsToSmash[ballIndex].positionInPath;
            xPosGO = listBallsToSmash[ballIndex].positionOfBall.x;
            yPosGO = listBallsToSmash[ballIndex].positionOfBall.y;
        }

        Vector3 startPos = new Vector3(xPosGO, yPosGO, -6f);

        // The first group places the smasher instantly; later groups fly it there from where it
        // stands.
        if (partNum == 1)
        {
            transform.position = startPos;
        }
        else
        {
            StartCoroutine(FlyToPosition(transform.position, startPos));
        }
    }

    IEnumerator FlyToPosition(Vector3 startPosition, Vector3 endPosition)
    {
        // t grows by 2 per second, so the flight lasts about half a second.
        float rate = 2.0f;
        float t = 0.0f;

        while (t <= 1.0)
        {
            transform.position = Vector3.Lerp(startPosition, endPosition, t);
            t += Time.deltaTime * rate;
            yield return null;
        }
    }

    void CheckIsSmashingFinished()
    {
        // Set before the scan so that this smasher, which is still alive here, counts itself as
        // finished.
        smashingIsFinished = true;
        bool flag = true;
        SmasherBooster[] smashers = FindObjectsOfType<SmasherBooster>();
        for (int i = 0; i < smashers.Length; i++)
        {
            if (!smashers[i].smashingIsFinished)
            {
                flag = false;
                break;
            }
        }
        if (flag)
        {
            GameLogic.FinishBooster4Smasher();

            Main.instance.tutorialManager.ActivateConditionBoosterSmasherUsed();
        }
    }
}
