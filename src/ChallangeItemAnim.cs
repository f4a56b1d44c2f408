/*
 * Moves an icon along Maths.Bezier from where it sits to its matching slot under
 * HUD.instance.wokaOrderRoot, bending toward the second booster button. It then reveals that
 * slot's first two children and destroys itself. StartFly must come first, and t grows by 1.6 per
 * second, so a flight lasts about 0.625 s.
 */
using UnityEngine;
using System.Collections;

public class ChallangeItemAnim : MonoBehaviour {

	Vector3 startPosition;
	Vector3 endPosition;
	Vector3 controlPosition;
	bool isFlying;
	float t = 0;
	string ballName;

	void Update () {

		if(isFlying)
		{
			
			t += Time.deltaTime * 1.6f;
			transform.position = Maths.Bezier(t, startPosition, controlPosition, endPosition);

			if(t >= 1f)
			{
				StopAnimation();
			}
		}
	}

	public void StartFly(float delayTime)
	{
		StartCoroutine(CoroutineStartFly(delayTime));
	}

	IEnumerator CoroutineStartFly(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		// Drops the one-character copy index from the name, turning "ball_red3" into "ball_red",
		// the name of the HUD slot.
		ballName = name.Substring(0, name.Length - 1);

		// Positions are read after the delay, so the start is wherever the icon sits when it
		// actually leaves.
		startPosition = transform.position;
		endPosition = HUD.instance.wokaOrderRoot.transform.Find(ballName).position;
		controlPosition = HUD.instance.boostersButtons[1].transform.position;

		isFlying = true;
	}

	void StopAnimation()
	{
		GameObject target = HUD.instance.wokaOrderRoot.transform.Find(ballName).gameObject;
		target.transform.GetChild(0).gameObject.SetActive(true);
		target.transform.GetChild(1).gameObject.SetActive(true);

		Destroy(gameObject);
	}

	public void PlayParticle()
	{
		transform.GetChild(1).gameObject.SetActive(true);
	}
}
