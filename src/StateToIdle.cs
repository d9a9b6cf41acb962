/*
 * Sets the animator's ActionID integer back to 0 whenever the attached state is exited.
 */
using UnityEngine;

public class StateToIdle : StateMachineBehaviour
{

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("ActionID", 0);
    }
}
