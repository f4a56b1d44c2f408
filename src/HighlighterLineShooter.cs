/*
 * While the game is not paused, draws an aiming line each frame from this object to the mouse,
 * tinted with the color of the shooter's current ball. The line stays on the "BallOver" layer and
 * only its sorting order changes: 50 for ball types listed in GameSettings.typesOfAllBalls and 1
 * for any other type.
 */
using UnityEngine;

public class HighlighterLineShooter : MonoBehaviour
{
    public LineRenderer line;

    void Start ()
    {
        SetOrderOver();
    }

    void Update ()
    {
        if (!Main.isGamePaused)
        {
            // Z is discarded here; SetLineRenderer puts both ends at z -6.
            Vector3 mousePos = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
            SetLineRenderer(mousePos);
            if (Shooter.instance.currentBallToShoot != null)
            {
                // Start and end colors are the same, so the line is one flat color.
                line.SetColors(TextureResources.instance.GetColorByBallType(Shooter.instance.currentBallToShoot.GetComponent<Ball>().ballType), TextureResources.instance.GetColorByBallType(Shooter.instance.currentBallToShoot.GetComponent<Ball>().ballType));
                if (GameSettings.typesOfAllBalls.Contains(Shooter.instance.currentBallToShoot.GetComponent<Ball>().ballType))
                {
                    SetOrderOver();
                }
                else
                {
                    SetOrderUnder();
                }
            }
        }
    }

    public void SetLineRenderer(Vector3 cords) 
    {
        line.SetPosition(0, new Vector3(transform.position.x, transform.position.y, -6));
        line.SetPosition(1, new Vector3(cords.x, cords.y, -6));
    }

    void SetOrderOver()
    {
        line.sortingLayerName = "BallOver";
        line.sortingOrder = 50;
    }

    void SetOrderUnder()
    {
        line.sortingLayerName = "BallOver";
        line.sortingOrder = 1;
    }
}
