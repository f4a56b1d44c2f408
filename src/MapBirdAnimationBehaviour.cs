/*
 * Drives the Animator's integer "id" parameter to pick bird animation states at random.
 */
using UnityEngine;

public class MapBirdAnimationBehaviour : MonoBehaviour
{
    public Animator animator;
    public int id;

    public void PlayRandomState()
    {
        // Random.Range(0, 2) gives 0 or 1, so the new id always differs from the old one while
        // staying in 1–3; for example, id 3 becomes 1 or 2.
        id = (id + Random.Range(0, 2)) % 3 + 1;
        animator.SetInteger("id", id);
    }

    public void OnEnable()
    {
        // The integer Range excludes its upper bound, so this gives 1, 2 or 3.
        id = Random.Range(1, 4);
        animator.SetInteger("id", id);
    }

    public void PlayRandomRandomState(int numberOfStates)
    {
        int randomState = Random.Range(0, numberOfStates);
        animator.SetInteger("id", randomState);
    }
}
