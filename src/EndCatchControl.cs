/*
 * On leaving this animator state, finds the scene's IKControl and calls Reset to ease its IK back.
 */
using UnityEngine;

public class EndCatchControl : StateMachineBehaviour {

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        IKControl iKControl = FindObjectOfType<IKControl>();
        if (iKControl != null)
        {
            iKControl.Reset();
        }
    }
}
