/*
 * Runs the level intro: an object races along a LevelPath and draws the path's two lines behind
 * it. While play is unpaused, each physics step advances positionInPath by stepsOfMoving (200, set
 * in Start), clamps it to the path, moves the transform and starts the particles once it is past
 * index 100. On reaching the last coordinate it stops. The last such object in the scene to finish
 * calls Main.InitStartGame, and each object destroys itself after its particle system's duration.
 */
using UnityEngine;

public class StartLevelAnimation : MonoBehaviour
{
    public Vector3 positionOfBall;
    public int stepsOfMoving;
    public int positionInPath;
    public LevelPath pathLevel;
    private bool endOfPath;
    private bool isParticleEnabled;
    public ParticleSystem mainPSystem;
    public GameObject particleAddonsRoot;
	// Use this for initialization
	void Start ()
    {
        stepsOfMoving = 200;
	}
	
	void FixedUpdate ()
    {
	     if (!Main.isGamePaused)
         {
            if (pathLevel != null && !endOfPath)
            {
                
                    // Checked before advancing, so the end is handled on the step after the clamp
                    // has landed exactly on the last index.
                    if (positionInPath == pathLevel.pathCordinatesArray.Length - 1)
                    {
                        CheckAreParticlesOnEnd();
                        
                        
                    }
                

                // Example: with 1,050 coordinates, positions go 0, 200, … 1,000, then 1,200 is
                // clamped to 1,049, and the next step ends the run.
                positionInPath += stepsOfMoving;
                SetFieldPositionOfBall();
                SetTransformPositionOfBall();
                EnableParticle();
                
            }
         }        
	}

    public void CheckAreParticlesOnEnd()
    {
        endOfPath = true;
        mainPSystem.Stop();
        bool lastOne = true;
        foreach(StartLevelAnimation bubbleSh in FindObjectsOfType<StartLevelAnimation>())
        {
            if (!bubbleSh.endOfPath)
            {
                lastOne = false;
                break;
            }
        }

        

        if (lastOne)
        {
            Main.instance.InitStartGame();
        }

        particleAddonsRoot.SetActive(false);
        Destroy(gameObject, mainPSystem.main.duration); 
    }

    public void SetTransformPositionOfBall()
    {
        // Z shifts from the base depth by up to one unit in proportion to the share of the path
        // covered.
        transform.position = new Vector3(positionOfBall.x, positionOfBall.y, positionOfBall.z - (float)positionInPath / (float)pathLevel.pathCordinatesArray.Length);

        // set line renderer composer
        pathLevel.pathPatternLine.SetVertexCount(positionInPath / 100 / 2);
        // Foreground line: one vertex per 200 units covered, sampled at every 200th coordinate,
        // with z falling from near 3.2 toward 0.2 along its length; at position 1,000 it has five
        // vertices at coordinates 0 to 800.
        for (int i = 0; i < positionInPath / 100 / 2; i++)
        {
            pathLevel.pathPatternLine.SetPosition(i, new Vector3(pathLevel.pathCordinatesArray[(i) * 200][0], pathLevel.pathCordinatesArray[(i) * 200][1], 3.2f - 3.0f * ((float)(i + 0.1) / (positionInPath / 200))));
        }

        pathLevel.pathPatternLineBG.SetVertexCount(positionInPath / 100);
        // Background line samples every 100th coordinate at a fixed depth of 3.95, so it has twice
        // as many vertices as the foreground line.
        for (int i = 0; i < positionInPath / 100; i++)
        {
            pathLevel.pathPatternLineBG.SetPosition(i, new Vector3(pathLevel.pathCordinatesArray[(i) * 100][0], pathLevel.pathCordinatesArray[(i) * 100][1], 3.95f));
        }
    }

    public void SetFieldPositionOfBall()
    {
        // The clamp keeps the index valid for the coordinate lookup below.
        if (positionInPath > (pathLevel.pathCordinatesArray.Length - 1))
        {
            positionInPath = (pathLevel.pathCordinatesArray.Length - 1);
        }
        else if (positionInPath < 0)
        {
            positionInPath = 0;
        }

        positionOfBall = new Vector3(pathLevel.pathCordinatesArray[positionInPath][0], pathLevel.pathCordinatesArray[positionInPath][1], -4.0f);
    }

    void EnableParticle()
    {
        if (!isParticleEnabled)
        {
            // Particles start once the object is at least 100 units along; with a step of 200,
            // this happens on the first move.
            if (positionInPath >= 100)
            {
                isParticleEnabled = true;
                mainPSystem.Play();
                particleAddonsRoot.SetActive(true);
            }
        }
    }
}
