/*
 * Moves a ball in a shrinking orbit around the shooter. Start takes the ball's distance to the
 * shooter as the starting radius and seeds the angle from the arcsine of the vertical offset over
 * that distance. Update advances the angle and shrinks the radius; once the radius reaches zero,
 * it removes the object from rootTornado's list, spawns particles of its ballType and destroys it.
 */
using UnityEngine;

public class TornadoBooster : MonoBehaviour
{
    public string ballType;
    public float timeCounter;
    public float speed;
    public float width;
    public float height;
    public float x;
    public float y;
    public TornadoEffect rootTornado;

    Vector3 ballPos;
    Vector3 shooterPos;

    public float distanceFromShooter = 0;

    void Start()
    {
        ballPos = new Vector3(transform.position.x, transform.position.y, 0);
        shooterPos = new Vector3(Shooter.instance.GetShooterCordinate().x, Shooter.instance.GetShooterCordinate().y, 0);
        distanceFromShooter = Vector2.Distance(ballPos, shooterPos);

        width = distanceFromShooter;

        speed = 8;
        float dY = (shooterPos.y - ballPos.y) / width;
        float toPointAngle = Mathf.Asin(dY) * 180 / Mathf.PI;

        timeCounter = toPointAngle;
    }

    void Update()
    {
        if (width > 0)
        {
            x = shooterPos.x + Mathf.Cos(timeCounter) * width;
            y = shooterPos.y + Mathf.Sin(timeCounter) * width;
            float z = 3;

            // The radius shrinks by 2.8 to 3.5 units per second, so a ball 7 units away lasts
            // roughly 2 to 2.5 seconds.
            width = width - Random.Range(2.8f, 3.5f) * Time.deltaTime;
            speed = speed + Random.Range(-0.01f, 0.03f) * Time.deltaTime; // permissible amplitude of speed oscillations

            // z of 3 minus 10 puts the ball at z -7.
            transform.position = new Vector3(x, y, z-10);
            timeCounter += Time.deltaTime * speed;
        }
        else
        {
            rootTornado.flyingTornadoBallsGO.Remove(gameObject);
            GameLogic.DoRegularParticles(new Vector3[] { transform.position }, new string[] { ballType });
            Destroy(gameObject);
        }
    }
}
