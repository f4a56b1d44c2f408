/*
 * A state behaviour that gives the whole animator a random speed between 0.3 and 1.2 each time the
 * state is entered, so that copies do not move in step.
 */
using UnityEngine;

public class WaveAnimeRandomTime : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float speed = Random.Range(0.3f, 1.2f);
        animator.speed = speed;
    }
}
