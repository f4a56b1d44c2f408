/*
 * Sets the Animator's "id" to a random state from 0 up to numberOfStates minus 1.
 */
using UnityEngine;

public class MapSnowmanAnimationBehaviour : MonoBehaviour
{
    public Animator animator;

    public void PlayRandomRandomState(int numberOfStates)
    {
        int randomState = Random.Range(0, numberOfStates);
        animator.SetInteger("id", randomState);
    }
}
