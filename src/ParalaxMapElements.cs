/*
 * Shifts the object sideways by how far it sits from the screen centre captured at Start, giving a
 * parallax effect. The centre and half-screen width come from the arena scene or the map,
 * depending on SceneArena.inArenaFlag.
 */
using UnityEngine;

//Слежка за картой

public class ParalaxMapElements : MonoBehaviour
{
    private Vector3 startPosition;
    private float distanceFromCenter, centerOfScreen;
    public float maxMove;
    private float percent;

    void Start()
    {
        startPosition = transform.localPosition;
        // The centre is read once at Start, so later moves of the scroll view are not picked up.
        if (SceneArena.inArenaFlag)
            centerOfScreen = SceneArena._instance.scrolViewPosition.position.x;
        else
            centerOfScreen = Map._instance.scrolViewPosition.position.x;
    }

    void Update()
    {
        distanceFromCenter = centerOfScreen - transform.position.x;
        if (SceneArena.inArenaFlag)
            percent = distanceFromCenter / SceneArena._instance.halfScreen;
        else
            percent = distanceFromCenter / Map._instance.halfScreen;

        // A distance equal to halfScreen gives percent 1, so with maxMove 0.5 x sits 50 left of
        // its start; y stays at its start value and z becomes 0.
        transform.localPosition = new Vector3(startPosition.x - percent * maxMove * 100, startPosition.y);
    }
}
