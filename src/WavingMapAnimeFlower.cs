/*
 * Each physics step, moves the object along a wave path around its local origin, replacing any
 * localPosition set elsewhere.
 */
using UnityEngine;

public class WavingMapAnimeFlower : MonoBehaviour
{
	private float time;

	public float amplitudeX = 10f;
	public float amplitudeY = 3f;
	public float omegaX = 1f;
	public float omegaY = 1f;
    public float speed = 4f;

    private void Start()
    {
    }

    private void FixedUpdate()
    {
        MoveWavy();
    }

    public void MoveWavy()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step. With speed 4, the phase grows 0.4
        // per second. With equal omegas, the defaults trace a 10 by 3 ellipse.
        time += Time.deltaTime * speed / 10;
        float x = amplitudeX * Mathf.Cos(omegaX * time);
        float y = amplitudeY * Mathf.Sin(omegaY * time);
        transform.localPosition = new Vector3(x, y, 0);
    }
}
