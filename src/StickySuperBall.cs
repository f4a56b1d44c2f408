/*
 * Behaviour of a sticky super ball, a child of a Ball on a given LevelPath. Every frame it checks
 * whether every path has spawned its full set of balls, with one ball left on this path and none
 * on the others; if so, the ball removes itself from its path. ActivateSticky runs once per
 * object: it resets the path speed and starts a coroutine that cancels any running power-up, waits
 * until none is active, then shows a label and starts the sticky stop power-up. Meanwhile Update
 * fades in a green overlay.
 */
using UnityEngine;
using System.Collections;

public class StickySuperBall : MonoBehaviour
{
    public SpriteRenderer greenEffect;
    public bool isActivatedSticky;
    private float timeFadeInEffect;
    private float timeCounter;
    private bool activateGreenEffect;
    private bool lastBall = false;
    private Ball tempSticky;
    public LevelPath levelPath;

	// Use this for initialization
	void Start ()
    {
        // Takes the Ball that this StickySuperBall belongs to.
        tempSticky = transform.parent.gameObject.GetComponent<Ball>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        lastBall = true;
        int ballsExpectedOnPath = 0;
        // lastBall starts true, and any path that is not fully spawned or holds an unexpected ball
        // count clears it; with two paths, this one must hold 1 ball and the other 0.
        foreach (LevelPath lp in Main.instance.pathsInLevel)
        {
            if (lp == levelPath)
                ballsExpectedOnPath = 1;
            else
                ballsExpectedOnPath = 0;

            if (lp.arrayOfBallsForPathCurrentLevel.Length != lp.NumberOfCreatedBalls || lp.listOfAllBallsInPath.Count != ballsExpectedOnPath)
            {
                lastBall = false;
                break;
            }
        }

        if (lastBall)
        {
            // Removal goes through the parent Ball's own pathLevel rather than the levelPath
            // field.
            tempSticky.pathLevel.RemoveBallFromPath(tempSticky, true);
        }


	    if (activateGreenEffect)
        {
            timeFadeInEffect += Time.deltaTime;
            // Alpha is elapsed time halved: 0.5 after one second, 1 after two, and updates stop
            // after three.
            if (timeFadeInEffect <= 3.0f)
            {
                greenEffect.color = new Color(1, 1, 1, timeFadeInEffect / 2);
            }
            else
            {                
                activateGreenEffect = false;
            }
        }
	}

    IEnumerator ActivateStickyBomb()
    {
        activateGreenEffect = true;
        // Cancelling raises the running power-up's end flag, then the loop polls every 0.1 seconds
        // until Main reports no power-up active, and only then does sticky start.
        StaticCorourines.instance.StopAllActiveCoroutines();
        while (Main.instance.isSomePowerUpActivated)
        {
            yield return new WaitForSeconds(0.1f);
        }
        HUD.instance.CreatePowerUpLabel(Language.Get("sticky_activated"), transform.position);
        Main.instance.activePowerUpName = "sticky";

        Main.instance.isSomePowerUpActivated = true;
        Main.instance.startStopPower = true;        
    }
    

    public void ActivateSticky()
    {
        // The flag keeps repeat calls from restarting the bomb or replaying its sound.
        if (!isActivatedSticky)
        {
            isActivatedSticky = true;
            Main.instance.initSpeedUp = true;
            MetaData.speedOfBallInPath = Main.instance.speedForLevel;            
            StartCoroutine("ActivateStickyBomb");
            SingletoneFXManager.instance.PlaySoundFX("stickyBomb");
        }
    }
}
