/*
 * Moves the object each frame along a wave path: x is a cosine of amplitudeX and y is a sine of
 * amplitudeY, with time scaled by speed/10. When rotation is set, it flips the object 180° around
 * y as horizontal travel reverses, so it faces its heading.
 */
using UnityEngine;

public class MapAnimeWaver : MonoBehaviour {
	private float time;
	public float amplitudeX = 50f;
	public float amplitudeY = 3;
	public float omegaX = 1.5f;
	public float omegaY = 4;
	public float speed = 4;
	public float rand;

	private bool direction = true;
	private int counter = 0;
	private float previousXValue;
	private float x;
	private float y;

	public bool rotation = true;

	void Start () {
		
	}

	void Update () {
		MoveWavy ();
	}

	public void MoveWavy ()
	{
		// previousXValue is taken only from the second call on, because x has no computed value
		// before the first call.
		if (counter > 0) {
			previousXValue = x;
		}

		time += Time.deltaTime * speed / 10;
		x = amplitudeX * Mathf.Cos(omegaX * time);
		y = amplitudeY * Mathf.Sin(omegaY * time);

		// x is below zero and increasing here, so the object is heading toward positive x.
		if (x < 0 && rotation && (previousXValue < x) && direction) {
			transform.Rotate (0, 180, 0, Space.Self);
		    direction = false;
		}

		// counter > amplitudeX holds back the return flip until that many frames have passed.
		if (counter > amplitudeX && x > 0 && rotation && (previousXValue > x) && !direction) {
			transform.Rotate(0, 180, 0, Space.Self);
			direction = true;

		}

		transform.localPosition = new Vector3 (x, y, 0);
		counter++;

	}

}
