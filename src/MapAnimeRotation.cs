/*
 * Rocks the object back and forth around its z axis, counting physics steps in i. For the first
 * miliseconds steps it turns one way. For the next miliseconds steps it turns the other way at
 * double the angle. The cycle then repeats, and the rotation flag only chooses which direction
 * comes first.
 */
using UnityEngine;

public class MapAnimeRotation : MonoBehaviour {
	private float time;
	private Vector3 rotationEuler;
	public bool rotation;
	public int i;
	public float rotation_angle = 3;
	private bool flag = true;
	public int miliseconds = 200;

	void Start () {

	}

	private void FixedUpdate() {
		MoveWavy ();
	}

	public void MoveWavy ()
	{
		// The counter advances before the checks. With miliseconds = 200, steps 1–199 turn one
		// way, steps 200 and 400 do nothing, steps 201–399 turn back, and step 401 resets i to 0.
		i++;
		if (rotation) { 
			if (i < miliseconds) {
				// The angle builds up in rotationEuler and is reapplied as a whole, so the offset
				// from the start keeps growing rather than being added to the current rotation.
				rotationEuler -= Vector3.forward * rotation_angle * Time.deltaTime;
				transform.rotation = Quaternion.Euler(rotationEuler);

			} else if (i > miliseconds && i < miliseconds * 2) {
				// flag is never set back to true, so the angle doubles only once; from the second
				// cycle on, both phases use the doubled angle.
				if (flag) {
					flag = false;
					rotation_angle = rotation_angle * 2;
				}

				rotationEuler += Vector3.forward * rotation_angle * Time.deltaTime;
				transform.rotation = Quaternion.Euler(rotationEuler);

			} else if (i > miliseconds * 2) {
				i = 0;
			}
		} else {
			if (i < miliseconds) {
				rotationEuler += Vector3.forward * rotation_angle * Time.deltaTime;
				transform.rotation = Quaternion.Euler(rotationEuler);

			}
			else if (i > miliseconds && i < miliseconds * 2) {
				if (flag) {
					flag = false;
					rotation_angle = rotation_angle * 2;
				}

				rotationEuler -= Vector3.forward * rotation_angle * Time.deltaTime;
				transform.rotation = Quaternion.Euler(rotationEuler);

			}
			else if (i > miliseconds * 2) {
				i = 0;
			}
		}
	}
}
