/*
 * Mirrors a child of a Ball back and forth by sweeping its x scale between -1 and 1 while the ball
 * moves and play is unpaused. Each physics step moves a counter by an amount tied to the ball's
 * step size and the shared path speed. When the ball changes travel direction, the sweep direction
 * flips too, so the animation follows the ball's motion.
 */
using UnityEngine;

public class GlassSuperBall : MonoBehaviour
{
    private Ball parentBall;
    private float counter;
    /// <summary>
    /// Current x scale, kept within [-1, 1]; it starts at -1 to match the mirrored scale set in
    /// Start.
    /// </summary>
    private float scaleCounter = -1.0f;
    private bool goInPlus = true;
    private bool isGoingForward = true;

	// Use this for initialization
	void Start ()
    {
        parentBall = transform.parent.gameObject.GetComponent<Ball>();
        transform.localScale = new Vector3(-1, 1, 1);
        
	}
	
	void FixedUpdate ()
    {
	    if (!Main.isGamePaused && parentBall.isBallMoving)
        {
            if (parentBall.isMovingForward)
            {
                // On the first step after the ball turns forward again, the sweep reverses; the
                // backward branch below does the same, so each change of travel direction flips
                // the sweep once.
                if (!isGoingForward)
                {
                    isGoingForward = true;
                    if (goInPlus)
                    {
                        goInPlus = false;
                    }
                    else
                    {
                        goInPlus = true;
                    }
                }
            }
            else
            {
                if (isGoingForward)
                {
                    isGoingForward = false;
                    if (goInPlus)
                    {
                        goInPlus = false;
                    }
                    else
                    {
                        goInPlus = true;
                    }
                }
            }

            if (goInPlus)
            {
                // Example: with stepsOfMoving 5 and path speed 10, each step adds 0.2, so a full
                // sweep from -1 to 1 takes ten physics steps.
                scaleCounter += parentBall.stepsOfMoving * MetaData.speedOfBallInPath * 0.004f;
            }
            else
            {
                scaleCounter -= parentBall.stepsOfMoving * MetaData.speedOfBallInPath * 0.004f;
            }


            // Clamp at either end and bounce the sweep back the other way.
            if (scaleCounter > 1.0f)
            {
                scaleCounter = 1.0f;
                goInPlus = false;
            }
            if (scaleCounter < -1.0f)
            {
                scaleCounter = -1.0f;
                goInPlus = true;
            }

            transform.localScale = new Vector3(scaleCounter, 1, 1);
        }
	}
}
