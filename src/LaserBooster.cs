/*
 * Runs a one-shot laser booster. On Start it sets Main.laserActivated, hides its own beam
 * renderers and shows the two aiming lasers under Shooter.lasersRoot, whose textures then scroll
 * every frame. A shot goes through TriggerLaserCoroutine, which flashes beams from both roots to
 * the mouse point and lets GameLogic.DoBooster5Laser act on the hit ball. On the first shot it
 * also restores the shooter, ends the booster and schedules destruction of this object.
 */
using System.Collections;
using UnityEngine;

public class LaserBooster : MonoBehaviour
{
    public int shootingCounter = 0;
    /// <summary>
    /// Indexed in step with Shooter.instance.lasersRoot; Update and TriggerLaser use indices 0 and
    /// 1, so both arrays need at least two entries.
    /// </summary>
    public LineRenderer[] lasers;

    void Start()
    {
        shootingCounter = 0;
        Main.instance.laserActivated = true;
        for (int i = 0; i < lasers.Length; i++)
        {
            lasers[i].sortingLayerName = "BallOver";
            lasers[i].enabled = false;
            Shooter.instance.lasersRoot[i].GetComponent<LineRenderer>().enabled = true;
            Shooter.instance.lasersRoot[i].GetComponent<LineRenderer>().sortingLayerName = "BallOver";
            Shooter.instance.lasersRoot[i].GetComponent<LineRenderer>().sortingOrder = 20;
        }
    }

    void Update()
    {
        // Moves the texture 10 units per second in negative x; for example, offset.x is -25 when
        // Time.time is 2.5.
        Vector2 offset = new Vector2(-Time.time * 10, 0);
        Shooter.instance.lasersRoot[0].GetComponent<LineRenderer>().material.mainTextureOffset = offset;
        Shooter.instance.lasersRoot[1].GetComponent<LineRenderer>().material.mainTextureOffset = offset;
    }

    public void FinishLaserBooster()
    {
        Shooter.instance.booster5LaserInput = false;
        Shooter.instance.ballsRoot.gameObject.SetActive(true);
        GameLogic.BoosterUsingFinished();

        Main.instance.tutorialManager.ActivateConditionBooster(4);

        Destroy(gameObject, 0.25f);
    }

    public IEnumerator TriggerLaser(Ball ball)
    {
        Vector3 hitPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The mouse point is taken in world space and pinned to z -2, like both root positions, so
        // the beams lie in one plane.
        hitPos = new Vector3(hitPos.x, hitPos.y, -2);
        Vector3 laser1Cord = Shooter.instance.lasersRoot[0].position;
        laser1Cord = new Vector3(laser1Cord.x, laser1Cord.y, -2);
        Vector3 laser2Cord = Shooter.instance.lasersRoot[1].position;
        laser2Cord = new Vector3(laser2Cord.x, laser2Cord.y, -2);

        for (int i = 0; i < lasers.Length; ++i)
        {
            lasers[i].enabled = true;

            lasers[i].SetPosition(1, hitPos);
            Shooter.instance.lasersRoot[i].GetComponent<LineRenderer>().enabled = false;
        }

        lasers[0].SetPosition(0, laser1Cord);
        lasers[1].SetPosition(0, laser2Cord);

        shootingCounter++;
        GameLogic.DoBooster5Laser(ball);

        // shootingCounter starts at 0, so the first shot makes it 1 and ends the booster.
        if (shootingCounter == 1)
        {
            FinishLaserBooster();
        }

        yield return new WaitForSeconds(0.25f);

        if (shootingCounter == 1)
        {
            Shooter.instance.lasersRoot[0].GetComponent<LineRenderer>().enabled = false;
            Shooter.instance.lasersRoot[1].GetComponent<LineRenderer>().enabled = false;
        }
        else
        {
            Shooter.instance.lasersRoot[0].GetComponent<LineRenderer>().enabled = true;
            Shooter.instance.lasersRoot[1].GetComponent<LineRenderer>().enabled = true;
        }

        for (int i = 0; i < lasers.Length; ++i)
        {
            lasers[i].enabled = false;
            // After the 0.25 s flash, the aiming lasers come back only when the counter is not 1.
            Shooter.instance.lasersRoot[i].GetComponent<LineRenderer>().enabled = shootingCounter != 1;
        }
    }

    public void TriggerLaserCoroutine(Ball ball)
    {
        StartCoroutine("TriggerLaser", ball);
    }
}
