// One test a job of the game, through its scripts in the start's scenes.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Each test builds a scene through Play, steps it with Program.Frame, Run or RunUntil and drives
/// the game with input lines that name a player number or key, a control and a value, such as "0
/// Action1 1" or "key Space 1". Run and RunUntil step round(seconds × 60) frames, so Run(0.1f) is 6
/// frames, and RunUntil stops after the first frame at which its condition holds.
/// </summary>
public class JobTests {

    /// <summary>
    /// Two Gets with nothing recycled give two distinct live disks. Recycling first and then second
    /// hides them, and the next two Gets hand them back in that same order.
    /// </summary>
    [Fact]
    public void PoolReusesRecycledInstancesFirstInFirstOut() {
        Arena();
        GameObject prefab = Find<DJBehaviour>("DJ").diskPrefab;
        IDisk first = GlobalFactory.Get<IDisk>(prefab), second = GlobalFactory.Get<IDisk>(prefab);
        Assert.NotSame(first, second);
        Assert.True(first.GetActiveInstance().activeInHierarchy);
        first.Pool.Recycle(first);
        second.Pool.Recycle(second);
        Assert.False(first.GetActiveInstance().activeInHierarchy);
        Assert.Same(first, GlobalFactory.Get<IDisk>(prefab));
        Assert.Same(second, GlobalFactory.Get<IDisk>(prefab));
    }

    [Fact]
    public void DjThrowsADiskFromItsSpawnPointItsWay() {
        Arena();
        DJBehaviour dj = Find<DJBehaviour>("DJ");
        // The first throw must come within 480 frames, and the time check places it between three
        // and seven seconds in.
        Assert.True(RunUntil(() => Live<Disk>().Any(), 8));
        Assert.InRange(Time.time, 3, 7);
        Disk disk = Live<Disk>().Single();
        // A new disk starts exactly at the spawn point, faces along the DJ's forward and names the
        // DJ as owner, and the animator's Throw flag is already cleared.
        Assert.Equal(dj.spawnPoint.position, disk.transform.position);
        Near(dj.transform.forward, disk.transform.forward);
        Assert.Same(dj.gameObject, disk.owner);
        Assert.False(Anim(dj).GetBool("Throw"));
    }

    [Fact]
    public void DiskStunsPlayersInItsWayThenGoesBackToItsPoolWithItsFullTime() {
        Arena();
        // The test relies on the seeded arena from Play.Arena putting player 3 in the first disk's
        // path.
        MyPlayer player = Player(3);
        Assert.True(RunUntil(() => Anim(player).GetBool("Stunned"), 8));
        Disk disk = Live<Disk>().Single();
        // Six frames after the stun flag the animator is in Stunned, and it must return to
        // Movements within stunTime plus half a second.
        Run(0.1f);
        Assert.Equal("Stunned", Anim(player).state);
        Assert.True(RunUntil(() => Anim(player).state == "Movements", disk.stunTime + 0.5f));

        // The disk goes inactive within DestroyTime and comes back from the pool for a later
        // throw. It must then stay active for DestroyTime minus half a second, so a reused disk
        // restarts its full time.
        Assert.True(RunUntil(() => !disk.gameObject.activeInHierarchy, disk.DestroyTime));
        Assert.True(RunUntil(() => disk.gameObject.activeInHierarchy, 8));
        Run(disk.DestroyTime - 0.5f);
        Assert.True(disk.gameObject.activeInHierarchy);
    }

