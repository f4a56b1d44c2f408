/*
 * Pins an object to a screen edge or corner, but only on screens whose aspect ratio is below
 * GameSettings.aspectRatioMin; wider screens leave it where it was placed. DockElement converts
 * the top-right pixel to world space and reuses its coordinates, negated for the left and bottom
 * sides. The mirrored sides therefore line up with the screen only when the view is centred on the
 * world origin. positionOffset is added before negating, so a positive offset moves the object
 * outward on every side.
 */
using UnityEngine;

public class DockAddon : MonoBehaviour {
    public DockPosition dockPosition; // The position on the screen to orient the object
    public float positionOffset; // The off set from the position of the screen

    private void Start() {
        if (Maths.GetAspectRatio() < GameSettings.aspectRatioMin) {
            DockElement();
        }
    }

    private void DockElement() {
        Vector2 windowSize = new Vector2 (Screen.width, Screen.height);
        // Example: an orthographic camera at the origin with size 5 on a 0.5 aspect screen gives a
        // corner of (2.5, 5). Up with offset -0.5 then puts y at 4.5, and Down puts it at -4.5.
        Vector2 screenCorner = Camera.main.ScreenToWorldPoint(windowSize);

        switch (dockPosition) {
            case DockPosition.Up:
                transform.position = new Vector3(transform.position.x, screenCorner.y + positionOffset, transform.position.z);
                break;
            case DockPosition.Down:
                transform.position = new Vector3(transform.position.x, -(screenCorner.y + positionOffset), transform.position.z);
                break;
            case DockPosition.Left:
                transform.position = new Vector3(-(screenCorner.x + positionOffset), transform.position.y, transform.position.z);
                break;
            case DockPosition.Right:
                transform.position = new Vector3(screenCorner.x + positionOffset, transform.position.y, transform.position.z);
                break;
            // Corner cases set both x and y from the screen corner, keeping only z.
            case DockPosition.UpLeftCorner:
                transform.position = new Vector3(-(screenCorner.x + positionOffset), screenCorner.y + positionOffset, transform.position.z);
                break;
            case DockPosition.UpRightCorner:
                transform.position = new Vector3(screenCorner.x + positionOffset, screenCorner.y + positionOffset, transform.position.z);
                break;
            case DockPosition.DownLeftCorner:
                transform.position = new Vector3(-(screenCorner.x + positionOffset), -(screenCorner.y + positionOffset), transform.position.z);
                break;
            case DockPosition.DownRightCorner:
                transform.position = new Vector3(screenCorner.x + positionOffset, -(screenCorner.y + positionOffset), transform.position.z);
                break;
            default:
                break;
        }
    }

    public enum DockPosition {
        Up,
        Down,
        Left,
        Right,
        UpLeftCorner,
        UpRightCorner,
        DownLeftCorner,
        DownRightCorner
    }
}
