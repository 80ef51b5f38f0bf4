/*
 * Animator state behaviour that clears the Stunned flag once the time set by MyPlayer.Stunned has
 * elapsed.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Stunned : StateMachineBehaviour {

    float stunTime;
    public void SetStunTime(float time) {
        stunTime = time;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // stunTime only drops while this state updates; with 1.5 set, the flag clears about 1.5
        // seconds after the state begins.
        stunTime -= Time.deltaTime;
        if (stunTime <= 0) {
            animator.SetBool("Stunned", false);
        }
    }
}
