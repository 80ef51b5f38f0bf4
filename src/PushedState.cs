using UnityEngine;
using UnityEngine.Networking;

public class PushedState : StateMachineBehaviour {

    //OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Clears Pushed on each frame of this state, so one push triggers it once.
        animator.SetBool("Pushed", false);
    }
}
