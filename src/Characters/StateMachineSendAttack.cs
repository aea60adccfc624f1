/*
 * Fires the enemy controller's attack-hit event once per animation loop, when playback passes
 * playbackTimeMark; taking normalizedTime modulo 1 makes each loop of a looping state fire again.
 */
using UnityEngine;

public class StateMachineSendAttack : StateMachineBehaviour
{
    public EnemyController controller;
    private bool alreadyAttacked = false;
    [Tooltip("% mark where the hit animation should register a hit on the logic")]
    public float playbackTimeMark = 0.75f;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (controller == null)
        {
            // The controller is looked up on the animator's parents on the first update when none
            // is assigned.
            controller = animator.GetComponentInParent<EnemyController>();
        }

        float playTime = stateInfo.normalizedTime % 1;
        if (playTime >= playbackTimeMark)
        {
            if (!alreadyAttacked)
            {
                controller.RaiseEventOnAttackAnimationHit();

                alreadyAttacked = true;
            }

        }
        else
        {
            // Below the mark the flag clears so the next pass fires. With a mark of 0.75, 1.8
            // gives 0.8 and fires, and 2.1 gives 0.1 and re-arms.
            alreadyAttacked = false;
        }

    }
}
