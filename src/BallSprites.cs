/*
 * Keeps a child renderer's sorting order in step with the nearest ancestor holding a Ball
 * component. Start finds that ancestor once and notes whether a SpriteRenderer exists, otherwise a
 * ParticleSystemRenderer is assumed; FixedUpdate rewrites the order every physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallSprites : MonoBehaviour
{
    public int addonToOrder;
    private bool isParrentFound;
    private Ball parent;
    private bool isSpriteRenderer;

    private void Start()
    {
        parent = FindParentWithComponent(gameObject, "Ball");
        if (parent != null)
        {
            isParrentFound = true;
            if (GetComponent<SpriteRenderer>())
            {
                isSpriteRenderer = true;
            }
        }

        // A negative offset is reset to zero, so the child is never placed below the ball's own
        // bucket.
        if (addonToOrder < 0)
        {
            addonToOrder = 0;
        }
    }

    void FixedUpdate()
    {
        if (isParrentFound)
        {
            if (isSpriteRenderer)
            {
                // Integer division groups path positions into buckets of 100, e.g. positionInPath
                // 250 with addonToOrder 1 gives 250 / 100 + 1 = 3.
                GetComponent<SpriteRenderer>().sortingOrder = parent.positionInPath / 100 + addonToOrder;
            }
            else
            {
                GetComponent<ParticleSystemRenderer>().sortingOrder = parent.positionInPath / 100 + addonToOrder;
            }
        }
    }

    Ball FindParentWithComponent(GameObject childObject, string component)
    {
        Transform t = childObject.transform;
        // The walk starts at the immediate parent, so a Ball on this object itself is never
        // matched.
        while (t.parent != null)
        {
            if (t.parent.GetComponent(component) != null)
            {
                return t.parent.gameObject.GetComponent<Ball>();
            }
            t = t.parent.transform;
        }
        return null; // Could not find a parent with given component
    }
}
