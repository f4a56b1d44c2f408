/*
 * Particle effect tied to one ball. RemoveGum clears that ball's gum through GameLogic, stops the
 * visuals and destroys itself after 1.4 seconds. If the ball disappears first, the effect stops
 * and is destroyed after 0.5 seconds.
 */
using UnityEngine;

public class GummyDestroyerParticlesPrefab : MonoBehaviour
{
    public Ball ballToClean;
    public ParticleSystem particleRoot;
    public GameObject glow;
    public GameObject trail;
    public int index;

	public void RemoveGum()
    {
        // With no ball assigned, only the effect shuts down.
        if (ballToClean != null)
        {
            GameLogic.DestroyGummyFromBall(ballToClean);
        }

        particleRoot.Stop();
        glow.SetActive(false);
        trail.SetActive(false);
        Destroy(gameObject, 1.4f);
	}
    public void Update()
    {
        if (ballToClean == null)
        {
            particleRoot.Stop();
            Destroy(gameObject, 0.5f);
        }
    }
}
