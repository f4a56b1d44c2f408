/*
 * Applies a lightning booster over an 8 by 4 box collider. Start sizes the box, computes its
 * rotated world corners, and in one pass damages or smashes every path ball whose position lies
 * inside. Two coroutines then run side by side: one flickers the object's first six children every
 * 0.05 s, and the other ends the booster after 0.5 s. Ending means unblocking the shooter,
 * notifying GameLogic and the tutorial, and destroying the object, which also stops the flicker
 * loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightBooster : MonoBehaviour
{
    bool isBallHitted = false;
    /// <summary>
    /// Holds five points, the four corners in order with the first repeated at the end, so
    /// IsBallInsideRectangle can walk four edges as pairs i and i+1.
    /// </summary>
    Vector3[] rectanglePoints;
    BoxCollider2D boxOfLight;


    void Start()
    {
        boxOfLight = GetComponent<BoxCollider2D>();
        boxOfLight.size = new Vector2(8f, 4f);

        //пересчет координат углов
        rectanglePoints = GetBoxCorners();
        TriggerBallCollision();

        StartCoroutine(DoLightning());
        StartCoroutine(FinishLightning());
    }

    bool IsBallInsideRectangle(Vector3 inputVector)
    {
        // A point exactly on an edge gives D equal to 0 and so counts as inside.
        bool resultCode = true;

        for (int i = 0; i < 4; i++)
        {
            // A, B and C define the line Ax + By + C = 0 through corner i and corner i+1, and D is
            // the signed value for the tested point. The corners go round clockwise, so interior
            // points give a negative D on every edge. For the unrotated 8 by 4 box at the origin,
            // the left edge gives D = -16 at the center and +16 at x = -8.
            float A = -1 * (rectanglePoints[i + 1].y - rectanglePoints[i].y);
            float B = (rectanglePoints[i + 1].x - rectanglePoints[i].x);
            float C = -1 * (A * rectanglePoints[i].x + B * rectanglePoints[i].y);
            float D = A * inputVector.x + B * inputVector.y + C;

            if (D > 0)
            {
                resultCode = false;
                break;
            }
        }

        return resultCode;
    }

    Vector3[] GetBoxCorners()
    {
        // Getting references
        BoxCollider2D box = boxOfLight;
        Transform boxTransform = box.transform;
        Vector3 boxCenter = box.bounds.center;
        // Computes the half-size in world units from the collider size times this transform's
        // localScale only; at scale 1 the 8 by 4 box gives extents (4, 2).
        Vector2 extents = new Vector2(box.size.x * boxTransform.localScale.x * .5f,
                                      box.size.y * boxTransform.localScale.y * .5f);
        // Calculating unrotated corners
        Vector3 A = new Vector2(-extents.x, -extents.y);
        Vector3 B = new Vector2(-extents.x, extents.y);
        Vector3 C = new Vector2(extents.x, -extents.y);
        Vector3 D = new Vector2(extents.x, extents.y);
        // Rotating the corners around the box's pivot
        A = RotatePointAroundPivot(A, Vector3.zero, boxTransform.eulerAngles);
        B = RotatePointAroundPivot(B, Vector3.zero, boxTransform.eulerAngles);
        C = RotatePointAroundPivot(C, Vector3.zero, boxTransform.eulerAngles);
        D = RotatePointAroundPivot(D, Vector3.zero, boxTransform.eulerAngles);
        // Getting the absolute BoxCorners
        A = boxCenter + A;
        B = boxCenter + B;
        C = boxCenter + C;
        D = boxCenter + D;
        // Returning the corners
        return new Vector3[] { A, B, D, C, A };
    }

    Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point

        return point; // return it
    }

    void TriggerBallCollision()
    {
        for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
        {
            List<int> ballsToSmash = new List<int>();
            for (int j = 0; j < Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count; j++)
            {
                if (j != -1 && j != Main.instance.pathsInLevel[i].listOfAllBallsInPath.Count)
                {
                    var ball = Main.instance.pathsInLevel[i].listOfAllBallsInPath[j];
                    if (IsBallInsideRectangle(ball.positionOfBall))
                    {
                        if (ball.specialBallType == "frozen")
                        {
                            // A frozen ball inside the box loses one frozen level and scores 100.
                            // While its counter stays at 0 or above, it only swaps its sprite and
                            // survives this strike. Once the counter drops below 0, it loses the
                            // frozen state and falls through to the normal smash check below.
                            ball.frozenCounter--;
                            HUD.instance.IncreseScore(100, ball.transform.position, string.Empty, new Color32(), string.Empty);
                            if (ball.frozenCounter < 0)
                            {
                                ball.specialBallType = string.Empty;
                                ball.ballSpecialSprite.GetComponent<SpriteRenderer>().sprite = null;
                            }
                            else
                            {
                                ball.ballSpecialSprite.GetComponent<SpriteRenderer>().sprite = TextureResources.instance.GetSpriteByBallType("frozen" + ball.frozenCounter.ToString());
                                continue;
                            }
                        }
                        if (!GameSettings.typesOfBallsIndestructible.Contains(ball.ballType))
                        {
                            // Stores the ball's list index on its path, which is the form
                            // DoBooster1Lightning takes.
                            ballsToSmash.Add(Main.instance.pathsInLevel[i].listOfAllBallsInPath.IndexOf(ball));
                        }
                    }
                }
            }
            // Called for every path, including paths with an empty list.
            GameLogic.DoBooster1Lightning(Main.instance.pathsInLevel[i], ballsToSmash);
        }
    }
    
    public IEnumerator FinishLightning()
    {
        yield return new WaitForSeconds(0.5f);
        Shooter.instance.blockShooterBooster = false;
        GameLogic.BoosterUsingFinished();

        Main.instance.tutorialManager.ActivateConditionBooster(0);
        Destroy(this.gameObject);
    }

    public IEnumerator DoLightning()
    {
        while (true)
        {
            // Shows one random pattern every 0.05 s until FinishLightning destroys the object.
            yield return new WaitForSeconds(0.05f);
            // Three slots of randomly drawn child indices; -1 marks an empty slot that matches no
            // child.
            int[] lightArr = { -1, -1, -1 };
            for (int i = 0; i < 3; i++)
            {
                int rnd = Random.Range(0, 6);

                bool checkExist = false;
                for (int j = 0; j < 3; j++)
                {
                    if (rnd == lightArr[i])
                    {
                        checkExist = true;
                        break;
                    }
                    else
                    {
                        checkExist = false;
                    }
                }

                if (!checkExist)
                {
                    lightArr[i] = rnd;
                }

                while (checkExist)
                {
                    rnd = Random.Range(0, 7);

                    for (int j = 0; j < 3; j++)
                    {
                        if (rnd != lightArr[i])
                        {
                            checkExist = false;
                        }
                        else
                        {
                            checkExist = true;
                            break;
                        }
                    }

                    if (!checkExist)
                    {
                        lightArr[i] = rnd;
                    }
                }
            }

            // Child i is shown when any slot holds i and hidden otherwise, so the object needs at
            // least six children.
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (lightArr[j] == i)
                    {
                        this.transform.GetChild(i).gameObject.SetActive(true);
                        break;
                    }
                    else
                    {
                        this.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
