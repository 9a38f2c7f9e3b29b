/*
 * On entering this state, aims the scene's IKControl at the catch point and sets hand weight to 1.
 */
using UnityEngine;

public class StartCatchControl : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        IKControl iKControl = FindObjectOfType<IKControl>();
        if (iKControl != null)
        {
            iKControl.SetTarget();
            iKControl.lhandWeight = 1;
        }
    }
}
