/*
 * Animates one gold coin toward the gold counter, in the arena HUD or the map HUD depending on
 * SceneArena.inArenaFlag. Start picks a random offset within 10% of screen width and 7% of height
 * from the canvas origin, and fixes the heading and total displacement once. Each frame then moves
 * the coin a constant share of that displacement until flyTime runs out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GoldFly : MonoBehaviour
{
	public Vector3 flyDestination;
	private Vector3 distance;
	private float elapsedTime;
	private float flyTime = 2.3f;

	// Use this for initialization
	void Start()
	{
        float randX = Random.Range(-0.1f*Screen.width, 0.1f*Screen.width);
        float randY = Random.Range(-0.07f*Screen.height, 0.07f*Screen.height);
		if (SceneArena.inArenaFlag)
		{
		    transform.SetParent(SceneArena._instance.canvasHUD.transform);
            flyDestination =  SceneArena._instance.hudGoldShine.transform.position;
		}
		else
		{
            transform.SetParent(Map._instance.canvasHUD.transform);
            flyDestination =  Map._instance.hudGoldShine.transform.position;
		}
        
        transform.localPosition = new Vector3(randX, randY);
        transform.localScale = new Vector3(1,1,1);

        float deltaX = transform.position.x - flyDestination.x;
        float deltaY = transform.position.y - flyDestination.y;

        float angleRad = Mathf.Atan2(deltaY, deltaX);
        float angleDeg = (angleRad * 180) / Mathf.PI;

        // Adding 90 degrees to the Atan2 angle of the vector from target to coin points the
        // sprite's up axis at the target. A coin straight below the target gives -90 + 90 = 0, so
        // it is not rotated.
        transform.rotation = Quaternion.AngleAxis((90 + angleDeg), Vector3.forward);

        distance = flyDestination - transform.position;
	}

	// Update is called once per frame
	void Update()
	{
	    if (SceneArena.inArenaFlag)
	    {
            UpdateArena();
	    }
        else
	    {
            UpdateMap();
	    }
	}

    private void UpdateArena()
    {
        elapsedTime += Time.deltaTime;
        // Moving distance/flyTime per second covers the whole gap in 2.3 seconds, so the coin ends
        // within one frame's step of the target.
        transform.position += (distance/flyTime)*Time.deltaTime;
        if (elapsedTime >= flyTime){
            SceneArena._instance.canvasHUD.GetComponent<Animator>().SetTrigger("GoldShine");
            SingletoneFXManager.instance.PlaySoundFX("hudStarAppear");
            // Destroy takes effect later in the frame, so this count still includes this coin. The
            // label refreshes only when at most one other coin is still flying.
            if (FindObjectsOfType(typeof(GoldFly)).Length < 3) {
                SceneArena._instance.goldsTxt.text = myUser.Gold.ToString();
            }
            Destroy(gameObject);
        }
    }

    private void UpdateMap()
    {
        elapsedTime += Time.deltaTime;
        transform.position += (distance/flyTime)*Time.deltaTime;
        if (elapsedTime >= flyTime){
            Map._instance.canvasHUD.GetComponent<Animator>().SetTrigger("GoldShine");
            SingletoneFXManager.instance.PlaySoundFX("hudStarAppear");
            if (FindObjectsOfType(typeof(GoldFly)).Length < 3) {
                Map._instance.goldsTxt.text = myUser.Gold.ToString();
            }
            Destroy(gameObject);
        }
    }


}
