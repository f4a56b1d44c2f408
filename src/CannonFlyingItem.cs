/*
 * Destroys the item once it moves past the screen's world bounds, padded by half of
 * GetDubleRadiusOfBall, and keeps its first child's particles alive briefly.
 */
using UnityEngine;

public class CannonFlyingItem : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
		if (transform.position.x > MetaData.screenWorldWidth + Maths.GetDubleRadiusOfBall() / 2f
			|| transform.position.x < -MetaData.screenWorldWidth - Maths.GetDubleRadiusOfBall() / 2f
			|| transform.position.y > MetaData.screenWorldHeight + Maths.GetDubleRadiusOfBall() / 2f
			|| transform.position.y < -MetaData.screenWorldHeight - Maths.GetDubleRadiusOfBall() / 2f)
		{
			GameObject goParticles = transform.GetChild(0).gameObject;
			goParticles.GetComponent<ParticleSystem>().Stop(true);
			// The particle child is detached first so destroying the item does not remove it,
			// letting emitted particles fade over one second.
			goParticles.transform.parent = null;
			Destroy(goParticles, 1);
			DestroyObject(gameObject);
		}
	}
}
