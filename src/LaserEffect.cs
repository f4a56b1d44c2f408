/*
 * Animates a crackling laser line through a set of points. StartEff must be called first with the
 * points and a duration; after that, the line's vertices jitter around those points every 0.02 s
 * until the time runs out, and then the object destroys itself.
 */
using System.Collections;
using UnityEngine;

public class LaserEffect : MonoBehaviour
{
    Vector3[] dotPositions;
    bool playingEff = false;

    LineRenderer laserLine;

    public void StartEff(Vector3[] ballPositions, float timeOfEff)
    {
        dotPositions = ballPositions;
        laserLine = GetComponent<LineRenderer>();
        laserLine.SetVertexCount(dotPositions.Length);

        StartCoroutine(PlayingLaserEffect(timeOfEff));
    }

    IEnumerator PlayingLaserEffect(float effectTimeSpan)
    {
        float updateTime = 0.02f;
        // The tick count is truncated, giving about 25 updates for 0.5 s; any duration under 0.02
        // s gives zero ticks and an immediate destroy.
        int counterLoop = (int)(effectTimeSpan / updateTime);
        while (counterLoop > 0)
        {
            yield return new WaitForSeconds(updateTime);
            counterLoop--;
            for (int j = 0; j < dotPositions.Length; j++)
            {
                laserLine.SetPosition(j, GetRndRadiusPosition(dotPositions[j]));
            }
        }
        Destroy(gameObject);
    }

    Vector3 GetRndRadiusPosition(Vector3 inPosition)
    {
        // Each vertex is offset by up to 0.32 units on x and y independently, and z is forced to
        // -3.
        float rndRadiusOffsetX = Random.Range(-0.32f, 0.32f);
        float rndRadiusOffsetY = Random.Range(-0.32f, 0.32f);
        return new Vector3(inPosition.x + rndRadiusOffsetX, inPosition.y + rndRadiusOffsetY, -3);
    }
}
