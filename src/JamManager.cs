using UnityEngine;

/// <summary>
/// The round. The countdown runs from jamTime; at zero the strobe ball falls, and its explosion
/// calls RestartGame.
/// </summary>
public class JamManager : MonoBehaviour {

    public float jamTime;
    public StroboBehaviour strobo;
    public MyPlayer[] players;
    float countdown;

    public float Countdown {
        get { return countdown; }
    }

    void Awake() {
        countdown = jamTime;
    }

    void Update() {
        // The countdown stops at zero, so the ball is set falling once a round.
        if (countdown > 0) {
            countdown -= Time.deltaTime;
            if (countdown <= 0) {
                strobo.Falling = true;
            }
        }
    }

    /// <summary>
    /// Players back on their points and out of Dead, the ball back at its start, a new countdown.
    /// </summary>
    public void RestartGame() {
        foreach (MyPlayer player in players) {
            player.OutOfField = false;
        }
        strobo.ResetSphere();
        countdown = jamTime;
    }
}
