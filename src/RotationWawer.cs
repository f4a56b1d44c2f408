/*
 * Rocks an object about its z axis toward random angles between the two limits, easing in with
 * Lerp and picking a new angle once the quaternion z components nearly match.
 */
using UnityEngine;

public class RotationWawer : MonoBehaviour
{
    public float minRotationValue;
    public float maxRotationValue;
    public float rotationSpeed;

    private float nextRotationAngle;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Mathf.Abs(transform.rotation.z - Quaternion.AngleAxis(nextRotationAngle, Vector3.forward).z) < 0.05f)
        {
            nextRotationAngle = Random.Range(minRotationValue, maxRotationValue);
        }
        else
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(nextRotationAngle, Vector3.forward), rotationSpeed * Time.deltaTime);
        }

    }
}
