/*
 * Finds the Ball on the parent object at start, then checks each physics step whether play is
 * unpaused and that ball is moving.
 */
using UnityEngine;

public class GemBall : MonoBehaviour
{
    private Ball parentBall;

	// Use this for initialization
	void Start ()
    {
        parentBall = transform.parent.gameObject.GetComponent<Ball>();
	}
	
	void FixedUpdate ()
    {
	    if (!Main.isGamePaused && parentBall.isBallMoving)
        {
            
        }
	}
}
