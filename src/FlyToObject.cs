using UnityEngine;

/// <summary>
/// Flies its object to a target: each frame it covers the given share of the distance left. On
/// arrival the object is removed.
/// </summary>
public class FlyToObject : MonoBehaviour
{
    private Transform target;
    private float speed = 0.1f;
    private bool flying = false;

    public void SetUpTargetPosition(Transform targetTransform)
    {
        target = targetTransform;
    }

    public void SetUpSpeed(float flySpeed)
    {
        speed = flySpeed;
    }

    public void StartFlying()
    {
        flying = true;
    }

    void Update()
    {
        if (!flying)
            return;

        if (target == null)
        {
            flying = false;
            return;
        }

        transform.position = Vector3.Lerp(transform.position, target.position, speed);
        if (Vector3.Distance(transform.position, target.position) < 0.01f)
        {
            transform.position = target.position;
            flying = false;
            Destroy(gameObject);
        }
    }
}
