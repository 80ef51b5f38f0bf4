/*
 * Drives one local player. It reads a gamepad chosen by spawn order, moves relative to the main
 * camera through Animator root motion and a CharacterController, spends and regains stamina, and
 * launches pooled sound-wave and shock-wave particles. Update gates every step on Animator state
 * names, and bool parameters set here are cleared by state behaviours once the matching state
 * plays. Other scripts act on the player through Pushed, Stunned and OutOfField.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using InControl;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MyPlayer : MonoBehaviour {

    [Tooltip("The speed of lerp command on rotation")]
    public float lerpRotationSpeed;
    private Animator animator;
    private CharacterController controller;
    private InputDevice device;
    private int playerNumber;
    public float staminaLosedPerSecond;
    public float staminaGainedPerSecond;
    public float pushForce;
    public GameObject particlePrefabSoundWave;
    public GameObject particlePrefabShockWave;
    public Transform defaultPoint;
    public Sprite skin;
    public GameObject myUI;
    public Transform chairs;

    float otherPushForce;

    /// <summary>
    /// Seconds until the next wave particle may spawn; InstanceParticle sets it to 0.3.
    /// </summary>
    float waveCooldown;
    bool outOfField;
    float stamina;
    /// <summary>
    /// Clamped to 0..10, so 12 is stored as 10 and -1 as 0; the bar and the Animator read it as a
    /// fraction of 10.
    /// </summary>
    public float Stamina {
        get { return stamina; }
        set {
            stamina = value;
            if (stamina > 10) { stamina = 10; }
            else if (stamina < 0) { stamina = 0; }
        }
    }

    public bool OutOfField {
        get {
            return outOfField;
        }
        // Setting false moves the player back to defaultPoint and clears Sitting, while setting
        // true only raises Dead; both need animator, so this setter must not run before Awake.
        set {
            outOfField = value;
            if (value == false) {
                transform.position = defaultPoint.position;
            }

            animator.SetBool("Dead", value);
            if (value == false) {
                animator.SetBool("Sitting", false);
            }
        }
    }


    JamManager jamManager;
    Image myFace;

    Image staminaBar;

    /// <summary>
    /// Shared by all players: each Awake takes the next number and each OnDestroy hands one back.
    /// </summary>
    static int playerCounter;
    /// <summary>
    /// Built once by the first Awake and reused by every later player.
    /// </summary>
    static Dictionary<int, Color> playersColor;

    #region Unity Events
    #region Awake, Start, Update

    void Awake() {
        animator = GetComponent<Animator>();
        controller = GetComponent<CharacterController>();
        // Numbers follow Awake order. playersColor only has keys 0 to 3, so Start needs
        // playerNumber below 4. OnDestroy gives the number back when the scene unloads.
        playerNumber = playerCounter++;
        Stamina = 10;
        // Needs a scene object named JamManager that has a JamManager component; its Countdown
        // decides when wave attacks are allowed.
        jamManager = GameObject.Find("JamManager").GetComponent<JamManager>();
        myFace = myUI.transform.FindChild("Player_Skin").GetComponent<Image>();
        myFace.sprite = skin;
        // Finds the bar image by its child path under myUI; UpdateStaminaBar scales this image
        // rather than resizing it.
        staminaBar = myUI.transform.FindChild("StaminaBar").FindChild("Image (1)").GetComponent<Image>();

        if (playersColor == null) {
            playersColor = new Dictionary<int, Color>() {
                { 0, Color.red },
                { 1, Color.blue },
                { 2, Color.green },
                { 3, Color.yellow }
            };
        }
    }

	void Start () {
        // Player n takes device n, so the number of connected devices must be greater than
        // playerNumber.
        device = InputManager.Devices[playerNumber];
        transform.position = defaultPoint.position;
        // Colours the bar red, blue, green or yellow for players 0 to 3.
        staminaBar.color = playersColor[playerNumber];
        Debug.Log(playerNumber + " " + playersColor[playerNumber]);
    }

    void OnDestroy() {
        playerCounter--;
    }
    #endregion

    public void Stunned(float stunTime) {
        animator.SetBool("Stunned", true);
        // Passes the duration to the Stunned state behaviour, which clears the flag once that time
        // runs out.
        animator.GetBehaviour<Stunned>().SetStunTime(stunTime);
    }

    void Update () {
        // The cooldown keeps ticking even while the player is dead or sitting.
        FixRotationOverTime();
        if (waveCooldown > 0) {
            waveCooldown -= Time.deltaTime;
        }

        // In SearchingState or Sitting the player ignores input and its bar is not refreshed.
        if (IsInDeadState()) {
            return;
        }

        Move();
        UpdateStaminaBar();
        CheckRunState();

        // While the JamManager countdown is above 90, players can move and run but cannot attack.
        if (IsInStartJamPhase()) {
            return;
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Movements")) {
            // A true result means a sound wave was just requested or is still pending, so the
            // frame ends before the shock-wave check; if both buttons are pressed in the same
            // frame, the sound wave wins.
            if (SoundWave()) {
                return;
            }

            if (ShockWave()) {
                return;
            }
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("ShockWave")) {
            OnStateShockWave();
            return;
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("SoundWave")) {
            OnStateSoundWave();
            return;
        }
    }
    #endregion

    public void Pushed(GameObject other, float force) {
        // The force is stored even during an ongoing push, so a second push changes the slide
        // speed without turning the player again.
        otherPushForce = force;
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Pushed") == false) {
            // Facing the pusher makes the backward slide in OnAnimatorMove carry the player away
            // from it.
            transform.LookAt(other.transform);
            animator.SetBool("Pushed", true);
        }
    }

    void OnStateSoundWave() {
        float curve = animator.GetFloat("SoundAnimationCurve");
        // The curve is an Animator float driven by the clip. Spawning waits until it reaches 0.9,
        // and the 0.3-second cooldown limits how many particles one peak can produce.
        if (curve >= 0.9f) {
            if (waveCooldown > 0) { return; }
            InstanceParticle(particlePrefabSoundWave);
        }
    }

    void OnStateShockWave() {
        float curve = animator.GetFloat("ShockAnimationCurve");
        if (curve >= 0.9f) {
            if (waveCooldown > 0) { return; }
            InstanceParticle(particlePrefabShockWave);
        }
    }

    void CheckRunState() {
        // Run mirrors the right bumper each frame: stamina drains by staminaLosedPerSecond while
        // it is held and refills by staminaGainedPerSecond otherwise. For example, with a loss
        // rate of 2, a full bar empties in 5 seconds.
        animator.SetBool("Run", device.RightBumper.IsPressed);
        if (animator.GetBool("Run")) {
            Stamina -= Time.deltaTime * staminaLosedPerSecond;
        }
        else if (device.RightBumper.IsPressed == false) {
            Stamina += Time.deltaTime * staminaGainedPerSecond;
        }

        // Passing stamina to the Animator lets its transitions depend on it.
        animator.SetFloat("Stamina", Stamina);
    }

    bool IsInStartJamPhase() {
        return jamManager.Countdown > 90;
    }

    bool SoundWave() {
        if (device.Action1.WasPressed) {
            animator.SetBool("SoundWave", true);
        }

        // The parameter stays true until WaveState clears it during the wave state, so this
        // reports a pending request rather than only this frame's press.
        return animator.GetBool("SoundWave");
    }

    bool ShockWave() {
        if (device.Action2.WasPressed) {
            animator.SetBool("ShockWave", true);
        }

        return animator.GetBool("ShockWave");
    }

    protected void InstanceParticle(GameObject prefab) {
        // Draws an instance from the shared pool keyed by the prefab. owner is assigned last, so
        // ParticleWaveEffect.OnGet still sees the instance's previous owner, which is why position
        // and facing are set here.
        GameObject go = GlobalFactory.Get<ISoundParticle>(prefab).GetActiveInstance();
        go.transform.position = transform.position + Vector3.up;
        go.transform.forward = transform.forward;
        // Blocks another spawn for 0.3 seconds while the curve stays above 0.9.
        waveCooldown = 0.3f;
        go.GetComponent<ParticleWaveEffect>().owner = gameObject;
    }

    bool IsInDeadState() {
        return animator.GetCurrentAnimatorStateInfo(0).IsName("SearchingState") ||
            animator.GetCurrentAnimatorStateInfo(0).IsName("Sitting");
    }

    void Move() {
        // Steering happens only in Movements or Run; in every other state the current facing and
        // Speed are left as they are.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Movements") || animator.GetCurrentAnimatorStateInfo(0).IsName("Run")) {
            float LsX = device.LeftStickX;
            float LsY = device.LeftStickY;

            // Stick input is mapped onto the camera's right and forward vectors, and the vertical
            // part is dropped so that movement stays on the ground plane.
            Vector3 newDir = Camera.main.transform.right * LsX + LsY * Camera.main.transform.forward;
            newDir.y = 0;
            if (newDir != Vector3.zero) {
                // Turns gradually toward the input direction; with lerpRotationSpeed 10 at 60 fps,
                // each frame covers about a sixth of the remaining turn.
                transform.forward = Vector3.Lerp(transform.forward, newDir, Time.deltaTime * lerpRotationSpeed);
                // Speed takes the length of the flattened vector, which the Animator uses.
                animator.SetFloat("Speed", newDir.magnitude);
            }
            else {
                // With no input, Speed decays toward zero by about 10% of its value per frame at
                // 60 fps.
                animator.SetFloat("Speed", Mathf.Lerp(animator.GetFloat("Speed"), 0, Time.deltaTime * 6));
            }
        }
    }

    void UpdateStaminaBar() {
        Vector3 newScaleX = staminaBar.transform.localScale;
        // Stamina 5 gives an x scale of 0.5, which is half a bar.
        newScaleX.x = Stamina / 10;
        staminaBar.transform.localScale = newScaleX;
    }

    //Los root motions de las animaciones se aplican cuando el Animator ha acabado sus movimientos sobre el personaje
    void OnAnimatorMove() {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Pushed")) {
            // SimpleMove takes a speed in units per second and applies gravity, so the player
            // slides backward, away from the pusher, at otherPushForce.
            controller.SimpleMove(-transform.forward.normalized * otherPushForce);
        }
        else {
            // Outside Pushed, the clip's root-motion delta goes through the controller so that
            // walls and slopes stop it.
            controller.Move(animator.deltaPosition);
        }
    }

    void FixRotationOverTime() {
        // Zeroing the quaternion's x and z parts keeps only its yaw terms, removing tilt such as
        // the tilt LookAt can add in Pushed.
        if (transform.rotation.x != 0 || transform.rotation.z != 0) {
            Quaternion newRotation = transform.rotation;
            newRotation.z = 0;
            newRotation.x = 0;
            transform.rotation = newRotation;
        }
    }
}
