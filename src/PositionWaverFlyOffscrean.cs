/*
 * Moves the object upward at yMovingSpeed units per second. Once its y plus its parent's local y
 * passes 100 beyond the screen height, it returns to the position recorded at Start, so it loops.
 */
using UnityEngine;
using UnityEngine.UI;
public class PositionWaverFlyOffscrean : MonoBehaviour
{
    public Image inputColor;
    Vector3 startPositionCordinate;
    public float yMovingSpeed = 10f;

    private void Start()
    {
        startPositionCordinate = transform.localPosition;
    }

    private void Update()
    {
        MoveByYCord();
    }
    private void MoveByYCord()
    {
        // MoveTowards aims 10 units above and moves at most deltaTime * yMovingSpeed; only the
        // resulting y is kept, so x and z stay unchanged.
        transform.localPosition = new Vector3(transform.localPosition.x, Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, transform.localPosition.y + 10), Time.deltaTime * yMovingSpeed).y, transform.localPosition.z);

        // The check adds the parent's local y to the object's own local y before comparing with
        // the screen height.
        if (transform.localPosition.y + transform.parent.localPosition.y > Screen.height + 100)
        {
            transform.localPosition = startPositionCordinate;
        }
    }
    
}
