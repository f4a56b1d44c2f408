/*
 * Flies a particle from the order slot named by ballName to the HUD's purple star, on a curve bent
 * toward the third booster button. ballName must be set before SetPositions, which starts the
 * flight. At 1.2 per second the trip takes about 0.83 s.
 */
using UnityEngine;

public class ChallengeHUDParticle : MonoBehaviour {

	Vector3 endPosition;
	Vector3 startPosition;
	Vector3 controlPosition;
	bool isFlying;
	float t = 0;

	public string ballName;
	public ParticleSystem particleFly;
	public ParticleSystem particleFireworks;

	void Update () {

		if(isFlying)
		{
			t += Time.deltaTime * 1.2f;
			transform.position = Maths.Bezier(t, startPosition, controlPosition, endPosition);

			if(t >= 1f)
			{
				StopAnimation();
			}
		}
		
	}

	public void SetPositions()
	{
		endPosition = HUD.instance.starPurple.transform.position;
		startPosition = HUD.instance.wokaOrderRoot.transform.Find(ballName).position;
		controlPosition = HUD.instance.boostersButtons[2].transform.position;

		StartAnimation();
	}

	void StartAnimation()
	{
		particleFly.gameObject.SetActive(true);
		isFlying = true;
	}

	void StopAnimation()
	{
		particleFly.Stop(true);
		particleFireworks.gameObject.SetActive(true);
		// The fly trail stops, and the one-second delay leaves time for the fireworks to show
		// before the object is removed.
		Destroy(gameObject, 1f);
	}
}