    [Fact]
    public void SpeakerSendsAWaveFromItsPlaceAndPlaysItsSound() {
        Arena();
        Speaker speaker = Find<Speaker>("Speaker Left");
        // The left speaker's wave is told apart from others by its owner. It starts at the
        // speaker's position and faces the speaker's forward, and the speaker's AudioSource is
        // left playing.
        Assert.True(RunUntil(() => Live<ParticleWaveEffect>().Any(w => w.owner == speaker.gameObject), 9));
        ParticleWaveEffect wave = Live<ParticleWaveEffect>().Single(w => w.owner == speaker.gameObject);
        Assert.Equal(speaker.transform.position, wave.transform.position);
        Near(speaker.transform.forward, wave.transform.forward);
        Assert.True(speaker.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void WavePushesEachOtherPlayerOncePerActivationWithItsSound() {
        SoundWaveAtPlayer1();
        MyPlayer owner = Player(0), other = Player(1);
        Assert.True(RunUntil(() => Live<ParticleWaveEffect>().Any(), 1));
        ParticleWaveEffect wave = Live<ParticleWaveEffect>().Single();
        // inside is where the other player stands when first hit. Moving the player ten units
        // along x and back across three frames gives the wave a fresh chance to hit it, yet only
        // one push may be logged.
        Vector3 inside = other.transform.position;
        string log = Log(() => {
            Program.Frame();
            other.transform.position = inside + new Vector3(10, 0, 0);
            Program.Frame();
            other.transform.position = inside;
            Program.Frame();
        });
        // Pushes counts occurrences of "Pushed " + name + "with" in the captured console output,
        // so the owner must never be pushed by its own wave.
        Assert.Equal(1, Pushes(log, other));
        Assert.Equal(0, Pushes(log, owner));
        Assert.Equal(0.5f, wave.GetComponent<AudioSource>().volume);
        Assert.True(wave.GetComponent<AudioSource>().isPlaying);

        // Once this wave has gone inactive, Action1 is released for one frame and pressed again.
        // The new activation must push the same player once more within 36 frames.
        Assert.True(RunUntil(() => !wave.gameObject.activeInHierarchy, wave.destroyTime));
        other.transform.position = inside;
        Run(0.5f);
        Program.Input("0 Action1 0");
        Program.Frame();
        Program.Input("0 Action1 1");
        Assert.Equal(1, Pushes(Log(() => Run(0.6f)), other));
    }

    [Fact]
    public void PushedPlayerFacesThePusherAndSlidesAwayAtItsForce() {
        // In SoundWaveAtPlayer1, player 1 stands 1.5 units along +x from player 0, so facing the
        // pusher means a forward of −x.
        SoundWaveAtPlayer1();
        MyPlayer pusher = Player(0), player = Player(1);
        Assert.True(RunUntil(() => Anim(player).state == "Pushed", 1));
        // The Pushed flag is cleared once the Pushed state is entered.
        Assert.False(Anim(player).GetBool("Pushed"));
        Near(new Vector3(-1, 0, 0), player.transform.forward);

        // A direct call to Pushed with player 3 as pusher keeps the facing at −x. From there until
        // Movements, the slide along +x must measure 0.4 to 0.5 times pushForce.
        player.Pushed(Player(3).gameObject, pusher.pushForce);
        Near(new Vector3(-1, 0, 0), player.transform.forward);
        float x = player.transform.position.x;
        Assert.True(RunUntil(() => Anim(player).state == "Movements", 1));
        Assert.InRange(player.transform.position.x - x, pusher.pushForce * 0.4f, pusher.pushForce * 0.5f);
    }

    [Fact]
    public void StickTurnsAndMovesThePlayerThatWay() {
        Arena();
        Calm();
        MyPlayer player = Player(0);
        // With the hazards off, a second of full stick along x turns the player to face +x without
        // tilting. A second at rest then brings the animator's Speed float to 0.01 or below.
        Program.Input("0 LeftStickX 1");
        Run(1);
        Assert.True(player.transform.forward.x > 0.95f);
        Assert.Equal(0, player.transform.forward.y, 3);
        Assert.True(player.transform.position.x > -1.5f);
        Program.Input("0 LeftStickX 0");
        Run(1);
        Assert.InRange(Anim(player).GetFloat("Speed"), 0, 0.01f);
    }

    [Fact]
    public void BumperRunsOnStaminaThatTheColouredBarShows() {
        Arena();
        Calm();
        Run(0.1f);
        MyPlayer player = Player(0);
        // Stamina starts at 10. A second of running with bumper and stick gives the Run state and
        // leaves about 8, with the animator's Stamina float matching, and a second at rest brings
        // it back to about 9.
        Program.Input("0 RightBumper 1");
        Program.Input("0 LeftStickX 1");
        Run(1);
        Assert.Equal("Run", Anim(player).state);
        Assert.Equal(8, player.Stamina, 1);
        Assert.Equal(player.Stamina, Anim(player).GetFloat("Stamina"), 3);
        Program.Input("0 RightBumper 0");
        Program.Input("0 LeftStickX 0");
        Run(1);
        Assert.Equal(9, player.Stamina, 1);

        // Players 0 to 3 get red, blue, green and yellow bars. The inner image's x scale is
        // Stamina / 10, so full stamina scales it to 1, and the skin image shows the player's skin
        // sprite.
        Color[] colours = { Color.red, Color.blue, Color.green, Color.yellow };
        for (int i = 0; i < colours.Length; i++) {
            Transform ui = Player(i).myUI.transform;
            Image bar = ui.FindChild("StaminaBar").FindChild("Image (1)").GetComponent<Image>();
            Assert.Equal(colours[i], bar.color);
            Assert.Equal(Player(i).Stamina / 10, bar.transform.localScale.x, 2);
            Assert.Same(Player(i).skin, ui.FindChild("Player_Skin").GetComponent<Image>().sprite);
        }

        // A new match after the menu numbers its players from 0 again.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        // Scenes.Arena is called directly rather than Play.Arena, so playerCounter is not reset by
        // reflection and only the unload in LoadScene can bring the numbering back. The fourth
        // player must again get yellow.
        Scenes.Arena();
        Run(0.1f);
        Assert.Equal(Color.yellow, Player(3).myUI.transform.FindChild("StaminaBar").FindChild("Image (1)").GetComponent<Image>().color);
    }

    [Fact]
    public void ActionsSendAWaveOneUnitAboveThePlayer() {
        Arena();
        Calm();
        MyPlayer player = Player(0);
        Program.Input("0 LeftStickX 1");
        Run(1);
        Program.Input("0 LeftStickX 0");
        // After a second of stick sets a facing, Action1 sends a wave whose exact type is
        // ParticleWaveEffect, not a derived one. It appears one unit above the player, along its
        // forward and owned by it, and holding the button 30 more frames must not send a second
        // one.
        Program.Input("0 Action1 1");
        Assert.True(RunUntil(() => Live<ParticleWaveEffect>().Any(), 1));
        ParticleWaveEffect wave = Live<ParticleWaveEffect>().Single();
        Assert.Equal(typeof(ParticleWaveEffect), wave.GetType());
        Assert.Equal(player.transform.position + Vector3.up, wave.transform.position);
        Near(player.transform.forward, wave.transform.forward);
        Assert.Same(player.gameObject, wave.owner);
        Assert.False(RunUntil(() => Live<ParticleWaveEffect>().Length > 1, 0.5f));

        // Switching to Action2 sends a ParticleWaveEffectBeam from the same height.
        Program.Input("0 Action1 0");
        Program.Input("0 Action2 1");
        Assert.True(RunUntil(() => Live<ParticleWaveEffectBeam>().Any(), 1));
        Assert.Equal(player.transform.position + Vector3.up, Live<ParticleWaveEffectBeam>().Single().transform.position);
    }

    [Fact]
    public void PlayerInTheBorderIsOutOfTheFieldAndNoLongerMovesRunsOrAttacks() {
        Arena();
        Calm();
        Run(0.1f);
        MyPlayer player = Player(0);
        // At x = −9.6 the player is beyond the border: within six frames it is OutOfField and in
        // SearchingState. A second of stick, bumper and Action1 then leaves its position
        // unchanged, stamina at 10, Run false and no wave.
        player.transform.position = new Vector3(-9.6f, 0, 0);
        Run(0.1f);
        Assert.True(player.OutOfField);
        Assert.Equal("SearchingState", Anim(player).state);

        Program.Input("0 LeftStickX 1");
        Program.Input("0 RightBumper 1");
        Program.Input("0 Action1 1");
        Run(1);
        Assert.Equal(new Vector3(-9.6f, 0, 0), player.transform.position);
        Assert.Equal(10, player.Stamina);
        Assert.False(Anim(player).GetBool("Run"));
        Assert.Empty(Live<ParticleWaveEffect>());
    }

    [Fact]
    public void RoundEndsWithTheStrobeFallingAndExplodingThenStartsAgain() {
        Arena();
        Calm();
        JamManager jam = Find<JamManager>("JamManager");
        StroboBehaviour strobo = Find<StroboBehaviour>("Strobo");
        // The strobe must not fall 0.1 s before jamTime runs out but must fall within the next 12
        // frames. Player 1 is first moved out to x = 9.6 so the reset can be checked to bring it
        // back.
        Run(jam.jamTime - 0.1f);
        Assert.False(strobo.Falling);
        MyPlayer outside = Player(1);
        outside.transform.position = new Vector3(9.6f, 0, 0);
        Assert.True(RunUntil(() => strobo.Falling, 0.2f));

        // The explosion must appear within five seconds of the fall, owned by the strobe with its
        // sound playing. The sparks, looked up by the names in particlesRandom, must lie on the
        // floor within ten units of the centre in x.
        string log = Log(() => Assert.True(RunUntil(() => Live<ParticleWaveEffectFinal>().Length > 0, 5)));
        ParticleWaveEffectFinal explosion = Live<ParticleWaveEffectFinal>().Single();
        Assert.Same(strobo.gameObject, explosion.owner);
        Assert.True(strobo.GetComponent<AudioSource>().isPlaying);
        GameObject[] sparks = strobo.particlesRandom.Select(p => GameObject.Find(p.name)).ToArray();
        Assert.All(sparks, s => Assert.True(s.transform.position.y == 0 && System.Math.Abs(s.transform.position.x) <= 10));
        // Across the fall and the next half second, player 0 is pushed exactly once.
        log += Log(() => Run(0.5f));
        Assert.Equal(1, Pushes(log, Player(0)));

        // When the explosion ends, the round resets: the countdown goes back to jamTime, the
        // strobe sits at (0, 8, 0) and is not falling, and the players are at their default points
        // and back in the field. The sparks are gone 1.6 s later.
        Assert.True(RunUntil(() => !Live<ParticleWaveEffectFinal>().Any(), 2.5f));
        Assert.Equal(jam.jamTime, jam.Countdown);
        Assert.False(strobo.Falling);
        Assert.Equal(new Vector3(0, 8, 0), strobo.transform.position);
        Assert.False(outside.OutOfField);
        Assert.Equal(outside.defaultPoint.position, outside.transform.position);
        Assert.Equal(Player(0).defaultPoint.position, Player(0).transform.position);
        Run(0.1f);
        Assert.Equal("Movements", Anim(outside).state);
        Run(1.5f);
        Assert.All(sparks, s => Assert.Null(GameObject.Find(s.name)));
    }

    [Fact]
    public void StrobeSpinsAndEveryIntervalLightsAllButOneOrTwo() {
        Arena();
        StroboBehaviour strobo = Find<StroboBehaviour>("Strobo");
        // The ten spotlights are named Spotlight and Spotlight (1) to (9). After one frame the
        // strobe has turned and 8 or 9 of them are lit.
        GameObject[] lights = Enumerable.Range(0, 10).Select(i => strobo.transform.FindChild(i == 0 ? "Spotlight" : $"Spotlight ({i})").gameObject).ToArray();
        Program.Frame();
        Near(new Vector3(-0.0348995f, 0, 0.9993908f), strobo.transform.forward);
        Assert.InRange(lights.Count(l => l.activeInHierarchy), 8, 9);
        // Five lights are switched off by hand. Nothing relights them before amountTime runs out,
        // and just after it 8 or 9 are lit again.
        foreach (GameObject light in lights.Take(5)) { light.SetActive(false); }
        Run(strobo.amountTime - 0.1f);
        Assert.InRange(lights.Count(l => l.activeInHierarchy), 3, 5);
        Run(0.2f);
        Assert.InRange(lights.Count(l => l.activeInHierarchy), 8, 9);
    }

    [Fact]
    public void FloorsPulseTheirEmissionColour() {
        Arena();
        Run(1.15f);
        (string floor, Color colour, float length)[] floors = {
            ("Floor Red", Color.red, 1), ("Floor Blue", Color.blue, 1.2f), ("Floor Green", Color.green, 1.1f), ("Floor Purple", Color.magenta, 0.9f)
        };
        foreach (var (floor, colour, length) in floors) {
            // Each floor's _EmissionColor must match its colour times
            // LinearToGammaSpace(PingPong(Time.time, length)), within 1e-4 summed over r, g and b,
            // with alpha unchecked. At 1.15 s, PingPong gives 0.85 for length 1, 1.15 for 1.2,
            // 1.05 for 1.1 and 0.65 for 0.9, so the four floors sit at different points of their
            // cycles.
            Color expected = colour * Mathf.LinearToGammaSpace(Mathf.PingPong(Time.time, length));
            Color actual = Find<Renderer>(floor).material.GetColor("_EmissionColor");
            Assert.True(System.Math.Abs(expected.r - actual.r) + System.Math.Abs(expected.g - actual.g) + System.Math.Abs(expected.b - actual.b) < 1e-4f, floor + ": " + actual);
        }
    }

    [Fact]
    public void SpaceLoadsTheMenuKeepingTheKeysAndReturnQuits() {
        Arena();
        Program.Frame();
        // One frame with Space down loads the menu at once: JamManager is gone but EscManager
        // remains. With Return down, Engine.Quit is set only once the next frame runs.
        Program.Input("key Space 1");
        Program.Frame();
        Assert.Null(GameObject.Find("JamManager"));
        Assert.NotNull(GameObject.Find("EscManager"));
        Program.Input("key Space 0");
        Program.Input("key Return 1");
        Assert.False(Engine.Quit);
        Program.Frame();
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void ClosingTextShrinksRisesAndLoadsTheMenu() {
        Scenes.Credits();
        CanvasTextModifier text = Find<CanvasTextModifier>("Credits Text");
        // The credits text must be near y = 100 and slightly shrunk after one second, still
        // present at 9.9 s, and gone by 10.1 s.
        Run(1);
        Assert.Equal(100, text.transform.position.y, 1);
        Assert.InRange(text.transform.localScale.x, 0.9f, 0.99f);
        Run(8.9f);
        Assert.NotNull(GameObject.Find("Credits Text"));
        Run(0.2f);
        Assert.Null(GameObject.Find("Credits Text"));
    }

    [Fact]
    public void TestCameraMovesAlongItsForward() {
        Scenes.Credits();
        Transform camera = Find<Transform>("Camera");
        // Two seconds of the credits scene must put the camera at (0, 0, −8).
        Run(2);
        Near(new Vector3(0, 0, -8), camera.position);
    }

    [Fact]
    public void InputExampleSpinsWithTheStickAndTintsWithTheButtons() {
        Scenes.Basic();
        Transform cube = Find<Transform>("Cube");
        Material material = cube.GetComponent<Renderer>().material;
        // The stick turns the cube within six frames, and the colour follows the buttons held:
        // Action1 alone gives (1, 0.5, 0.5), both give (0.5, 0.5, 0) and Action2 alone gives (0.5,
        // 1, 0.5), each with alpha 1.
        Program.Input("0 LeftStickX 1");
        Program.Input("0 Action1 1");
        Run(0.1f);
        Near(new Vector3(-0.7660444f, 0, 0.6427876f), cube.forward);
        Assert.Equal(new Color(1, 0.5f, 0.5f, 1), material.color);
        Program.Input("0 LeftStickX 0");
        Program.Input("0 Action2 1");
        Program.Frame();
        Assert.Equal(new Color(0.5f, 0.5f, 0, 1), material.color);
        Program.Input("0 Action1 0");
        Program.Frame();
        Assert.Equal(new Color(0.5f, 1, 0.5f, 1), material.color);
    }
}
