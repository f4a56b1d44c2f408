/*
 * Sways an object around the local position and z rotation it had at Start. Each enabled motion
 * picks a random target within its amplitude, alternating sides of that start value, and moves
 * toward it at a fixed rate per second. Update runs each enabled motion independently every frame.
 */
using UnityEngine;

public class PositionWawer : MonoBehaviour
{

	public UnityEngine.UI.Image inputColor;
	public bool XMove;
	public bool YMove;
	public bool RotateMove;

	public float xMovingAmplitude = 10;
	public float yMovingAmplitude = 10;
	public float rotationAmplitude = 10;

	public float xMovingSpeed = 10;
	public float yMovingSpeed = 10;
	public float rotationSpeed = 10;

	private Vector3 startPositionCordinate;
	private bool rightMovingDirection;
	private bool upMovingDirection;
	private bool RotateRightMovingDirection;

	private float nextXPosition;
	private float nextYPosition;

	private float startRotationAngle;
	private float nextRotationAngle;

	void Start()
	{
		// These start values are the centres that all later targets are offset from, so they must
		// be captured before the first Update.
		startPositionCordinate = transform.localPosition;
		nextXPosition = transform.localPosition.x;
		nextYPosition = transform.localPosition.y;

		startRotationAngle = transform.rotation.eulerAngles.z;
		nextRotationAngle = startRotationAngle;
	}

	// Update is called once per frame
	void Update()
	{

		if (XMove)
			MoveByXCord();

		if (YMove)
			MoveByYCord();

		if (RotateMove)
			Rotate();

	}

	private void MoveByXCord()
	{
		// Within one unit of the target counts as arrived, and a new target is chosen on that
		// frame. With start x 0 and amplitude 10, the first target is positive, for example +6.2,
		// and the next is negative, for example -3.1.
		if (Mathf.Abs(transform.localPosition.x - nextXPosition) < 1)
		{
			float xCord = UnityEngine.Random.Range(0, xMovingAmplitude);

			if (rightMovingDirection)
			{
				nextXPosition = startPositionCordinate.x - xCord;
				rightMovingDirection = false;
			}
			else
			{
				nextXPosition = startPositionCordinate.x + xCord;
				rightMovingDirection = true;
			}
		}
		else
		{
			// Each frame steps at most xMovingSpeed times the frame time toward the target, and
			// only the x of the result is applied.
			transform.localPosition = new Vector3(Vector3.MoveTowards(transform.localPosition, new Vector3(nextXPosition, transform.localPosition.y, 0), Time.deltaTime * xMovingSpeed).x, transform.localPosition.y, transform.localPosition.z);
		}
	}

	private void MoveByYCord()
	{
		if (Mathf.Abs(transform.localPosition.y - nextYPosition) < 1)
		{
			float yCord = UnityEngine.Random.Range(0, yMovingAmplitude);

			if (upMovingDirection)
			{
				nextYPosition = startPositionCordinate.y - yCord;
				upMovingDirection = false;
			}
			else
			{
				nextYPosition = startPositionCordinate.y + yCord;
				upMovingDirection = true;
			}
		}
		else
		{
			transform.localPosition = new Vector3(transform.localPosition.x, Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, nextYPosition, 0), Time.deltaTime * yMovingSpeed).y, transform.localPosition.z);
		}
	}

	private void Rotate()
	{
		// Arrival compares the quaternion z components, not angles in degrees, using a 0.01
		// tolerance.
		if (Mathf.Abs(transform.rotation.z - Quaternion.AngleAxis(nextRotationAngle, Vector3.forward).z) < 0.01f)
		{
			float rotationAngle = UnityEngine.Random.Range(0, rotationAmplitude);

			if (RotateRightMovingDirection)
			{
				nextRotationAngle = startRotationAngle - rotationAngle;
				RotateRightMovingDirection = false;
			}
			else
			{
				nextRotationAngle = startRotationAngle + rotationAngle;
				RotateRightMovingDirection = true;
			}
		}
		else
		{
			// RotateTowards turns at most rotationSpeed degrees per second.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.AngleAxis(nextRotationAngle, Vector3.forward), rotationSpeed * Time.deltaTime);
		}
	}
}
