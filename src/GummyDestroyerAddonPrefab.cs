/*
 * Spins the gum mesh around y as the parent Ball moves along its path, at -0.3 degrees per path
 * position.
 */
using UnityEngine;

public class GummyDestroyerAddonPrefab : MonoBehaviour
{
    public Ball parentBall;
    public GameObject gumMesh;

	void OnEnable ()
    {
        parentBall = GetComponentInParent<Ball>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	    gumMesh.transform.localEulerAngles = new Vector3(0, parentBall.positionInPath * -0.3f, 0);
	}
}
