/*
 * Moves the object along the same cosine/sine path as the waver. It also spins the object around z
 * every frame by an angle that slowly grows more negative.
 */
using UnityEngine;

public class MapRotate : MonoBehaviour {
	private float time;
	private float zRotation;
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


	void Start () {
		
	}

	void Update () {
		MoveWavy ();
	}

	public void MoveWavy ()
	{
		// previousXValue is read only from the second frame on, once x has been computed.
		if (counter > 0) {
			previousXValue = x;
		}

		time += Time.deltaTime * speed / 10;
		x = amplitudeX * Mathf.Cos(omegaX * time);
		float y = amplitudeY * Mathf.Sin(omegaY * time);

		// zRotation is used as a per-frame increment, so the spin speeds up by 0.0001 each frame;
		// once it passes -20 it is raised by 1.
		zRotation -= 0.0001f;
		if (zRotation < -20) {
			zRotation++;
		}
		transform.Rotate (0, 0, zRotation, Space.Self);

		// direction is never set back to true, so this extra turn happens only the first time x
		// goes negative while increasing.
		if (x < 0 && (previousXValue < x) && direction) {
			transform.Rotate (0, 0, zRotation + 1, Space.Self);
		    direction = false;
		}

		transform.localPosition = new Vector3 (x, y, 0);
		counter++;

	}

}
