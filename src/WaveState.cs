using UnityEngine;

/// <summary>
/// Clears the named bool on every frame of this state, so the trigger fires only once.
/// </summary>
public class WaveState : StateMachineBehaviour {

    [Tooltip("The name of the field in animator that be setted false (ex. SoundWave)")]
    public string nameOfAnimatorField;

    //OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Runs each frame of the state, so setting the bool again while inside this state has no
        // lasting effect.
        animator.SetBool(nameOfAnimatorField, false);
    }
}
